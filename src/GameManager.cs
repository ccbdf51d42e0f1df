using System.Collections;
using UnityEngine;

/// <summary>
/// Game scene: builds the chosen level's world, hands its values to the ball and the players, and
/// keeps the level's high score once the ball is lost.
/// </summary>
public class GameManager : MonoBehaviour {

    public achievementsDatabase database;
    public GameObject ball;
    public GameObject player1, player2;

    private world myWorld;
    private int level;
    private bool scoreKept;

    void Start () {
        if (!database.loaded)
            database.loadProgress();

        level = PlayerPrefs.GetInt("level");
        myWorld = database.getWorldByName(level == 1 ? "BUBBLY SEA" : "BIRDY VALLEY");
        Instantiate(myWorld.prefab);

        StartCoroutine(setupRoutine());
    }

    //Waits a frame, so that the ball's and the players' Start has run before their setup.
    IEnumerator setupRoutine() {
        yield return null;

        ball.GetComponent<BallMovement>().setup(myWorld.ballDrag, myWorld.gravityIncreaseChangeAfter10, myWorld.velocityIncreaseIncreaseChangeAfter10,
            myWorld.ballGravity, myWorld.gravityIncrease, myWorld.velocityIncrease, myWorld.velocityIncreaseIncrease, myWorld.gravityCap,
            myWorld.bendPoint, myWorld.verticalVelocityRange, myWorld.horizontalVelocityRange);

        player1.GetComponent<PlayerMovement>().setup(myWorld.playerDrag, myWorld.playerGravity, myWorld.jumpForce, myWorld.loseForce, ball);
        player2.GetComponent<PlayerMovement>().setup(myWorld.playerDrag, myWorld.playerGravity, myWorld.jumpForce, myWorld.loseForce, ball);
    }

    void Update () {
        BallMovement ballMovement = ball.GetComponent<BallMovement>();

        if (ballMovement.lost && !scoreKept) {
            scoreKept = true;
            if (ballMovement.scoreAmount > PlayerPrefs.GetInt("HighScore" + level))
                PlayerPrefs.SetInt("HighScore" + level, ballMovement.scoreAmount);
        }
    }
}
