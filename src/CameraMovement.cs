using UnityEngine;

public class CameraMovement : MonoBehaviour {

    public GameObject Player1, Player2; //Reference to the game objects controlling the players.

  
    public float cameraSpeed; //How fast the camera will move up and down.
    private float playerAverageHeight; //The "average height" between the players in world space.

    public bool isPlaying; //Is the camera allowed to move up and down based on the players' positions?
    private Vector3 basePosition; //the height of the game when not actively being played (at the begining or after a game).

    private Camera myCamera; //the game's camera object.


    //Sets initial values and assigns the currently active camera to myCamera
    void Start () {

        cameraSpeed = 100f;
        isPlaying = true;

        // Update recomputes basePosition from the orthographic size, so this value holds only
        // until the first Update.
        basePosition = transform.position;
        myCamera = Camera.main;
    }

    void FixedUpdate()
    {

        //don't move the camera any lower than where it started.
        if (transform.position.y < basePosition.y)
            transform.position = basePosition;


       //rapidly accelerate camera if it's near the bottom of the screen
        if (transform.position.y < myCamera.orthographicSize + 3)
            cameraSpeed = 8;
        else
            cameraSpeed = 100;


        //while in active gameplay...
        if (isPlaying)
        {
            // get average of players' positions in world space.
            playerAverageHeight = (Player1.transform.position.y + Player2.transform.position.y) / 2;
            
            //update camera position in accordance with the players average position.
            if (playerAverageHeight >= myCamera.orthographicSize - 2)
            {
                // x and z are fixed at -0.64 and -1 to match basePosition. Only y follows the
                // players.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(-0.64f, playerAverageHeight, -1), Time.deltaTime * cameraSpeed);
            }

            //else go back basic view
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, basePosition, Time.deltaTime * cameraSpeed);
            }

        }
    }

    //for changing orthographic size when resolution/platform has changed. Zoom out view horizontally on phones.
    void Update()
    {


       if(myCamera.aspect >= 1) //if the resolution isn't portrait, zoom out the view to match it accordingly.
        {
            // An aspect of 1 gives size 8.6. From about 1.45 upward the result falls below 6.06
            // and is clamped. At 16:9 it would be 4.17.
            myCamera.orthographicSize = 14.3f - (myCamera.aspect*5.7f);

            
            //on square aspect ratios, prevent view from being too zoomed out.
            if (myCamera.orthographicSize < 6.06f)
                myCamera.orthographicSize = 6.06f;
        }
        else
        {
            // Portrait example: an aspect of 0.5625 gives size 12.875.
            myCamera.orthographicSize = 18.5f - (myCamera.aspect * 10);
        }

        // With y equal to the size minus 2.95, the bottom edge of the view always sits at world y
        // -2.95.
        basePosition = new Vector3(-0.64f, myCamera.orthographicSize - 2.95f, -1f); // readjust where the base of the game is once aspect ratio is modified.

    }
}
