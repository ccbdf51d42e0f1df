/*
 * Moves one of two jumping players, chosen by tag, and reacts to the shared ball's state. Each
 * frame Update reads the ball's BallMovement flags. Before play starts, it keeps the player under
 * the top of the view. During play, it turns touches on the player's half of the screen, or the
 * space key, into jumps. Once the ball is lost, it runs a one-time lose sequence. FixedUpdate
 * stores the velocity each physics step so OnCollisionEnter2D can put it back. setup writes to the
 * Rigidbody2D that Start fetches, so it must run after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour {
    public float jumpForce, loseForce;
    /// <summary>
    /// Velocity from the latest physics step, kept so a layer 8 collision can be undone.
    /// </summary>
    private Vector2 previousVelocity;
    private Rigidbody2D playerBody;
    /// <summary>
    /// Set once by the lose sequence; it stops that sequence from repeating and lifts the floor
    /// clamp.
    /// </summary>
    private bool finished;
    public GameObject ball;

    private Camera myCamera;
    float pixelsToWorld;
    float topCameraBounds;

    int level;

    // Use this for initialization
    void Start() {
        playerBody = GetComponent<Rigidbody2D>();
        myCamera = Camera.main;
        level = PlayerPrefs.GetInt("level");
    }

    void FixedUpdate() {
        previousVelocity = playerBody.velocity;
    }

    // Update is called once per frame
    void Update() {
        if(!ball.GetComponent<BallMovement>().playing && !ball.GetComponent<BallMovement>().lost) {
            // Pixels per world unit, from half the screen height over the orthographic
            // half-height. A 1920 px screen with size 5 gives 192, so a 1920 px camera reaches
            // 1920 / 192 / 2 = 5 units above its centre.
            pixelsToWorld = Screen.height / 2f / myCamera.orthographicSize;
            topCameraBounds = myCamera.gameObject.transform.position.y + myCamera.pixelHeight / pixelsToWorld / 2;

            // While waiting for play, the player is held at least 0.5 units under the top edge.
            if(transform.position.y > topCameraBounds - 0.5f) {
                transform.position = new Vector3(transform.position.x, topCameraBounds - 0.5f);
            }
        }

        // The ball's lowAchievement flag is cleared as soon as the ball drops below this player.
        if(ball.GetComponent<BallMovement>().lowAchievement) {
            if(ball.transform.position.y < transform.position.y) {
                ball.GetComponent<BallMovement>().lowAchievement = false;
            }
        }

        
        //Borders
        if(transform.position.y < -0.9786022f && !finished) {
            // Floor clamp; it is skipped after losing so the player can fall out of view.
            transform.position = new Vector3(transform.position.x, -0.9786022f);
        }

        if(!ball.GetComponent<BallMovement>().lost) {
            // Every touch that began this frame is checked. The right player jumps on right-half
            // touches and the left player on left-half ones, so two fingers can move both players.
            for(int i = 0; i < Input.touchCount; ++i) {
                if(Input.GetTouch(i).phase == TouchPhase.Began) {
                    switch(gameObject.tag) {
                        case "RightPlayer":
                            if(Input.GetTouch(i).position.x >= Screen.width / 2) {
                                // A jump replaces the whole velocity, which cancels any horizontal
                                // motion.
                                playerBody.velocity = new Vector2(0, jumpForce);
                                GetComponent<AudioSource>().Play();
                            }
                            break;
                        case "LeftPlayer":
                            if(Input.GetTouch(i).position.x < Screen.width / 2) {
                                playerBody.velocity = new Vector2(0, jumpForce);
                                GetComponent<AudioSource>().Play();
                            }
                            break;
                    }
                }
            }

            // The space key has no side test, so it makes every player jump.
            if(Input.GetKeyDown("space")) {
                playerBody.velocity = new Vector2(0, jumpForce);
                GetComponent<AudioSource>().Play();
            }
        } else {
            if(!finished) {
                GetComponent<Animator>().SetBool("lost", true);
                switch(gameObject.tag) {
                    case "RightPlayer":
                        GetComponent<Animator>().Play("flap4", 0);
                        GetComponent<Animator>().Play("p1Lose", 1);
                        break;
                    case "LeftPlayer":
                        GetComponent<Animator>().Play("p2flap2", 0);
                        GetComponent<Animator>().Play("p2Lose", 1);
                        break;
                }
                // Pushes the player with loseForce and turns off its collider so it no longer hits
                // anything. finished then keeps this block from running again.
                playerBody.velocity = new Vector2(0, loseForce);
                GetComponent<CircleCollider2D>().enabled = false;
                finished = true;
            }
        }
    }


    void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.layer == 8) {
            // Restores the velocity from before the physics step, so touching a layer 8 object
            // leaves the player's motion as it was.
            playerBody.velocity = previousVelocity;
        }
    }


    /// <summary>
    /// Writes straight to playerBody, so Start must have run first. The ball given here is the one
    /// Update reads each frame.
    /// </summary>
    public void setup(float linearDrag, float gravity, float jumpForce, float loseForce, GameObject ball) {
        playerBody.drag = linearDrag;
        playerBody.gravityScale = gravity;
        this.jumpForce = jumpForce;
        this.loseForce = loseForce;
        this.ball = ball;
    }
}
