using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game scene as the example builds it, after GameManager has set the world up.
public class GameTests : Fresh
{
    GameObject ball, right, left;
    BallMovement ballMovement;
    Rigidbody2D ballBody;
    world myWorld;

    void Play(int level)
    {
        PlayerPrefs.SetInt("level", level);
        Scenes.BuildGame(database);
        Host.Step(2);
        ball = GameObject.Find("Ball");
        right = GameObject.Find("Player1");
        left = GameObject.Find("Player2");
        ballMovement = ball.GetComponent<BallMovement>();
        ballBody = ball.GetComponent<Rigidbody2D>();
        myWorld = database.getWorldByName(level == 1 ? "BUBBLY SEA" : "BIRDY VALLEY");
    }

    // A player's hit at a point beside the ball's centre.
    void Hit(GameObject player, float x = 0, float y = 0)
    {
        Vector3 at = ball.transform.position;
        Host.Collide(ball, player, new Vector2(at.x + x, at.y + y));
        Host.Part(ball, player);
    }

    void Pop() => Host.Collide(ball, GameObject.Find("LeftSpikes"), ball.transform.position);

    bool Obtained(string name) => database.getWorldByName("BIRDY VALLEY").getAchievementByName(name)?.obtained
        ?? database.getWorldByName("BUBBLY SEA").getAchievementByName(name).obtained;

    static bool Is(GameObject g, int layer, string state) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(layer).IsName(state);

    [Fact]
    public void MatchTakesItsWorldsValuesAndKeepsTheBestScore()
    {
        Play(2);
        Assert.True(GameObject.Find("BirdyValley(Clone)"));
        Assert.Equal(myWorld.ballGravity, ballBody.gravityScale);
        Assert.Equal(myWorld.playerGravity, right.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(myWorld.jumpForce, left.GetComponent<PlayerMovement>().jumpForce);

        Hit(left);
        Hit(right);
        Hit(left);
        Assert.Equal("3", Label("Score"));
        Assert.Equal(myWorld.ballGravity + 3 * myWorld.gravityIncrease, ballBody.gravityScale, 4);
        float centreHit = (myWorld.verticalVelocityRange.x + myWorld.verticalVelocityRange.y) / 2;
        Assert.Equal(centreHit * (myWorld.velocityIncrease + 3 * myWorld.velocityIncreaseIncrease), ballBody.velocity.y, 4);
        Pop();
        Host.Step();
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore2"));

        SceneManager.LoadScene("GameScene");
        Host.Step();
        Play(2);
        Hit(left);
        Pop();
        Host.Step(2);
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore2"));
    }

    [Fact]
    public void TapsOnEachHalfAndSpaceMakeThePlayersJump()
    {
        Play(1);
        Host.Tap(Screen.width / 2, 100);
        Host.Step();
        Assert.Equal(myWorld.jumpForce, right.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(left.GetComponent<Rigidbody2D>().velocity.y <= 0);
        Assert.True(right.GetComponent<AudioSource>().isPlaying);
        Assert.True(Is(right, 0, "flap4") && Is(right, 2, "jumpBubblesP1") && !Is(left, 0, "p2flap2"));

        Host.Tap(Screen.width / 2 - 1, 100);
        Host.Step();
        Assert.Equal(myWorld.jumpForce, left.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(Is(left, 0, "p2flap2") && Is(left, 2, "jumpBubblesP2"));

        Host.Step(60);
        Host.PressKey(KeyCode.Space);
        Host.Step();
        Assert.Equal(myWorld.jumpForce, right.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(myWorld.jumpForce, left.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void PlayersAreHeldInViewBeforeTheServeAndFallOutOnceWhenTheBallIsLost()
    {
        Play(2);
        Camera view = Camera.main;
        right.transform.position = new Vector3(3, 60);
        left.transform.position = new Vector3(-4, -5);
        Host.Step();
        Assert.Equal(view.transform.position.y + view.orthographicSize - 0.5f, right.transform.position.y, 3);
        Assert.Equal(-0.9786022f, left.transform.position.y);

        Hit(left);
        Pop();
        Host.Step();
        Assert.True(Is(right, 0, "flap4") && Is(right, 1, "p1Lose") && right.GetComponent<Animator>().GetBool("lost"));
        Assert.True(Is(left, 0, "p2flap2") && Is(left, 1, "p2Lose"));
        Assert.Equal(myWorld.loseForce, left.GetComponent<Rigidbody2D>().velocity.y);
        Assert.False(left.GetComponent<CircleCollider2D>().enabled);
        Host.Step();
        Assert.True(left.GetComponent<Rigidbody2D>().velocity.y < myWorld.loseForce);
    }

    [Fact]
    public void TheBallWaitsForTheServeThenFrontHitsScoreBySide()
    {
        Play(2);
        Vector3 start = ball.transform.position;
        left.transform.position = new Vector3(-4, -1);
        Hit(left);
        Host.Step(10);
        Assert.Equal(start.y, ball.transform.position.y);
        Assert.False(ballMovement.playing);

        Host.Step();
        Hit(left, 0, -0.2f);
        Assert.True(ballMovement.playing);
        Assert.Equal(myWorld.verticalVelocityRange.y * ballMovement.velocityIncrease, ballBody.velocity.y, 4);
        Assert.Equal(myWorld.horizontalVelocityRange.y * ballMovement.velocityIncrease, ballBody.velocity.x, 4);
        Hit(right, 0, 0.2f);
        Assert.Equal(myWorld.verticalVelocityRange.x * ballMovement.velocityIncrease, ballBody.velocity.y, 4);
        Assert.Equal(-myWorld.horizontalVelocityRange.x * ballMovement.velocityIncrease, ballBody.velocity.x, 4);

        Hit(left, 0.2f);
        Hit(right, -0.2f);
        Assert.Equal("2", Label("ScoreShadow"));
    }

    [Fact]
    public void GravityStopsAtTheCapAndTheStepsSwitchAtTen()
    {
        Play(2);
        for (int i = 0; i < 10; i++)
            Hit(i % 2 == 0 ? left : right);
        Assert.Equal(myWorld.gravityIncreaseChangeAfter10, ballMovement.gravityIncrease);
        Assert.Equal(myWorld.velocityIncreaseIncreaseChangeAfter10, ballMovement.velocityIncreaseIncrease);

        ballBody.gravityScale = myWorld.gravityCap;
        float factor = ballMovement.velocityIncrease;
        Hit(left);
        Assert.Equal(myWorld.gravityCap, ballBody.gravityScale);
        Assert.Equal(factor, ballMovement.velocityIncrease);
    }

    [Fact]
    public void TheBallBendsDownOncePerBounce()
    {
        Play(2);
        Hit(left);
        ballBody.velocity = new Vector2(0, myWorld.bendPoint - 1);
        Host.Step();
        Assert.True(ballBody.velocity.y < 0);
        ballBody.velocity = new Vector2(0, myWorld.bendPoint - 1);
        Host.Step();
        Assert.True(ballBody.velocity.y > 0);
    }

    [Fact]
    public void PopWhileThePlaneSoundsEndsTheBallAndEarnsTurbulence()
    {
        Play(2);
        Hit(left);
        Object.Instantiate(Find<SpawnManager>("Spawner").misc[1]).GetComponent<AudioSource>().Play();
        Object.Instantiate(Find<SpawnManager>("Spawner").misc[2]);
        Pop();
        Assert.True(ballMovement.lost && !ballMovement.playing);
        Assert.False(ball.GetComponent<CircleCollider2D>().enabled);
        Assert.True(ball.GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Is(ball, 0, "pop"));
        Assert.Equal(ballMovement.deflateAudio, ball.GetComponent<AudioSource>().clip);
        Assert.True(Obtained("Turbulence"));
        Assert.False(Obtained("Shipwrecked"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievementsObtained3"));

        Hit(right);
        Assert.Equal("1", Label("Score"));
    }

    [Fact]
    public void TerminalVelocityAfterFivePowershotsInARowAndPowerhouseAfterTwenty()
    {
        Play(1);
        for (int i = 0; i < 4; i++)
            Hit(left);
        Hit(right, 0, -0.2f);
        for (int i = 0; i < 4; i++)
            Hit(left);
        Assert.False(Obtained("Terminal Velocity"));
        Hit(right);
        Assert.True(Obtained("Terminal Velocity"));
        Assert.True(Is(GameObject.Find("Powershot"), 0, "powershotBlink") && Is(ball, 1, "ballForceBubbles"));

        for (int i = 0; i < 10; i++)
            Hit(left);
        Assert.False(Obtained("Powerhouse"));
        Hit(right);
        Assert.True(Obtained("Powerhouse"));
    }

    [Fact]
    public void LayingLowAtFifteenAndTouchdownOnTheBoard()
    {
        Play(2);
        for (int i = 0; i < 15; i++)
            Hit(i % 2 == 0 ? left : right);
        Assert.True(Obtained("Laying Low"));
        Assert.Equal("Laying Low", Label("AchievementName"));

        GameObject board = GameObject.Find("Board");
        ballBody.constraints = RigidbodyConstraints2D.FreezeAll;
        ball.transform.position = new Vector3(3.6f, 0);
        Host.Collide(ball, board, new Vector2(3.6f, -0.2f));
        Host.Step();
        Assert.False(Obtained("Touchdown"));
        ball.transform.position = new Vector3(3.5f, 0);
        Host.Step();
        Assert.True(Obtained("Touchdown"));

        ball.transform.position = new Vector3(3.5f, -3);
        Host.Step();
        Assert.False(ballMovement.lowAchievement);
    }

    [Fact]
    public void PopupShowsAndSavesOnlyAnUnearnedKnownAchievement()
    {
        Play(2);
        var popup = Find<achievementPanelController>("AchievementPopup");
        popup.achievementAcquired("Unknown");
        Assert.Equal(-1, PlayerPrefs.GetInt("achievementsObtained0", -1));

        popup.achievementAcquired("Alpha");
        Assert.Equal("Alpha", Label("AchievementName"));
        Assert.Equal(database.getWorld(0).getAchievement(0).imageGraphic, Find<Image>("AchievementImage").sprite);
        Assert.True(Is(popup.gameObject, 0, "achievementPanel") && popup.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("achievementsObtained0"));

        Find<Text>("AchievementName").text = "";
        popup.achievementAcquired("Alpha");
        Assert.Equal("", Label("AchievementName"));
    }
}
