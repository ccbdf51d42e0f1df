using UnityEngine;

/// <summary>
/// Birds move sideways at a scale-based speed and shift vertically with the camera by a scale-based
/// parallax.
/// </summary>
public class BirdMovement : MonoBehaviour {

    private Camera myCamera;
    
    private float speed;
    private float yParallax;
    private float previousPosition;

    //Get a reference to the main camera.
    private void Awake()
    {
        myCamera = Camera.main;
    }

    //Acquire and apply the current position of the camera to previous position.
    private void OnEnable()
    {
        // Resetting here keeps a re-enabled bird from jumping by the whole camera movement since
        // it was last active.
        previousPosition = myCamera.transform.position.y;
    }

    //Move the bird each frame, following the camera by its parallax, and update the previous position.
    void Update () {
        // Vertical motion follows the camera delta rather than time. Translate works in local
        // space, so a bird rotated 180 degrees flies left.
        transform.Translate(speed * Time.deltaTime, (myCamera.transform.position.y - previousPosition) * yParallax, 0);
        previousPosition = myCamera.transform.position.y;
    }
  
    //According to the view and scale of the bird when it's spawned, assign speed, parallax and layer sorting values.
    public void move()
    {
        //mirror over y-axis if placed on right side of the field of view.
        if (transform.position.x > 0)
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);

        // Scales from 0.3 to 1 are clamped and mapped linearly. A scale of 0.65 gives speed 6.5,
        // parallax 0 and sorting order -15.
        speed = Mathf.Lerp(3f, 10f, Mathf.InverseLerp(.3f, 1, transform.localScale.y));
        yParallax = Mathf.Lerp(.9f, -.9f, Mathf.InverseLerp(.3f, 1, transform.localScale.y));

        //if the bird hasnt reached the board, it will track a layer order based on it's relativity to the y-axis of the board; Starting behind all objects and gradually tracking in front of the 
        //planes and ships.
        if (transform.position.y < 295f)
            GetComponentInChildren<SpriteRenderer>().sortingOrder = (int)Mathf.Lerp(-30, -1, Mathf.InverseLerp(.3f, 1, transform.localScale.y));

        //once passed the board's y-value, it tracks behind the players instead.
        else
        {
            // Above y 295, the upper bound becomes y / 50. At y 300 that is 6, so a large bird
            // reaches order 0 or higher and is moved.
            GetComponentInChildren<SpriteRenderer>().sortingOrder = (int)Mathf.Lerp(-30f, transform.position.y/50, Mathf.InverseLerp(.3f, 1, transform.localScale.y));

            //despawn and respawn the bird at a new, random spot behind the players.
            if(GetComponentInChildren<SpriteRenderer>().sortingOrder >= 0)
            {
                // The moved bird is drawn in front at order 10, enlarged 1.7 times, raised 15
                // units, and given a parallax of -3.
                GetComponentInChildren<SpriteRenderer>().sortingOrder = 10;
                transform.localScale = Vector3.Scale(transform.localScale, new Vector3(1.7f, 1.7f, 1.7f));
                transform.position = new Vector2(transform.position.x, transform.position.y + 15);
                yParallax = -3;
            }
        }
    }
}
