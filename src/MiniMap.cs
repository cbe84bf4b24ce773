/*
 * Routes the minimap camera's output into a screen-sized render texture and shows that texture on
 * a UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
    public Camera miniMap;
    public RawImage miniMapRenderer;

    private RenderTexture renderTexture;
    
    void Start()
    {
        renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        miniMap.targetTexture = renderTexture;
        miniMapRenderer.texture = renderTexture;
    }
}
