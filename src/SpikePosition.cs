/*
 * Pins this object a fixed distance inside the left or right edge of the view each frame, keeping
 * its height. A positive x sends it to the right edge; otherwise it goes to the left.
 */
using UnityEngine;

public class SpikePosition : MonoBehaviour {

    public float offset;
    Camera myCamera;
    float pixelsToWorld;

    // Use this for initialization
    void Start () {
        myCamera = Camera.main;
	}

    void Update() {
        pixelsToWorld = Screen.height / 2f / myCamera.orthographicSize;

        if(transform.position.x > 0) {
            // With a half-width of 2.8125 and an offset of 0.5, it sits at camera x + 2.3125.
            transform.position = new Vector3(myCamera.transform.position.x + myCamera.pixelWidth / pixelsToWorld / 2 - offset, transform.position.y);
        } else {
            transform.position = new Vector3(myCamera.transform.position.x - myCamera.pixelWidth / pixelsToWorld / 2 + offset, transform.position.y);
        }
    }
}
