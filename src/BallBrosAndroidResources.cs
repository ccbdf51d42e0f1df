/*
 * Groups string constants that other code can pass as identifiers: two named for leaderboards and
 * five named for achievements.
 */
using UnityEngine;

public static class BallBrosAndroidResources {

	public const string leaderboard_bubbly_sea = "YOUR_LEADERBOARD_ID_BUBBLY_SEA";
	public const string achievement_ko = "YOUR_ACHIEVEMENT_ID_KO";

	public const string achievement_ge = "YOUR_ACHIEVEMENT_ID_GE";
	public const string achievement_fe = "YOUR_ACHIEVEMENT_ID_FE";
	public const string leaderboard_birdy_valley = "YOUR_LEADERBOARD_ID_BIRDY_VALLEY";
	public const string achievement_xa = "YOUR_ACHIEVEMENT_ID_XA";
	public const string achievement_ad = "YOUR_ACHIEVEMENT_ID_AD";

}
