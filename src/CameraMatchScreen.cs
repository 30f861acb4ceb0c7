/*
 * Widens an orthographic camera once at Start when the screen aspect is past 16:9 in the mode's
 * direction, scaling its size by 1920 over Helper.uiScreenWidth. It then moves the camera
 * vertically so the chosen edge stays put.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraMatchScreen : MonoBehaviour
{
    public Camera camera;
    public CameraMatchScreenMode matchScreenMode;
    public CameraAnchorMode anchorMode;
    public bool isBaseIPhone = true;

    private void Start()
    {
        if(camera == null){
            camera = GetComponent<Camera>();
        }

        switch(matchScreenMode){
            case CameraMatchScreenMode.Landscape:
                // Landscape adjusts only below 16:9, and Portrait only above it; otherwise the
                // camera is left as set up.
                if(Helper.aspectRatio < 16f/9f){
                    MatchWidth();
                }
                break;
            case CameraMatchScreenMode.Portrait:
                if (Helper.aspectRatio > 16f / 9f)
                {
                    MatchWidth();
                }
                break;
        }
    }

    void MatchWidth()
    {
        float scale = 1920 / Helper.uiScreenWidth;
        float orthographicSize = camera.orthographicSize;
        camera.orthographicSize *= scale;
        Vector3 position = transform.position;
        switch(anchorMode){
            case CameraAnchorMode.Top:
                // Example: old size 5, new size 6.67 gives y = -1.67, so the top edge stays at 5,
                // where it was for a camera at y 0. Bottom mirrors this.
                position.y = orthographicSize - camera.orthographicSize;
                break;
            case CameraAnchorMode.Bottom:
                position.y = -(orthographicSize - camera.orthographicSize);
                break;
        }
        transform.position = position;
    }
}
