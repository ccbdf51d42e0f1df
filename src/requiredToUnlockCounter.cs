using UnityEngine;
using UnityEngine.UI;

public class requiredToUnlockCounter : MonoBehaviour {

    public achievementsDatabase database;
    public int worldIndex; //The world's place in the database.
    public GameObject lockedPanel;

    //Shows the medals still needed to unlock the world; once none are, unlocks it, saves, redraws the achievements and hides the panel.
    public void updateRequiredPanel() {
        world myWorld = database.getWorld(worldIndex);
        int remaining = myWorld.requiredToUnlock;

        for (int a = 0; a < database.getWorldsCount(); a++) {
            for (int b = 0; b < database.getWorld(a).getAchievementsCount(); b++) {
                if (database.getWorld(a).getAchievement(b).obtained)
                    remaining -= database.getWorld(a).getAchievement(b).achievementPointsValue;
            }
        }

        GetComponent<Text>().text = remaining.ToString();

        if (remaining <= 0) {
            myWorld.locked = false;
            database.saveProgress();
            FindObjectOfType<AchievementController>().refreshAchievementsPanel();
            lockedPanel.SetActive(false);
        }
    }
}
