/*
 * Shows a popup when an achievement is earned for the first time, then saves progress. The
 * achievement is looked up by name in the shared achievementsDatabase asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class achievementPanelController : MonoBehaviour {

    public achievementsDatabase myDatabase;
	public GameObject achievementPanelImage;
	public GameObject achievementPanelName;

	public void achievementAcquired(string achievementName){

        // Worlds are searched in order, and only the first world holding an unobtained achievement
        // with this name is used. Names that are unknown or already obtained do nothing, so the
        // panel never replays for the same achievement.
        for(int a = 0;a<myDatabase.getWorldsCount();a++)
        {
            if(myDatabase.getWorld(a).getAchievementByName(achievementName)!=null && myDatabase.getWorld(a).getAchievementByName(achievementName).obtained == false)
            {
                
                achievement myAchievement = myDatabase.getWorld(a).getAchievementByName(achievementName);
                achievementPanelImage.GetComponent<Image>().sprite = myAchievement.imageGraphic;
                achievementPanelName.GetComponent<Text>().text = achievementName;
                // The flag must be set before saveProgress runs, so the saved state includes this
                // achievement.
                myAchievement.obtained = true;
                // Restarting at normalized time 0 replays the panel animation even if it is
                // already running.
                GetComponent<Animator>().Play("achievementPanel", 0, 0f);
                GetComponent<AudioSource>().Play();
                myDatabase.saveProgress();
                return;
            }
        }
       
	}

}
