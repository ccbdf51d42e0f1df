/*
 * Places the plane 30 units above Player1 at start, then each frame moves it sideways at speed and
 * vertically by the camera's last vertical change times yParallax.
 */
using UnityEngine;

public class PlaneMovement : MonoBehaviour {
	Camera myCamera;
	public float speed;
	public float yParallax;
	float previousPosition;

	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
		previousPosition = myCamera.transform.position.y;

		transform.position = new Vector3 (transform.position.x , GameObject.Find ("Player1").transform.position.y + 30);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (Time.deltaTime * speed, (myCamera.transform.position.y - previousPosition) * yParallax, 0);
		
		previousPosition = myCamera.transform.position.y;
	}
}
