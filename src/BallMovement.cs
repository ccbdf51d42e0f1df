using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scores bounces off the players and raises gravity and speed on each bounce. Bursts on contact
/// with layer 10, and awards the level 1 and level 2 achievements.
/// </summary>
public class BallMovement : MonoBehaviour
{
  
    public float bubbleThreshold; //The value the ball's velocity must exceed before it will burst, when in contact with a bubble surface.
    private int levelNumber;

    public AudioClip deflateAudio;

    public float gravityIncreaseChangeAfter10; //The gravity increase per bounce once the score reaches 10.
    public float velocityIncreaseIncreaseChangeAfter10; //The velocity increase step per bounce once the score reaches 10.
    [HideInInspector] public float gravityIncrease; //How much the ball's gravity is increased, per bounce.
    [HideInInspector] public float velocityIncrease; //How much the ball's velocity increase is multiplied up by, per bounce.
    public float velocityIncreaseIncrease; //How much the ball's velocity increase is multiplied up by, per bounce.
    [HideInInspector] public float gravityCap; //The maximum amount of gravity the ball can accumulate.
    [HideInInspector] public float bendPoint; //The velocity that will cause the ball to "bend". Generates a straight trajectory at high angles.
    [HideInInspector] public Vector2 verticalVelocityRange; //The range of possible values the ball's vertical velocity can be.
    [HideInInspector] public Vector2 horizontalVelocityRange; //The range of possible values the ball's horizontal velocity can be.

    public Text score; //The score's ingame textual rep.
    public Text scoreShadow; //The score shadow's ingame rep.

    private Vector2 revisedVelocity; //the ball's velocity after adjuctment at collision with player.
    private Rigidbody2D ballBody; //reference to the ball's rigidbody component.

    private bool bent; //has the ball's velocity been bent before?
    public int scoreAmount; //the ball's score.


    public bool playing;
    public bool lost;

    private bool touchdownAchievement = false;
    public bool lowAchievement = true;
    public GameObject achievementPanel;
    private achievementPanelController achievementsController;

    public float terminalVelocityHandicap;
    private int terminalVelocityCounter;
    private int powerhouseCounter;

    public GameObject powershotText;


    //sets starting variables. Gets reference to achievement script controlling achievement panel. If random val == 1, move the ball to the left
    //of center screen, else, the right.
    private void Start()
    {
        achievementsController = achievementPanel.GetComponent<achievementPanelController>();

        // PlayerPrefs.GetInt returns 0 when "level" was never saved, and then none of the
        // level-specific achievements can fire.
        levelNumber = PlayerPrefs.GetInt("level");

        ballBody = GetComponentInChildren<Rigidbody2D>();
        bent = false;
        playing = false;
        lost = false;

        scoreAmount = 0;
     
      
        // Random.Range with ints excludes the maximum, so this yields 0 or 1, placing the ball on
        // each side half the time.
        if (Random.Range(0, 2) == 1)
            transform.position = new Vector3(-4.31f, 3f);

        else
            transform.position = new Vector3(3.16f, 3f);


    }

    //Handles velocities upon each collision. Has special case if this is the first collision between the ball and either of the players, and remove the ball's constriants
    //to allow for movement.
    private void OnCollisionEnter2D(Collision2D coll)
    {
        
        //Conditional statement dealing with the first collision between the ball and either player. Adjusts the velocity of the non-moving ball based on the location
        //it hit the players hitbox.
        if (playing == false && lost==false && coll.gameObject.layer == 8)
            if (coll.gameObject.transform.position.y > -.98)
            {
                // The ball stays frozen until a layer 8 object above y -0.98 touches it. Once lost
                // is set after a burst, this cannot release it again.
                ballBody.constraints = RigidbodyConstraints2D.None;
                playing = true;
            }
               
     
        if (findVelocity(coll))
        {
            if (playing)
            {
                //update score.
                scoreAmount += 1;
                score.GetComponent<Text>().text = scoreAmount.ToString();
                scoreShadow.GetComponent<Text>().text = scoreAmount.ToString();
                score.GetComponent<AudioSource>().Play();

                //heavier and faster.
                if (ballBody.gravityScale < gravityCap)
                {
                    ballBody.gravityScale += gravityIncrease;
                    velocityIncrease += velocityIncreaseIncrease;
                }

                // The switch happens only at exactly 10, after this bounce's increase has been
                // applied, so the new step sizes take effect from bounce 11.
                if(scoreAmount == 10)
                {
                    gravityIncrease = gravityIncreaseChangeAfter10;
                    velocityIncreaseIncrease = velocityIncreaseIncreaseChangeAfter10;
                }




                // This is checked only on bounce 15 exactly, so the condition must hold at that
                // moment.
                if (scoreAmount == 15 && lowAchievement == true && levelNumber == 2)
                    achievementsController.achievementAcquired("Laying Low");
            }
            else
                GetComponent<AudioSource>().Play();



            // Clearing bent lets Update flip the vertical velocity at most once per player bounce.
            bent = false;

            // The incoming velocity is discarded and replaced, then scaled. A revised velocity of
            // (4, 10) with a multiplier of 1.05 becomes (4.2, 10.5). This also applies before play
            // starts.
            ballBody.velocity = revisedVelocity;
            ballBody.velocity = new Vector2(ballBody.velocity.x * velocityIncrease, ballBody.velocity.y*velocityIncrease);
        }



        else if (playing && coll.gameObject.layer == 10)
        {

            // The popped ball switches to its polygon collider. Setting lost keeps the serve
            // branch above from re-arming.
            GetComponent<CircleCollider2D>().enabled = false;
            GetComponent<PolygonCollider2D>().enabled = true;

            GetComponentInChildren<Animator>().Play("pop", -1,0f);
            GetComponent<AudioSource>().clip = deflateAudio;
            GetComponent<AudioSource>().volume = .39f;
            GetComponent<AudioSource>().Play();

            playing = false;
            lost = true;

            // Each achievement is awarded only if that clone exists and its audio is playing at
            // the moment of the pop.
            if(GameObject.Find("Plane(Clone)")  && GameObject.Find("Plane(Clone)").GetComponent<AudioSource>().isPlaying)
                achievementsController.achievementAcquired("Turbulence");

            if (GameObject.Find("Ship(Clone)") && GameObject.Find("Ship(Clone)").GetComponent<AudioSource>().isPlaying)
                achievementsController.achievementAcquired("Shipwrecked");
        }
    }

    //Returns true if ball collided with the front of the players hitbox. Otherwise, returns false. Determines vertical and horizontal velocities and
    //inherits them to the ball rigidbody if ball has returned from back on the board.
    private bool findVelocity(Collision2D collision)
    {
        // Only the first contact point is used, measured relative to the ball's centre.
        Vector2 contactPoint = collision.contacts[0].point;
        Vector2 contactVector = new Vector2(contactPoint.x - transform.position.x, contactPoint.y - transform.position.y);

        // The left player counts only when the contact is no more than 0.1 to the right of the
        // ball's centre. The right player branch mirrors this.
        if (collision.gameObject.tag == "LeftPlayer" && contactVector.x <= .1f)
        {
            // A contact offset from 0.2 above to 0.2 below the centre maps onto the vertical
            // range, so lower hits launch higher. Horizontal speed is then read back from that
            // vertical speed. With a vertical range of (8, 16) and a horizontal range of (2, 6), a
            // centre hit gives vy 12 and vx 4.
            revisedVelocity.y = Mathf.Lerp(verticalVelocityRange.x, verticalVelocityRange.y, Mathf.InverseLerp(-.2f, .2f, -contactVector.y));
            revisedVelocity.x = Mathf.Lerp(horizontalVelocityRange.x, horizontalVelocityRange.y, Mathf.InverseLerp(verticalVelocityRange.x, verticalVelocityRange.y, (Mathf.Abs(revisedVelocity.y))));
        }

        else if (collision.gameObject.tag == "RightPlayer" && contactVector.x >= -.1f)
        {
            revisedVelocity.y = Mathf.Lerp(verticalVelocityRange.x, verticalVelocityRange.y, Mathf.InverseLerp(-.2f, .2f, -contactVector.y));
            revisedVelocity.x = -Mathf.Lerp(horizontalVelocityRange.x, horizontalVelocityRange.y, Mathf.InverseLerp(verticalVelocityRange.x, verticalVelocityRange.y, (Mathf.Abs(revisedVelocity.y))));
        }

        else
        {
            return false;
        }

        // In level 1, a shot counts as a powershot at or below the range midpoint plus the
        // handicap. With range (8, 16) and handicap 1, that means vy of 13 or less. Only
        // terminalVelocityCounter resets on a miss; powerhouseCounter keeps accumulating.
        if(levelNumber==1 && revisedVelocity.y <= (verticalVelocityRange.y + verticalVelocityRange.x)/2 + terminalVelocityHandicap)
        {
            terminalVelocityCounter++;
            powerhouseCounter++;

            powershotText.GetComponent<Animator>().Play("powershotBlink", 0, 0);
            GetComponent<Animator>().Play("ballForceBubbles", 1, 0);
        }
        else
        {
            terminalVelocityCounter = 0;
        }
            

        // This fires on every qualifying shot once 5 or more come in a row.
        if (levelNumber == 1 && terminalVelocityCounter >= 5)
            achievementsController.achievementAcquired("Terminal Velocity");

        if (levelNumber == 1 && powerhouseCounter >= 20)
            achievementsController.achievementAcquired("Powerhouse");

        return true;

    }


    //if ball has travelled on top of the balance board, award players for touchdown achievement. Manually set the ball's velocity if it hasn't been bent.
    void Update()
    {
        // Touchdown is level 2 only, at most once per ball, and only while touching the Background
        // layer strictly between x -4.71 and x 3.56.
        if (levelNumber == 2 && touchdownAchievement == false && ballBody.IsTouchingLayers(LayerMask.GetMask("Background")) && lost==false)
        {
            if (ballBody.transform.position.x > -4.71f)
            {
                if (ballBody.transform.position.x < 3.56f)
                {
                    achievementsController.achievementAcquired("Touchdown");
                    touchdownAchievement = true;
                }
                  

            }
                
        }


        // Flips the vertical velocity once when it drops below bendPoint. The flip is re-armed
        // only by the next player bounce.
        if (ballBody.velocity.y < bendPoint && bent == false)
        {
            ballBody.velocity = new Vector2(ballBody.velocity.x, -ballBody.velocity.y);
            bent = true;
        }
    }



    //Setup method assigning certain values when the ball is instantiated.
    public void setup(float linearDrag, float gravityIncreaseChangeAfter10, float velocityIncreaseIncreaseChangeAfter10, float gravity,
        float gravityIncrease, float velocityIncrease, float velocityIncreaseIncrease, float gravityCap, float bendPoint, Vector2 verticalVelocityRange, Vector2 horizontalVelocityRange)
    {
        // ballBody is assigned in Start, so this may be called only after Start has run.
        this.gravityIncreaseChangeAfter10 = gravityIncreaseChangeAfter10;
        this.velocityIncreaseIncreaseChangeAfter10 = velocityIncreaseIncreaseChangeAfter10;

        ballBody.gravityScale = gravity;
        ballBody.drag = linearDrag;

        this.gravityIncrease = gravityIncrease;
        this.velocityIncrease = velocityIncrease;

        this.velocityIncreaseIncrease = velocityIncreaseIncrease;

        this.gravityCap = gravityCap;
        this.bendPoint = bendPoint;

        this.verticalVelocityRange = verticalVelocityRange;
        this.horizontalVelocityRange = horizontalVelocityRange;
    }
}
