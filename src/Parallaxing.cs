using UnityEngine;

public class Parallaxing : MonoBehaviour {
	
	private Camera myCamera;
	public float parallax;
	private Vector3 initialPosition;	
	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
		initialPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// A camera y of 9 puts the layer at its starting y; parallax scales camera movement.
		transform.position = new Vector3(transform.position.x, (myCamera.transform.position.y - 9) * parallax + initialPosition.y);
	}
}
