// Starts the game on the engine stand-in: the main menu, pressed as a player would press it, then a
// short match of the level given (1 or 2, 2 when none). It prints what a person would see.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Scenes;

int level = args.Length > 0 ? int.Parse(args[0]) : 2;
Host.Reset("MainMenu");
NameLayers();
achievementsDatabase database = LoadDatabase();
BuildMenu(database);
Host.Step(10);
Console.WriteLine("Menu: " + Icon("MusicButton") + ", " + Icon("SoundButton"));
Click("SoundButton");
Console.WriteLine("Sound toggled: " + Icon("SoundButton"));
Click("AchievementsButton");
Click("Laying Low");
Console.WriteLine("Achievement: " + Label("TitleText") + " (" + Label("WorldText") + ", worth " + Label("WorthText") + ") " + Label("DescriptionText"));
Click("LeaderboardButton");
Click("PlayButton");
Console.WriteLine("Medals: BUBBLY SEA " + Label("Level1Medals") + ", BIRDY VALLEY " + Label("Level2Medals")
    + (GameObject.Find("Level2Lock") ? ", locked until " + Label("Level2Required") + " more" : ""));
Click("Level" + level + "Button");
for (int i = 0; i < 500 && SceneManager.GetActiveScene().name != "GameScene"; i++)
    Host.Step();
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", level " + PlayerPrefs.GetInt("level"));

BuildGame(database);
Frames(5);
GameObject ball = GameObject.Find("Ball"), right = GameObject.Find("Player1"), left = GameObject.Find("Player2");
Host.Tap(Screen.width * 0.75f, 500);
Frames(3);
Console.WriteLine("Tap on the right: right player at " + right.transform.position.y.ToString("F2") + ", left player at " + left.transform.position.y.ToString("F2"));
Host.PressKey(KeyCode.Space);
Frames(3);
Console.WriteLine("Space: right player at " + right.transform.position.y.ToString("F2") + ", left player at " + left.transform.position.y.ToString("F2"));
Frames(60);

// A rally: the players take turns, with one bounce on the board halfway.
for (int hit = 0; hit < 16; hit++)
{
    GameObject player = hit % 2 == 0 ? left : right;
    Vector3 at = ball.transform.position;
    Host.Collide(ball, player, new Vector2(at.x, at.y - hit % 3 * 0.03f));
    Host.Part(ball, player);
    Frames(5);
    if (hit == 7)
    {
        Host.Collide(ball, GameObject.Find("Board"), new Vector2(at.x, at.y - 0.2f));
        Frames(1);
        Host.Part(ball, GameObject.Find("Board"));
    }
}
GameObject spikes = GameObject.Find(ball.transform.position.x > 0 ? "RightSpikes" : "LeftSpikes");
Host.Collide(ball, spikes, ball.transform.position);
Frames(30);
Console.WriteLine("The ball popped: right player " + (right.GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("p1Lose") ? "loses" : "plays on")
    + ", high score " + PlayerPrefs.GetInt("HighScore" + level));
GameObject.Find("PSHolder").GetComponent<PSHolder>().DisplayLeaderboards();

// Steps frames, printing the score as it climbs and each achievement as it pops up.
static void Frames(int count)
{
    for (int i = 0; i < count; i++)
    {
        Host.Step();
        if (Label("Score") != Shown.score)
            Console.WriteLine("Score: " + (Shown.score = Label("Score")));
        if (Label("AchievementName") != Shown.popup)
            Console.WriteLine("Achievement: " + (Shown.popup = Label("AchievementName")));
    }
}

static class Shown
{
    public static string score, popup;
}
