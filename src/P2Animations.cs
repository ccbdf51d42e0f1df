/*
 * Mirrors P1Animations for the second player. Touches that begin on the left half of the screen,
 * or the space key, restart its flap, with bubbles added on level 1. Its head animation on layer 8
 * collisions depends on whether the ball is in play.
 */
using UnityEngine;

public class P2Animations : MonoBehaviour {

    public GameObject ball;
    private Animator p2Animator;

    private int level;

    void Start()
    {
        p2Animator = GetComponent<Animator>();
        level = PlayerPrefs.GetInt("level");
    }

    void Update () {

        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // Uses strict less-than against the same integer half-width, so each touch drives
                // exactly one of the two players.
                if (touch.position.x < Screen.width / 2)
                {
                    // Layer -1 finds p2flap2 on whichever layer holds it and restarts it from time
                    // 0 on every tap.
                    p2Animator.Play("p2flap2", -1, 0f);
                    if (level == 1)
                        p2Animator.Play("jumpBubblesP2", 2, 0);
                }
                    
            }
        }


        // The same space press also triggers P1Animations, so keyboard input flaps both players
        // together.
        if (Input.GetKeyDown("space"))
        {
            p2Animator.Play("p2flap2", -1, 0f);
            if (level == 1)
                p2Animator.Play("jumpBubblesP2", 2, 0);
        }

        

        // While layer 1 shows p2Lose on level 1, the bubbles are restarted each frame and so stay
        // frozen at their start.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p2Lose") && level == 1)
            p2Animator.Play("jumpBubblesP2", 2,0);
        

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {

        // Ignored during p2Lose; otherwise "head" plays while the ball is in play and the
        // stationary head plays before play starts.
        if (coll.gameObject.layer == 8 && !GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p2Lose") && ball.GetComponent<BallMovement>().playing)
            p2Animator.Play("head", 1, 0f);

        else if (coll.gameObject.layer == 8 && !GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p2Lose") && !ball.GetComponent<BallMovement>().playing)
        {
            p2Animator.Play("p2StationeryHead", 1, 0f);
        }

    }
}
