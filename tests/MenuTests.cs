/*
 * Drives the main menu and its helper objects one frame at a time and checks what they visibly do.
 * The areas covered are choosing a level and fading into the game scene, the achievement and medal
 * panels, sound toggles, Escape handling for panels, saved progress in the database, grid sizing,
 * and leaderboard and share actions. Most tests set PlayerPrefs first, build the menu with
 * Scenes.BuildMenu over the database field, advance frames with Host.Step, then act through Click
 * and read results through Find, Label and Icon.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

/// <summary>
/// Uses the database field from Fresh, which every test reads or passes to the menu builder.
/// </summary>
public class MenuTests : Fresh
{
    [Fact]
    public void PlayKeepsTheLevelFadesAndLoadsTheGameOnceTheFadeIsOver()
    {
        Scenes.BuildMenu(database);
        // One step lets the freshly built menu run a frame before any click arrives.
        Host.Step();
        Click("Level2Button");
        Assert.Equal(2, PlayerPrefs.GetInt("level"));

        // After 62 more frames the fade is almost opaque but MainMenu is still active, and the
        // single next step loads GameScene, so the load happens exactly when the fade ends.
        Host.Step(62);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Find<Image>("Fade").color.a > 0.95f);
        Host.Step();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        // The menu's UIManager is not carried into the game scene.
        Assert.Null(GameObject.Find("UIManager"));
    }

    [Fact]
    public void AchievementsPanelCountsSavedMedalsAndUnlocksTheSecondWorld()
    {
        // Terminal Velocity and Powerhouse (5 points, as many as world 2 needs), and Touchdown.
        PlayerPrefs.SetInt("achievementsObtained5", 1);
        PlayerPrefs.SetInt("achievementsObtained6", 1);
        PlayerPrefs.SetInt("achievementsObtained2", 1);
        Scenes.BuildMenu(database);
        Host.Step();

        Assert.Equal("5/5", Label("Level1Medals"));
        Assert.Equal("1/9", Label("Level2Medals"));
        Assert.Null(GameObject.Find("Level2Lock"));
        Assert.Equal("Touchdown", Icon("Touchdown"));
        // Locking world 2 again and reloading shows that saved progress alone unlocks it.
        database.getWorld(1).locked = true;
        database.loadProgress();
        Assert.False(database.getWorld(1).locked);
    }

    /// <summary>
    /// Panels report whether they are open through the Animator bool "isActive".
    /// </summary>
    static bool Active(string name) => Find<Animator>(name).GetBool("isActive");

    /// <summary>
    /// The key press is followed by a step so that frame's update sees it.
    /// </summary>
    static void Escape()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Step();
    }

    [Fact]
    public void SoundTogglesFlipTheIconSetTheMixerAndComeBackAtStart()
    {
        // A saved music level of -80 means music starts muted; the six steps let start-up apply it
        // to the icons.
        PlayerPrefs.SetFloat("preferredMusic", -80);
        Scenes.BuildMenu(database);
        Host.Step(6);
        Assert.Equal("music off", Icon("MusicButton"));
        Assert.Equal("sound on", Icon("SoundButton"));

        Click("MusicButton");
        Click("SoundButton");
        Assert.Equal("music on", Icon("MusicButton"));
        Assert.Equal("sound off", Icon("SoundButton"));
        Find<UIManager>("UIManager").myAudioMixer.GetFloat("sfxVolume", out float sfx);
        // After the toggles, the SFX mixer value and saved SFX level are -80, while saved music
        // goes from -80 to 0.
        Assert.Equal(-80, sfx);
        Assert.Equal(0, PlayerPrefs.GetFloat("preferredMusic", 1));
        Assert.Equal(-80, PlayerPrefs.GetFloat("preferredSFX"));
    }

    [Fact]
    public void EscapeClosesTheOpenPanelElseTogglesTheExitPanel()
    {
        Scenes.BuildMenu(database);
        Host.Step();
        Click("PlayButton");
        Assert.True(Active("LevelSelectPanel"));
        Assert.False(Active("Title") || Active("RateButton"));
        // While a panel is open, Escape closes it and restores the title instead of opening the
        // exit panel.
        Escape();
        Assert.False(Active("LevelSelectPanel"));
        Assert.True(Active("Title") && Active("RateButton"));
        Click("AchievementsButton");
        Escape();
        Assert.False(Active("AchievementPanel"));

        // With nothing open, Escape opens the exit panel with its sound and hides the title, and a
        // second Escape reverses that.
        Escape();
        Assert.True(Active("ExitPanel") && Find<AudioSource>("ExitPanel").isPlaying);
        Assert.False(Active("Title"));
        Escape();
        Assert.False(Active("ExitPanel"));
        Assert.True(Active("Title"));

        // Rate then Yes must open exactly one URL and quit.
        Click("RateButton");
        Click("YesButton");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.ballgame", Host.openedURLs.Single());
        Assert.True(Host.quit);
    }

    [Fact]
    public void EscapeFlipsAnExitPanelWithItsSound()
    {
        var panel = new GameObject("ExitPanel");
        var animator = panel.AddComponent<Animator>();
        var sound = panel.AddComponent<AudioSource>();
        // A clip is needed for isPlaying to become true; 22050 samples at 44100 Hz last half a
        // second.
        sound.clip = AudioClip.Create("exit", 22050, 1, 44100, false);
        panel.AddComponent<ExitPanel>();
        Host.Step();
        Escape();
        Assert.True(animator.GetBool("isActive") && sound.isPlaying);
        Host.Step(30);
        Escape();
        Assert.False(animator.GetBool("isActive"));
        // Closing the panel leaves its sound playing.
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void AchievementsPanelShowsEachAchievementByWorldWithItsMedals()
    {
        PlayerPrefs.SetInt("achievementsObtained5", 1);
        Scenes.BuildMenu(database);
        Host.Step(2);
        // GetComponentsInChildren includes the container's own Transform first, so Skip(1) leaves
        // only the achievement buttons.
        Transform[] buttons = GameObject.Find("AchievementContainer").GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Assert.Equal(new[] { "Alpha", "Terminal Velocity", "Powerhouse", "Laying Low", "Touchdown", "Turbulence", "Shipwrecked" }, buttons.Select(b => b.name));
        // Only the saved achievement shows its own sprite; the rest show hidden or locked.
        Assert.Equal(new[] { "hidden", "Terminal Velocity", "hidden", "locked", "locked", "locked", "locked" }, buttons.Select(b => b.GetComponent<Image>().sprite.name));
        Image[] medals = GameObject.Find("MedalContainer").GetComponentsInChildren<Image>();
        Assert.Equal(15, medals.Length);
        // The medals run in order, and only the first two count as captured.
        Assert.Equal(2, medals.TakeWhile(m => m.sprite.name == "captured medal").Count());
        Assert.Equal("3", Label("Level2Required"));
        Assert.True(GameObject.Find("Level2Lock"));

        // Before any click, the detail area shows the first achievement.
        Assert.Equal(new[] { "Alpha", "ANY WORLD", "1", "PLAYED THE ALPHA" }, new[] { "TitleText", "WorldText", "WorthText", "DescriptionText" }.Select(Label));
        Click("Turbulence");
        Assert.Equal(new[] { "LOCKED", "BIRDY VALLEY", "?" }, new[] { "TitleText", "WorldText", "WorthText" }.Select(Label));
        Assert.Contains("LEVEL 2", Label("DescriptionText"));
        // Each click rereads the world lock, so the same button now shows the real title and worth
        // with a hidden description.
        database.getWorld(1).locked = false;
        Click("Turbulence");
        Assert.Equal(new[] { "Turbulence", "3", "THIS ACHIEVEMENT'S DESCRIPTION IS HIDDEN" }, new[] { "TitleText", "WorthText", "DescriptionText" }.Select(Label));
        Assert.Equal("hidden", Icon("EnlargedPicture"));
    }

    [Fact]
    public void SavedProgressComesBackByPlaceAndWorldTwoStartsLocked()
    {
        // With no saved values, world 2 starts locked and nothing is obtained.
        database.loadProgress();
        Assert.True(database.getWorld(1).locked);
        Assert.DoesNotContain(database.worlds.SelectMany(w => w.achievementList), a => a.obtained);

        database.getWorld(1).getAchievement(1).obtained = true;
        database.getWorld(2).getAchievement(1).obtained = true;
        database.getWorld(1).locked = false;
        database.saveProgress();
        // These in-memory changes are made after saving so the reload must overwrite them.
        database.getWorld(1).getAchievement(1).obtained = false;
        database.getWorld(0).getAchievement(0).obtained = true;
        database.getWorld(1).locked = true;
        database.loadProgress();
        // In the flattened list, world 1 achievement 1 sits at index 2 and world 2 achievement 1
        // at index 6, so world 1 holds four achievements; the world 0 flag set after saving is
        // cleared.
        Assert.Equal(new[] { false, false, true, false, false, false, true }, database.worlds.SelectMany(w => w.achievementList).Select(a => a.obtained));
        Assert.False(database.getWorld(1).locked);
    }

    [Fact]
    public void GridsFitTheirCellsAndSpacingToTheRect()
    {
        Scenes.BuildMenu(database);
        Host.Step();
        Assert.Equal(new Vector2(150, 200), Find<GridLayoutGroup>("AchievementContainer").cellSize);
        Assert.Equal(new Vector2(15, 15), Find<GridLayoutGroup>("MedalContainer").spacing);
    }

    [Fact]
    public void LeaderboardsSignInOnceReportBothHighScoresAndShareOpensTheTweet()
    {
        // Resets PSHolder's private static connection flag so this test's sign-in starts from
        // disconnected.
        typeof(PSHolder).GetField("isConnected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        var printed = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to count sign-in starts and read the reported scores.
        Console.SetOut(printed);
        Scenes.BuildMenu(database);
        new GameObject("PSHolder2").AddComponent<PSHolder>();
        Host.Step();
        PlayerPrefs.SetInt("HighScore1", 7);
        PlayerPrefs.SetInt("HighScore2", 12);
        Click("LeaderboardButton");
        Console.SetOut(console);
        // Two holders exist, yet sign-in starts only once.
        Assert.Single(printed.ToString().Split('\n'), line => line.Trim() == "started");
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.Contains("LEADERBOARD_ID_1: 7", printed.ToString());
        Assert.Contains("LEADERBOARD_ID_2: 12", printed.ToString());

        SceneManager.LoadScene("GameScene");
        Host.Step();
        // After the scene load only the first holder remains.
        Assert.True(GameObject.Find("PSHolder"));
        Assert.Null(GameObject.Find("PSHolder2"));

        new GameObject("TWHolder").AddComponent<TWHolder>().ShareToTW();
        string url = Host.openedURLs.Single();
        Assert.StartsWith("http://twitter.com/intent/tweet?text=", url);
        // Everything after the first '=' is the encoded tweet text, decoded here for comparison.
        Assert.Equal("I scored x points on ... can you beat me?\n" + TWHolder.descriptionParam + "\nGet the Game:\nhttps://play.google.com/store/apps/details?id=com.example.puzzlegame&hl=en",
            WebUtility.UrlDecode(url.Substring(url.IndexOf('=') + 1)));
    }
}
