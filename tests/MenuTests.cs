using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Fresh
{
    [Fact]
    public void PlayKeepsTheLevelFadesAndLoadsTheGameOnceTheFadeIsOver()
    {
        Scenes.BuildMenu(database);
        Host.Step();
        Click("Level2Button");
        Assert.Equal(2, PlayerPrefs.GetInt("level"));

        Host.Step(62);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Find<Image>("Fade").color.a > 0.95f);
        Host.Step();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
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
        database.getWorld(1).locked = true;
        database.loadProgress();
        Assert.False(database.getWorld(1).locked);
    }
}
