/*
 * Opens a tweet composer page with a prepared message in the device's browser or app.
 */
using UnityEngine;
 
public class TWHolder : MonoBehaviour 
{
    const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    const string TWEET_LANGUAGE = "en";
    private string appStoreLink = "https://play.google.com/store/apps/details?id=com.example.puzzlegame&hl=en";
    /// <summary>
    /// Static, so other code can change the middle line of the message before sharing.
    /// </summary>
    public static string descriptionParam = "Dont worry if you cant reach my score";

    public void ShareToTW()
    {
        string tweetText =  "I scored x points on ... can you beat me?";
                              
        // The message joins three parts with newlines. EscapeURL encodes those and the spaces so
        // the whole text fits in one query parameter.
        Application.OpenURL(TWITTER_ADDRESS +
                            "?text=" + WWW.EscapeURL(tweetText + "\n" + descriptionParam + "\nGet the Game:\n" +appStoreLink));
    }
}
