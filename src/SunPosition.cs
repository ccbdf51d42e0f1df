/*
 * Keeps this object near the top-left corner of the view each frame. It uses one offset for
 * portrait views and another for landscape. Each offset is scaled by the camera's aspect, then
 * applied inward from the corner.
 */
using UnityEngine;

public class SunPosition : MonoBehaviour
{

    public Vector2 offsetPortrait;
    public Vector2 offsetLandscape;
    Camera myCamera;
    float pixelsToWorld;

    // Use this for initialization
    void Start()
    {
        myCamera = Camera.main;
    }

    void Update()
    {
        pixelsToWorld = Screen.height / 2f / myCamera.orthographicSize;

        // An aspect of 1 or less counts as portrait. With aspect 0.5625 and offsetPortrait (2, 1),
        // the object sits 1.125 right of the left edge and 0.5625 below the top.
        if(myCamera.aspect <= 1) {
            transform.position = new Vector3(myCamera.transform.position.x - myCamera.pixelWidth / pixelsToWorld / 2 + offsetPortrait.x * myCamera.aspect,
                myCamera.transform.position.y + myCamera.pixelHeight / pixelsToWorld / 2 - offsetPortrait.y * myCamera.aspect);
        } else {
            transform.position = new Vector3(myCamera.transform.position.x - myCamera.pixelWidth / pixelsToWorld / 2 + offsetLandscape.x * myCamera.aspect,
                myCamera.transform.position.y + myCamera.pixelHeight / pixelsToWorld / 2 - offsetLandscape.y * myCamera.aspect);
        }
    }
}
