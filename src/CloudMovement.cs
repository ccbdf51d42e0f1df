using UnityEngine;

public class CloudMovement : MonoBehaviour {

    private Camera myCamera;

    private float previousPosition;
    private float speed;
    private float scale;
	
    //initial setup of variables, and sprite sorting location.
	void Start () {
        myCamera = Camera.main;
        previousPosition = myCamera.transform.position.y;
        // The first direction is random either way, at a speed from 0.8 to 1.7.
        if (Random.Range(0, 2) == 1)
            speed = Random.Range(.8f, 1.7f);

        else
            speed = -Random.Range(.8f, 1.7f);

        // This mapping uses a scale range of 0.3 to 1.6, while move uses 0.3 to 3. In both, larger
        // clouds are drawn in front, from -30 to -21.
        GetComponent<SpriteRenderer>().sortingOrder = (int)Mathf.Lerp(-30f, -21f, Mathf.InverseLerp(.3f, 1.6f, transform.localScale.y));
    }
	
    //always move the clouds slightly and update previous position.
	void Update () {
        // Following 0.92 of the camera's motion makes clouds drift slowly relative to the view.
        transform.Translate(Time.deltaTime * speed, (myCamera.transform.position.y - previousPosition) * .92f, 0);
        previousPosition = myCamera.transform.position.y;
    }

    //Randomize the scale and speed of the cloud, and readjust its sorting order.
    public void move()
    {
        scale = Random.Range(.3f, 4);
        transform.localScale = new Vector3(scale, scale, scale);

        // Clouds placed on the right drift left, and those on the left drift right.
        if (transform.position.x > 0)
            speed = -Random.Range(.3f, 1.7f);

        else
            speed = Random.Range(.1f, 1.7f);


            // A scale of 1.65 gives order -25.
            GetComponent<SpriteRenderer>().sortingOrder = (int)Mathf.Lerp(-30f, -21f, Mathf.InverseLerp(.3f, 3f, transform.localScale.y));
    }
}
