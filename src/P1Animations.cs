/*
 * Drives the left-hand player's animations. Touches that begin on the right half of the screen, or
 * the space key, restart the flap, with bubbles added on level 1. Head-hit animations play on
 * collisions and depend on whether the ball is in play.
 */
using UnityEngine;

public class P1Animations : MonoBehaviour {

    public GameObject ball;
    private Animator p1Animator;
    private int level;

    void Start()
    {
        p1Animator = GetComponent<Animator>();

        level = PlayerPrefs.GetInt("level");

    }
	
	void Update () {


        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // Screen.width / 2 uses integer division, so on a 1079-pixel-wide screen a touch
                // at x = 539 already counts as the right half.
                if (touch.position.x >= Screen.width / 2)
                {
                    // Layer -1 plays the first state with this name, starting from time 0, so
                    // repeated taps restart the flap.
                    p1Animator.Play("flap4", -1, 0f);

                    if (level == 1)
                        p1Animator.Play("jumpBubblesP1", 2, 0);
                }
                    
            }


        }

        // Space is also checked by P2Animations, so one key press flaps both players.
        if (Input.GetKeyDown("space"))
        {
            p1Animator.Play("flap4", -1, 0f);
            if (level == 1)
                p1Animator.Play("jumpBubblesP1", 2, 0);
        }




        // While layer 1 is in p1Lose on level 1, this restarts the bubbles every frame, holding
        // them at their first frame.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p1Lose") && level == 1)
            p1Animator.Play("jumpBubblesP1", 2, 0);

        

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Hits from layer 8 are skipped while losing; otherwise the head animation depends on
        // whether the ball's playing flag is set.
        if (coll.gameObject.layer == 8 && !GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p1Lose") && ball.GetComponent<BallMovement>().playing)
            p1Animator.Play("head1", 1, 0f);

        else if (coll.gameObject.layer == 8 && !GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p1Lose") && !ball.GetComponent<BallMovement>().playing)
        {
            p1Animator.Play("p1StationeryHead", 1, 0f);
        }
    }
}
