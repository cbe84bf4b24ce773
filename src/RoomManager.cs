/*
 * Holds the generation state shared by every room and rebuilds the layout when Escape is pressed.
 */
using UnityEngine;

public enum Direction
{
    Left,
    Right,
    Up,
    Down
}

public class RoomManager : MonoBehaviour
{
    public int roomsGenerated = 0;
    public int numOfTries = 0;
    public GameObject firstRoom;

    [SerializeField]
    public GameObject[] L_doors, R_doors, U_doors, D_doors;

    public System.Collections.Generic.List<Vector3> existingRoomLocs = new System.Collections.Generic.List<Vector3>();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            RegenerateRooms();
        }
    }
    /// <summary>
    /// Destroys every Room-tagged object, resets both counters and the occupied list, then spawns
    /// the first room at the origin, whose Start begins a new chain.
    /// </summary>
    public void RegenerateRooms()
    {
        foreach (GameObject room in GameObject.FindGameObjectsWithTag("Room"))
        {
            Destroy(room);
        }
        roomsGenerated = 0;
        numOfTries = 0;
        existingRoomLocs.Clear();
        Instantiate(firstRoom, Vector3.zero, Quaternion.identity);

    }
}
