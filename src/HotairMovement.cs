/*
 * Moves the object upward at a steady speed while also following the camera's vertical movement,
 * scaled by yParallax.
 */
using UnityEngine;

public class HotairMovement : MonoBehaviour {

    private Camera myCamera;

    public float speed;
    public float yParallax;
    private float previousPosition;

    void Start () {
        myCamera = Camera.main;
        previousPosition = myCamera.transform.position.y;
    }
	
	void Update () {
        // The camera's change since last frame times yParallax gives the parallax offset, and
        // speed times deltaTime adds the constant climb.
        transform.Translate(0, (myCamera.transform.position.y - previousPosition) * yParallax + Time.deltaTime * speed, 0);
        previousPosition = myCamera.transform.position.y;


    }
}
