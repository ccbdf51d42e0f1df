// The engine's part: the main menu and the game scene, built from the project's own classes on the
// engine stand-in as the scene files would build them, and the achievements database loaded as an
// asset. Art and sound are blank placeholders.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    // The project's layers.
    public static void NameLayers()
    {
        Host.NameLayer(8, "Players");
        Host.NameLayer(9, "Scenery");
        Host.NameLayer(10, "Spikes");
        Host.NameLayer(11, "Background");
    }

    // The game's data file, with the world prefabs and pictures that it can't hold.
    public static achievementsDatabase LoadDatabase()
    {
        var database = ScriptableObject.CreateInstance<achievementsDatabase>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "achievementsDatabase.json")), database);
        foreach (world w in database.worlds)
            foreach (achievement a in w.achievementList)
                a.imageGraphic = new Sprite { name = a.name };
        database.getWorldByName("BUBBLY SEA").prefab = World("BubblySea", "Fish", "Bubbles");
        database.getWorldByName("BIRDY VALLEY").prefab = World("BirdyValley", "Bird", "Clouds");
        return database;
    }

    public static void BuildMenu(achievementsDatabase database)
    {
        MainCamera();
        GameObject canvas = Make("Canvas");
        GameObject manager = Make("UIManager", canvas);
        Sound(manager, "click");
        var ui = manager.AddComponent<UIManager>();
        manager.AddComponent<Fading>().fadeImage = Make("Fade", canvas).AddComponent<Image>();
        ui.myAudioMixer = new AudioMixer { name = "Mixer" };
        ui.musicMutedSprite = new Sprite { name = "music off" };
        ui.musicUnmutedSprite = new Sprite { name = "music on" };
        ui.soundMutedSprite = new Sprite { name = "sound off" };
        ui.soundUnmutedSprite = new Sprite { name = "sound on" };
        ui.musicButton = Button("MusicButton", canvas, ui.music);
        ui.sfxButton = Button("SoundButton", canvas, ui.sound);
        ui.title = Make("Title", canvas);
        ui.title.AddComponent<Animator>();
        ui.exitPanel = Make("ExitPanel", canvas);
        Sound(ui.exitPanel, "exit");
        Animator exitAnimator = ui.exitPanel.AddComponent<Animator>();
        Button("YesButton", ui.exitPanel, ui.exit);
        Button("NoButton", ui.exitPanel, () => ui.disableBoolInAnimator(exitAnimator));

        ui.levelSelectPanel = Make("LevelSelectPanel", canvas);
        Animator levelSelectAnimator = ui.levelSelectPanel.AddComponent<Animator>();
        Button("Level1Button", ui.levelSelectPanel, () => ui.play(1));
        GameObject level2 = Button("Level2Button", ui.levelSelectPanel, () => ui.play(2));
        GameObject level2Lock = Make("Level2Lock", level2);
        var required = Make("Level2Required", level2Lock).AddComponent<requiredToUnlockCounter>();
        required.gameObject.AddComponent<Text>();
        required.database = database;
        required.worldIndex = 1;
        required.lockedPanel = level2Lock;
        Button("BackButton", ui.levelSelectPanel, () => ui.disableBoolInAnimator(levelSelectAnimator));

        ui.achievementPanel = Make("AchievementPanel", canvas);
        Animator achievementAnimator = ui.achievementPanel.AddComponent<Animator>();
        var achievements = ui.achievementPanel.AddComponent<AchievementController>();
        achievements.database = database;
        achievements.achievementContainer = Make("AchievementContainer", ui.achievementPanel);
        var grid = Grid(achievements.achievementContainer, 600, 400).AddComponent<DynamicGrid>();
        grid.col = 4;
        grid.row = 2;
        achievements.medalContainer = Make("MedalContainer", ui.achievementPanel);
        var spacing = Grid(achievements.medalContainer, 500, 60).AddComponent<DynamicColumnWidth>();
        spacing.enlargeDuration = 120;
        spacing.intencityControl = 4;
        spacing.minSpacing = 10;
        achievements.myAchievementPrefab = Host.Prefab("AchievementButton");
        achievements.myAchievementPrefab.AddComponent<Image>();
        achievements.myAchievementPrefab.AddComponent<Button>();
        achievements.myAchievementPrefab.AddComponent<achievementClick>();
        achievements.myMedalPrefab = Host.Prefab("Medal");
        achievements.myMedalPrefab.AddComponent<Image>();
        achievements.worldText = MakeText("WorldText", ui.achievementPanel).gameObject;
        achievements.enlargedPicture = Make("EnlargedPicture", ui.achievementPanel);
        achievements.enlargedPicture.AddComponent<Image>();
        achievements.worthText = MakeText("WorthText", ui.achievementPanel).gameObject;
        achievements.titleText = MakeText("TitleText", ui.achievementPanel).gameObject;
        achievements.descriptionText = MakeText("DescriptionText", ui.achievementPanel).gameObject;
        achievements.missingMedal = new Sprite { name = "missing medal" };
        achievements.capturedMedal = new Sprite { name = "captured medal" };
        achievements.hiddenAchievement = new Sprite { name = "hidden" };
        achievements.lockedAchievement = new Sprite { name = "locked" };
        achievements.medalCounters = new[] { Counter("Level1Medals", ui.levelSelectPanel, database, 1), Counter("Level2Medals", level2, database, 2) };
        achievements.remainingMedalCounters = new[] { required.gameObject };
        Button("BackButton", ui.achievementPanel, () => ui.disableBoolInAnimator(achievementAnimator));

        ui.buttons = Make("Buttons", canvas);
        var share = Make("TWHolder").AddComponent<TWHolder>();
        var leaderboards = Make("PSHolder").AddComponent<PSHolder>();
        Button("PlayButton", ui.buttons, () => ui.enableBoolInAnimator(levelSelectAnimator));
        Button("AchievementsButton", ui.buttons, () => ui.enableBoolInAnimator(achievementAnimator));
        Button("LeaderboardButton", ui.buttons, leaderboards.DisplayLeaderboards);
        Button("ShareButton", ui.buttons, share.ShareToTW);
        Button("RateButton", ui.buttons, ui.rate);
    }

    public static void BuildGame(achievementsDatabase database)
    {
        var cameraMovement = MainCamera().AddComponent<CameraMovement>();
        GameObject ball = Make("Ball", null, 8);
        cameraMovement.Player1 = Player("Player1", "RightPlayer", 3f, ball);
        cameraMovement.Player1.AddComponent<P1Animations>().ball = ball;
        cameraMovement.Player2 = Player("Player2", "LeftPlayer", -4.3f, ball);
        cameraMovement.Player2.AddComponent<P2Animations>().ball = ball;

        ball.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        ball.AddComponent<CircleCollider2D>();
        ball.AddComponent<PolygonCollider2D>().enabled = false;
        Sound(ball, "bounce");
        ball.AddComponent<Animator>();
        var ballMovement = ball.AddComponent<BallMovement>();
        ballMovement.deflateAudio = Clip("deflate", 1);
        ballMovement.terminalVelocityHandicap = 1;
        ballMovement.score = MakeText("Score");
        Sound(ballMovement.score.gameObject, "score");
        ballMovement.scoreShadow = MakeText("ScoreShadow");
        ballMovement.powershotText = Make("Powershot");
        ballMovement.powershotText.AddComponent<Animator>();

        ballMovement.achievementPanel = Make("AchievementPopup");
        ballMovement.achievementPanel.AddComponent<Animator>();
        Sound(ballMovement.achievementPanel, "achievement");
        var popup = ballMovement.achievementPanel.AddComponent<achievementPanelController>();
        popup.myDatabase = database;
        popup.achievementPanelImage = Make("AchievementImage", ballMovement.achievementPanel);
        popup.achievementPanelImage.AddComponent<Image>();
        popup.achievementPanelName = MakeText("AchievementName", ballMovement.achievementPanel).gameObject;

        Make("Board", null, 11).AddComponent<BoxCollider2D>();

        var gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.database = database;
        gameManager.ball = ball;
        gameManager.player1 = cameraMovement.Player1;
        gameManager.player2 = cameraMovement.Player2;
    }

    // What a player sees and presses, found by name.
    public static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    public static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static string Icon(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    static GameObject Make(string name, GameObject parent = null, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.SetParent(parent?.transform);
        return g;
    }

    static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(-0.64f, 0, -1);
        camera.AddComponent<Camera>();
        return camera;
    }

    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static void Sound(GameObject g, string clip) => g.AddComponent<AudioSource>().clip = Clip(clip, 0.5f);

    static Text MakeText(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Animator>();
        button.AddComponent<Image>();
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static GameObject Grid(GameObject g, float width, float height)
    {
        g.AddComponent<RectTransform>().rect = new Rect(0, 0, width, height);
        g.AddComponent<GridLayoutGroup>();
        return g;
    }

    static GameObject Counter(string name, GameObject parent, achievementsDatabase database, int worldNumber)
    {
        var counter = Make(name, parent).AddComponent<levelAchievementCounter>();
        counter.gameObject.AddComponent<Text>();
        counter.database = database;
        counter.worldNumber = worldNumber;
        return counter.gameObject;
    }

    static GameObject Player(string name, string tag, float x, GameObject ball)
    {
        GameObject player = Make(name, null, 8);
        player.tag = tag;
        player.transform.position = new Vector3(x, -0.9786022f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        Sound(player, "jump");
        player.AddComponent<PlayerMovement>().ball = ball;
        return player;
    }

    // A world's prefab: its spawner and pool, with the pools' prefabs, the drifting scenery and the
    // spikes at the sides of the view.
    static GameObject World(string name, string creature, string drifter)
    {
        GameObject world = Host.Prefab(name);
        GameObject spawner = Make("Spawner", world);
        for (int i = 0; i < 4; i++)
            spawner.AddComponent<BoxCollider2D>();
        spawner.AddComponent<PoolManager>();
        var spawnManager = spawner.AddComponent<SpawnManager>();
        spawnManager.spikesHeight = 30;
        spawnManager.birds = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject pooled = spawnManager.birds[i] = Host.Prefab(creature + (i + 1));
            pooled.tag = creature;
            pooled.AddComponent<CircleCollider2D>();
            GameObject look = Make("Look", pooled);
            if (creature == "Bird")
            {
                look.AddComponent<SpriteRenderer>();
                pooled.AddComponent<BirdMovement>();
                continue;
            }
            look.AddComponent<ParticleRenderer>();
            pooled.AddComponent<fishMovement>().speed = 2 + i;
            if (i == 3)
            {
                pooled.AddComponent<Animator>();
                pooled.AddComponent<blowUpRandomCounter>().randomRange = new Vector2(2, 6);
            }
        }
        spawnManager.misc = new[] { Host.Prefab(drifter), Host.Prefab("Plane"), Host.Prefab("Ship") };
        spawnManager.misc[0].layer = 9;
        spawnManager.misc[0].transform.position = new Vector3(2, 12);
        spawnManager.misc[0].AddComponent<SpriteRenderer>();
        spawnManager.misc[0].AddComponent<BoxCollider2D>();
        spawnManager.misc[0].AddComponent<CloudMovement>();
        var plane = spawnManager.misc[1].AddComponent<PlaneMovement>();
        plane.speed = 3;
        plane.yParallax = 0.9f;
        Sound(plane.gameObject, "plane");
        spawnManager.misc[2].transform.position = new Vector3(-12, 250);
        spawnManager.misc[2].AddComponent<shipScript>();
        Sound(spawnManager.misc[2], "ship");

        foreach (float side in new[] { -1f, 1f })
        {
            GameObject spikes = Make(side < 0 ? "LeftSpikes" : "RightSpikes", world, 10);
            spikes.transform.position = new Vector3(side * 5, 6);
            spikes.AddComponent<BoxCollider2D>();
            spikes.AddComponent<SpikePosition>().offset = 0.3f;
        }
        Make("Backdrop", world).AddComponent<Parallaxing>().parallax = 0.6f;
        if (creature == "Bird")
        {
            var sun = Make("Sun", world).AddComponent<SunPosition>();
            sun.offsetPortrait = new Vector2(2, 2);
            sun.offsetLandscape = new Vector2(1.5f, 1.5f);
            var balloon = Make("HotAirBalloon", world).AddComponent<HotairMovement>();
            balloon.speed = 0.4f;
            balloon.yParallax = 0.8f;
        }
        return world;
    }
}
