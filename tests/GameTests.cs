using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The game scene as the example builds it, after GameManager has set the world up.
public class GameTests : Fresh
{
    /// <summary>
    /// Reassigned by every Play and valid only for the latest build; after a scene load the old
    /// objects are gone, which is why the first test calls Play again before its second match.
    /// </summary>
    GameObject ball, right, left;
    BallMovement ballMovement;
    Rigidbody2D ballBody;
    world myWorld;

    /// <summary>
    /// Level 1 is matched to BUBBLY SEA and every other level to BIRDY VALLEY, so myWorld agrees
    /// with the build only for the two levels used here; the lookups by name find live objects
    /// only, after the two frames have run.
    /// </summary>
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

    /// <summary>
    /// Contact with the left spikes at the ball's own centre is how these tests pop the ball; no
    /// Part follows it.
    /// </summary>
    void Pop() => Host.Collide(ball, GameObject.Find("LeftSpikes"), ball.transform.position);

    /// <summary>
    /// BIRDY VALLEY is searched first, and only when that lookup gives null is BUBBLY SEA searched;
    /// a name found in neither throws on the second lookup.
    /// </summary>
    bool Obtained(string name) => database.getWorldByName("BIRDY VALLEY").getAchievementByName(name)?.obtained
        ?? database.getWorldByName("BUBBLY SEA").getAchievementByName(name).obtained;

    /// <summary>
    /// A prefab's pool is the set of children of a scene object named after the prefab with " pool"
    /// appended; enumerating the Transform walks a copy of its child list.
    /// </summary>
    static List<GameObject> Pool(GameObject prefab)
    {
        var pool = new List<GameObject>();
        foreach (Transform t in GameObject.Find(prefab.name + " pool").transform)
            pool.Add(t.gameObject);
        return pool;
    }

    /// <summary>
    /// Counts by each object's own active flag, so an object under an inactive parent would still
    /// count.
    /// </summary>
    static int Spawned(GameObject prefab) => Pool(prefab).Count(g => g.activeSelf);

    // Holds the camera at a height, out of CameraMovement's hands.
    static Transform View(float y)
    {
        Camera.main.GetComponent<CameraMovement>().enabled = false;
        Camera.main.transform.position = new Vector3(-0.64f, y, -1);
        return Camera.main.transform;
    }

    /// <summary>
    /// Reads the state playing on one Animator layer; what each layer holds differs between
    /// players, ball, fish and the powershot indicator, so every call names its layer.
    /// </summary>
    static bool Is(GameObject g, int layer, string state) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(layer).IsName(state);

    /// <summary>
    /// Play(2) builds BIRDY VALLEY, and the ball and players take that world's gravities and jump
    /// force.
    /// </summary>
    [Fact]
    public void MatchTakesItsWorldsValuesAndKeepsTheBestScore()
    {
        Play(2);
        Assert.True(GameObject.Find("BirdyValley(Clone)"));
        Assert.Equal(myWorld.ballGravity, ballBody.gravityScale);
        Assert.Equal(myWorld.playerGravity, right.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(myWorld.jumpForce, left.GetComponent<PlayerMovement>().jumpForce);

        // Three centre hits by alternating players score 3; each adds gravityIncrease to the
        // ball's gravity and velocityIncreaseIncrease to its velocity factor, so both end three
        // steps above their starting values.
        Hit(left);
        Hit(right);
        Hit(left);
        Assert.Equal("3", Label("Score"));
        Assert.Equal(myWorld.ballGravity + 3 * myWorld.gravityIncrease, ballBody.gravityScale, 4);
        // A centre hit takes the middle of the vertical range: for a range of 4 to 8 that is 6,
        // and 6 times the grown factor is the expected upward speed.
        float centreHit = (myWorld.verticalVelocityRange.x + myWorld.verticalVelocityRange.y) / 2;
        Assert.Equal(centreHit * (myWorld.velocityIncrease + 3 * myWorld.velocityIncreaseIncrease), ballBody.velocity.y, 4);
        // The pop ends the match; one frame later the score is stored as the best under a key
        // ending in the level number.
        Pop();
        Host.Step();
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore2"));

        // LoadScene acts only at the end of a frame, so one step must pass before the game is
        // built again.
        SceneManager.LoadScene("GameScene");
        Host.Step();
        Play(2);
        // This match ends at 1, yet HighScore2 stays 3: a lower score does not replace the stored
        // best.
        Hit(left);
        Pop();
        Host.Step(2);
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore2"));
    }

    /// <summary>
    /// Taps split the screen at half its width: x equal to width/2 falls in the right player's
    /// half, and one pixel less in the left player's.
    /// </summary>
    [Fact]
    public void TapsOnEachHalfAndSpaceMakeThePlayersJump()
    {
        Play(1);
        Host.Tap(Screen.width / 2, 100);
        Host.Step();
        Assert.Equal(myWorld.jumpForce, right.GetComponent<Rigidbody2D>().velocity.y);
        // Only the right player reacts to this tap, with its sound and animations as well as its
        // speed.
        Assert.True(left.GetComponent<Rigidbody2D>().velocity.y <= 0);
        Assert.True(right.GetComponent<AudioSource>().isPlaying);
        Assert.True(Is(right, 0, "flap4") && Is(right, 2, "jumpBubblesP1") && !Is(left, 0, "p2flap2"));

        Host.Tap(Screen.width / 2 - 1, 100);
        Host.Step();
        Assert.Equal(myWorld.jumpForce, left.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(Is(left, 0, "p2flap2") && Is(left, 2, "jumpBubblesP2"));

        // Sixty frames let both jumps fade, so jumpForce on both players after Space can only come
        // from a new jump by each from one key press.
        Host.Step(60);
        Host.PressKey(KeyCode.Space);
        Host.Step();
        Assert.Equal(myWorld.jumpForce, right.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(myWorld.jumpForce, left.GetComponent<Rigidbody2D>().velocity.y);
    }

    /// <summary>
    /// Before the serve the players are kept in reach: one placed far above is pulled to half a
    /// unit below the camera's top edge, camera y plus orthographicSize, and one placed below is
    /// lifted to a fixed height.
    /// </summary>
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

        // After a hit and a pop, one frame plays the lose animations on layer 1 and sets the lost
        // flag; the left player gets loseForce as its vertical speed and its collider is turned
        // off.
        Hit(left);
        Pop();
        Host.Step();
        Assert.True(Is(right, 0, "flap4") && Is(right, 1, "p1Lose") && right.GetComponent<Animator>().GetBool("lost"));
        Assert.True(Is(left, 0, "p2flap2") && Is(left, 1, "p2Lose"));
        Assert.Equal(myWorld.loseForce, left.GetComponent<Rigidbody2D>().velocity.y);
        Assert.False(left.GetComponent<CircleCollider2D>().enabled);
        // One frame later its speed is already below loseForce, so the push is given once and not
        // each frame.
        Host.Step();
        Assert.True(left.GetComponent<Rigidbody2D>().velocity.y < myWorld.loseForce);
    }

    [Fact]
    public void TheBallWaitsForTheServeThenFrontHitsScoreBySide()
    {
        Play(2);
        Vector3 start = ball.transform.position;
        left.transform.position = new Vector3(-4, -1);
        // The left player is moved to x -4 first; ten frames after this early hit the ball still
        // hangs at its start height and play has not begun.
        Hit(left);
        Host.Step(10);
        Assert.Equal(start.y, ball.transform.position.y);
        Assert.False(ballMovement.playing);

        Host.Step();
        // The serve: a hit 0.2 below the centre gives the top of both velocity ranges times
        // velocityIncrease, x positive from the left player; the right player's hit 0.2 above the
        // centre gives both bottoms, with x sent negative.
        Hit(left, 0, -0.2f);
        Assert.True(ballMovement.playing);
        Assert.Equal(myWorld.verticalVelocityRange.y * ballMovement.velocityIncrease, ballBody.velocity.y, 4);
        Assert.Equal(myWorld.horizontalVelocityRange.y * ballMovement.velocityIncrease, ballBody.velocity.x, 4);
        Hit(right, 0, 0.2f);
        Assert.Equal(myWorld.verticalVelocityRange.x * ballMovement.velocityIncrease, ballBody.velocity.y, 4);
        Assert.Equal(-myWorld.horizontalVelocityRange.x * ballMovement.velocityIncrease, ballBody.velocity.x, 4);

        // Two off-centre contacts, the left player's on the ball's right and the right player's on
        // its left; counting the early hit and the two served hits, five contacts leave the shadow
        // score at 2.
        Hit(left, 0.2f);
        Hit(right, -0.2f);
        Assert.Equal("2", Label("ScoreShadow"));
    }

    [Fact]
    public void GravityStopsAtTheCapAndTheStepsSwitchAtTen()
    {
        Play(2);
        // Ten alternating hits switch the per-hit steps of gravity and of the velocity factor to
        // the world's after-ten values.
        for (int i = 0; i < 10; i++)
            Hit(i % 2 == 0 ? left : right);
        Assert.Equal(myWorld.gravityIncreaseChangeAfter10, ballMovement.gravityIncrease);
        Assert.Equal(myWorld.velocityIncreaseIncreaseChangeAfter10, ballMovement.velocityIncreaseIncrease);

        // With gravity forced to the cap, a further hit changes neither gravity nor the velocity
        // factor: reaching the cap halts both.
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
        // A vertical speed one below bendPoint after a hit is turned downward within the next
        // frame; set again without a new hit, it stays rising, so the bend happens once per
        // bounce.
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
        // misc[1] is the plane, made to sound by playing its AudioSource, and misc[2] the ship;
        // both are present when the ball pops.
        Object.Instantiate(Find<SpawnManager>("Spawner").misc[1]).GetComponent<AudioSource>().Play();
        Object.Instantiate(Find<SpawnManager>("Spawner").misc[2]);
        // With the plane sounding, the pop earns Turbulence but not Shipwrecked even though the
        // ship is there, and loses the ball, its round collider giving way to the polygon one.
        Pop();
        Assert.True(ballMovement.lost && !ballMovement.playing);
        Assert.False(ball.GetComponent<CircleCollider2D>().enabled);
        Assert.True(ball.GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Is(ball, 0, "pop"));
        Assert.Equal(ballMovement.deflateAudio, ball.GetComponent<AudioSource>().clip);
        Assert.True(Obtained("Turbulence"));
        Assert.False(Obtained("Shipwrecked"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievementsObtained3"));

        // A hit after the ball is lost adds nothing: the score stays at the 1 from the hit before
        // the pop.
        Hit(right);
        Assert.Equal("1", Label("Score"));
    }

    [Fact]
    public void TerminalVelocityAfterFivePowershotsInARowAndPowerhouseAfterTwenty()
    {
        Play(1);
        // Nine hits, one of them a low hit by the right player, do not earn Terminal Velocity; the
        // tenth does, and with it the Powershot indicator blinks and the ball shows its force
        // bubbles on layer 1.
        for (int i = 0; i < 4; i++)
            Hit(left);
        Hit(right, 0, -0.2f);
        for (int i = 0; i < 4; i++)
            Hit(left);
        Assert.False(Obtained("Terminal Velocity"));
        Hit(right);
        Assert.True(Obtained("Terminal Velocity"));
        Assert.True(Is(GameObject.Find("Powershot"), 0, "powershotBlink") && Is(ball, 1, "ballForceBubbles"));

        // Ten more left hits and one by the right player earn Powerhouse only on that last hit.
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
        // Fifteen alternating hits earn Laying Low, and the popup shows its name.
        for (int i = 0; i < 15; i++)
            Hit(i % 2 == 0 ? left : right);
        Assert.True(Obtained("Laying Low"));
        Assert.Equal("Laying Low", Label("AchievementName"));

        GameObject board = GameObject.Find("Board");
        // FreezeAll keeps the ball where it is put across frames; a board contact with the ball at
        // x 3.6 earns nothing, while at x 3.5 the next frame earns Touchdown, so the limit lies
        // between the two.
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
        // The key is read with -1 as its default so that an absent key can be told from a stored
        // 0: an unknown name saves nothing.
        popup.achievementAcquired("Unknown");
        Assert.Equal(-1, PlayerPrefs.GetInt("achievementsObtained0", -1));

        // A known, unearned name fills the popup with world 0's first achievement and its image,
        // plays the panel animation and sound and saves 1 under achievementsObtained0.
        popup.achievementAcquired("Alpha");
        Assert.Equal("Alpha", Label("AchievementName"));
        Assert.Equal(database.getWorld(0).getAchievement(0).imageGraphic, Find<Image>("AchievementImage").sprite);
        Assert.True(Is(popup.gameObject, 0, "achievementPanel") && popup.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("achievementsObtained0"));

        // The label is cleared by hand, so an empty label after the second call shows that an
        // earned achievement is not shown again.
        Find<Text>("AchievementName").text = "";
        popup.achievementAcquired("Alpha");
        Assert.Equal("", Label("AchievementName"));
    }

    [Fact]
    public void CameraFollowsThePlayersAboveItsBaseAndNeverGoesBelowIt()
    {
        Play(2);
        Transform view = Camera.main.transform;
        // At the starting screen the orthographic size is 12.875 and the camera's lowest height is
        // 12.875 - 2.95 = 9.925.
        Assert.Equal(12.875f, Camera.main.orthographicSize, 3);
        float bottom = 12.875f - 2.95f;
        Assert.Equal(bottom, view.position.y, 3);
        foreach (GameObject player in new[] { right, left })
        {
            // Frozen so physics leaves them where they are put; with both players at y 20 one
            // frame lifts the camera by 8 * 0.02 = 0.16, to 10.085.
            player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            player.transform.position = new Vector3(0, 20);
        }
        Host.Step();
        Assert.Equal(bottom + 8 * 0.02f, view.position.y, 3);
        // With the players back at y 5 the camera returns to its base within one frame, and when
        // set to 0 by hand it is put back there as well.
        right.transform.position = left.transform.position = new Vector3(0, 5);
        Host.Step();
        Assert.Equal(bottom, view.position.y, 3);
        view.position = new Vector3(-0.64f, 0, -1);
        Host.Step();
        Assert.Equal(bottom, view.position.y, 3);

        // The orthographic size follows the screen: 8.6 at 1000 by 1000 and 6.06 at 1920 by 1080.
        Host.SetScreen(1000, 1000);
        Host.Step();
        Assert.Equal(8.6f, Camera.main.orthographicSize, 3);
        Host.SetScreen(1920, 1080);
        Host.Step();
        Assert.Equal(6.06f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void BirdsComeFromTheirHeightsAndThePlaneAndShipOnce()
    {
        Play(2);
        GameObject[] birds = Find<SpawnManager>("Spawner").birds;
        // Each bird kind comes from its own height: after 201 frames at camera height 35 only the
        // first kind has one out, and after 180 frames at 250 all four are out, counts 2, 1, 1, 1.
        View(35);
        Host.Step(201);
        Assert.Equal(new[] { 1, 0, 0, 0 }, birds.Select(Spawned));
        View(250);
        Host.Step(180);
        Assert.Equal(new[] { 2, 1, 1, 1 }, birds.Select(Spawned));
        // Destroy acts at the end of a frame; 60 frames later each kind has one more out, but
        // neither the plane nor the ship comes back.
        Object.Destroy(GameObject.Find("Plane(Clone)"));
        Object.Destroy(GameObject.Find("Ship(Clone)"));
        Host.Step(60);
        Assert.Equal(new[] { 3, 2, 2, 2 }, birds.Select(Spawned));
        Assert.Null(GameObject.Find("Plane(Clone)"));
        Assert.Null(GameObject.Find("Ship(Clone)"));
    }

    [Fact]
    public void FishComeFromTheirHeights()
    {
        Play(1);
        // In BUBBLY SEA the spawner's birds array holds fish: at camera height 15 only the first
        // kind comes, and after 210 frames at 700 the counts reach 2, 1, 4, 1.
        GameObject[] fish = Find<SpawnManager>("Spawner").birds;
        View(15);
        Host.Step(201);
        Assert.Equal(new[] { 1, 0, 0, 0 }, fish.Select(Spawned));
        View(700);
        Host.Step(210);
        Assert.Equal(new[] { 2, 1, 4, 1 }, fish.Select(Spawned));
    }

    [Fact]
    public void PoolsGoRoundAndTheSpawnerRecyclesSceneryCreaturesAndSpikes()
    {
        Play(2);
        var spawner = Find<SpawnManager>("Spawner");
        Assert.All(spawner.birds, prefab => Assert.Equal(50, Pool(prefab).Count));
        List<GameObject> pool = Pool(spawner.birds[0]);
        // ReuseObject takes pool objects in turn: the first call places pool[0] at x 5 with
        // sorting order -15 for these arguments, 49 more calls leave it alone, and the 51st takes
        // it again and moves it to x -5.
        PoolManager.instance.ReuseObject(spawner.birds[0], new Vector3(5, 1), Quaternion.identity, 0.65f);
        Assert.True(pool[0].activeSelf);
        Assert.Equal(-15, pool[0].GetComponentInChildren<SpriteRenderer>().sortingOrder);
        for (int i = 0; i < 49; i++)
            PoolManager.instance.ReuseObject(spawner.birds[0], new Vector3(-5, 2), Quaternion.identity, 0.65f);
        Assert.Equal(5, pool[0].transform.position.x);
        PoolManager.instance.ReuseObject(spawner.birds[0], new Vector3(-5, 2), Quaternion.identity, 0.65f);
        Assert.Equal(-5, pool[0].transform.position.x);

        // A bird meeting the spawner's trigger is put away by making its object inactive.
        Host.Trigger(spawner.gameObject, pool[1]);
        Assert.False(pool[1].activeSelf);
        Camera view = Camera.main;
        BoxCollider2D[] sides = spawner.GetComponents<BoxCollider2D>();
        // The first box lies 28 beyond a point 5 left of the view's left edge, camera x less half
        // the view width; a cloud sent through the trigger is moved 28 in from one box or the
        // other and given a height scale between 0.3 and 4.
        float edge = view.transform.position.x - 5 - view.orthographicSize * view.aspect;
        Assert.Equal(edge - 28, sides[0].offset.x, 3);
        Transform clouds = GameObject.Find("Clouds(Clone)").transform;
        Host.Trigger(spawner.gameObject, clouds.gameObject);
        Assert.Contains(clouds.position.x, new[] { sides[0].offset.x + 28, sides[1].offset.x - 28 });
        Assert.InRange(clouds.localScale.y, 0.3f, 4);

        // Spikes touching the spawner move up by spikesHeight, and the next contact moves them
        // back down to -5.
        Transform spikes = GameObject.Find("RightSpikes").transform;
        spikes.position = new Vector3(spikes.position.x, -5);
        Host.Collide(spawner.gameObject, spikes.gameObject, spikes.position);
        Assert.Equal(-5 + spawner.spikesHeight, spikes.position.y);
        Host.Collide(spawner.gameObject, spikes.gameObject, spikes.position);
        Assert.Equal(-5, spikes.position.y);
    }

    [Fact]
    public void SceneryFollowsItsShareOfTheClimbAndDrifts()
    {
        Play(2);
        // Scenery moves by its share of the camera's climb; the camera is held at 10 here and
        // moved to 20 below, a climb of 10.
        Transform view = View(10);
        var spawner = Find<SpawnManager>("Spawner");
        Transform plane = Object.Instantiate(spawner.misc[1]).transform;
        Transform fish = Object.Instantiate(database.getWorldByName("BUBBLY SEA").prefab.GetComponentInChildren<SpawnManager>().birds[0]).transform;
        fish.position = new Vector3(-5, 0);
        fish.GetComponent<fishMovement>().move();
        PoolManager.instance.ReuseObject(spawner.birds[0], new Vector3(5, 1), Quaternion.identity, 0.65f);
        Transform bird = Pool(spawner.birds[0])[0].transform;
        Host.Step();
        // The plane starts 30 above the right player.
        Assert.Equal(right.transform.position.y + 30, plane.position.y, 3);
        Transform[] moving = { GameObject.Find("Backdrop").transform, GameObject.Find("HotAirBalloon").transform, plane, GameObject.Find("Clouds(Clone)").transform, bird, fish };
        Vector3[] before = moving.Select(t => t.position).ToArray();

        // After the climb of 10 the backdrop sits at (20 - 9) * 0.6 = 6.6; the balloon rises 8
        // plus 0.02 * 0.4 of drift, the plane moves 0.06 right and 9 up, clouds rise 9.2, the bird
        // only drifts 0.13 left, and the fish drifts 0.04 right and sinks 1.
        view.position = new Vector3(-0.64f, 20, -1);
        Host.Step();
        Assert.Equal((20 - 9) * 0.6f, moving[0].position.y, 3);
        Assert.Equal(before[1].y + 10 * 0.8f + 0.02f * 0.4f, moving[1].position.y, 3);
        Assert.Equal(before[2].x + 0.02f * 3, moving[2].position.x, 3);
        Assert.Equal(before[2].y + 10 * 0.9f, moving[2].position.y, 3);
        Assert.Equal(before[3].y + 10 * 0.92f, moving[3].position.y, 3);
        Assert.Equal(before[4].x - 0.02f * 6.5f, bird.position.x, 3);
        Assert.Equal(before[4].y, bird.position.y, 3);
        Assert.Equal(before[5].x + 0.02f * 2, fish.position.x, 3);
        Assert.Equal(before[5].y - 1, fish.position.y, 3);
        Assert.Equal(6, fish.GetComponentInChildren<ParticleRenderer>().sortingOrder);

        // A bird placed at y 300 with scale 1 is drawn in front with order 10, its height scale
        // raised to 1.7 and its height to 315, against order -15 for the one placed at y 1 with
        // 0.65.
        PoolManager.instance.ReuseObject(spawner.birds[0], new Vector3(-3, 300), Quaternion.identity, 1);
        Transform high = Pool(spawner.birds[0])[1].transform;
        Assert.Equal(10, high.GetComponentInChildren<SpriteRenderer>().sortingOrder);
        Assert.Equal(1.7f, high.localScale.y, 3);
        Assert.Equal(315, high.position.y, 3);
    }

    [Fact]
    public void ShipSoundsOnceItComesNearAndBlowFishBlowUpAfterTheirWait()
    {
        Play(2);
        View(10);
        var ship = Object.Instantiate(Find<SpawnManager>("Spawner").misc[2]).GetComponent<AudioSource>();
        // The ship stays silent while far off and starts its sound once the camera is 39 below it;
        // 30 frames later it is no longer playing.
        Host.Step();
        Assert.False(ship.isPlaying);
        View(ship.transform.position.y - 39);
        Host.Step();
        Assert.True(ship.isPlaying);
        Host.Step(30);
        Assert.False(ship.isPlaying);

        // The fourth fish kind is idle on layer 1 after 95 frames and blowing up 210 frames later;
        // sent back to idle, it is still idle after 310 frames and blowing up after 420 more.
        GameObject fish = Object.Instantiate(database.getWorldByName("BUBBLY SEA").prefab.GetComponentInChildren<SpawnManager>().birds[3]);
        Host.Step(95);
        Assert.True(Is(fish, 1, "idle"));
        Host.Step(210);
        Assert.True(Is(fish, 1, "blowUp"));
        fish.GetComponent<Animator>().Play("idle", 1);
        Host.Step(310);
        Assert.True(Is(fish, 1, "idle"));
        Host.Step(420);
        Assert.True(Is(fish, 1, "blowUp"));
    }

    [Fact]
    public void SpikesAndSunArePinnedToTheView()
    {
        Play(2);
        foreach (int width in new[] { 1080, 1920 })
        {
            // The two sides always sum to 3000, so width 1080 gives an upright 1080 by 1920 screen
            // and width 1920 a wide 1920 by 1080 one.
            Host.SetScreen(width, 1080 + 1920 - width);
            Host.Step();
            Camera view = Camera.main;
            // Spikes sit 0.3 inside each side edge, half the view width from the camera's x; the
            // sun sits offset times the aspect in from the top-left corner, with offset 2 on the
            // upright screen and 1.5 on the wide one.
            float halfWidth = view.orthographicSize * view.aspect, offset = width < 1920 ? 2 : 1.5f;
            Vector3 at = view.transform.position;
            Assert.Equal(at.x + halfWidth - 0.3f, GameObject.Find("RightSpikes").transform.position.x, 3);
            Assert.Equal(at.x - halfWidth + 0.3f, GameObject.Find("LeftSpikes").transform.position.x, 3);
            Assert.Equal(at.x - halfWidth + offset * view.aspect, GameObject.Find("Sun").transform.position.x, 3);
            Assert.Equal(at.y + view.orthographicSize - offset * view.aspect, GameObject.Find("Sun").transform.position.y, 3);
        }
    }
}
