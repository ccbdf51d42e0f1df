/*
 * Activates the Google Play Games platform and starts sign-in once per run, keeping this object
 * alive across scene loads; DisplayLeaderboards then reports two saved high scores and opens the
 * leaderboard screen, signing in first when needed.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

//this is needed to make data persistent across scenes
public class PSHolder : MonoBehaviour 
{
	/// <summary>
	/// Static, so later instances of this component skip the setup.
	/// </summary>
	static bool isConnected = false;
	
	void Start()
	{
		if(!isConnected)
		{
			DontDestroyOnLoad(gameObject);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) => { });
			Debug.Log("started");
			isConnected = true;
		}
	}
	
	//reports 2 high scores and opens the leaderboards
	public void DisplayLeaderboards()
	{
		if(Social.localUser.authenticated)
		{
			// The key is "HighScore1"; GetInt returns 0 when it was never saved.
			Social.ReportScore(PlayerPrefs.GetInt("HighScore" + 1), "LEADERBOARD_ID_1", (bool posted) => { });
			Social.ReportScore(PlayerPrefs.GetInt("HighScore" + 2), "LEADERBOARD_ID_2", (bool posted) => { });
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) =>
			{
				if(success)
				{
					Social.ReportScore(PlayerPrefs.GetInt("HighScore" + 1), "LEADERBOARD_ID_1", (bool posted) => { });
					Social.ReportScore(PlayerPrefs.GetInt("HighScore" + 2), "LEADERBOARD_ID_2", (bool posted) => { });
					PlayGamesPlatform.Instance.ShowLeaderboardUI();
				}
			});
		}
	}
}
