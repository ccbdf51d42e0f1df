/*
 * Moves a fish sideways at a steady speed and shifts it vertically against camera movement.
 */
using UnityEngine;

public class fishMovement : MonoBehaviour {

	Camera myCamera;

	public float speed;

	float previousPosition;

	int particleOrder;
	float particleSize;

	void Awake()
	{
		myCamera = Camera.main;
	}

	void OnEnable()
    {
        // Sampling the camera here stops the first frame from applying a large vertical jump.
        previousPosition = myCamera.transform.position.y;
    }

	// Update is called once per frame
	void Update () {
		// The fish moves left in local space by speed units per second. It also moves by -0.1
		// times the camera's vertical change since the last frame. For example, if the camera
		// rises 2 units, the fish drops 0.2.
		transform.Translate(new Vector3(-Time.deltaTime*speed,(myCamera.transform.position.y-previousPosition)*-0.1F));
        previousPosition = myCamera.transform.position.y;
	}

	public void move(){
        if (transform.position.x <0)
        {
            // Turning 180 degrees about y makes the local leftward movement travel toward +x in
            // world space.
            transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
        }
        GetComponentInChildren<ParticleRenderer>().sortingOrder = 6;
	}

}
