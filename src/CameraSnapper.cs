/*
 * Moves this object to a holder's x and y, keeping its own z, such as camera depth.
 */
using UnityEngine;

public class CameraSnapper : MonoBehaviour
{
    public void SnapToCameraHolder(GameObject cameraHolder)
    {
        Vector3 newPos = gameObject.transform.position;
        newPos.x = cameraHolder.transform.position.x;
        newPos.y = cameraHolder.transform.position.y;

        gameObject.transform.position = newPos;
    }
}
