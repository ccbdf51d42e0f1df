using UnityEngine;
using UnityEngine.UI;

public class levelAchievementCounter : MonoBehaviour {

    public achievementsDatabase database;
    public int worldNumber; //0 any world, 1 Bubbly Sea, 2 Birdy Valley.

    //Shows the points of this world's obtained achievements out of all of its points, as in "3/10".
    public void updateAchievementCounter() {
        int capturedPoints = 0;
        int pointsCount = 0;

        for (int a = 0; a < database.getWorldsCount(); a++) {
            for (int b = 0; b < database.getWorld(a).getAchievementsCount(); b++) {
                achievement myAchievement = database.getWorld(a).getAchievement(b);
                if (myAchievement.worldNumber != worldNumber)
                    continue;

                if (myAchievement.obtained)
                    capturedPoints += myAchievement.achievementPointsValue;

                pointsCount += myAchievement.achievementPointsValue;
            }
        }

        GetComponent<Text>().text = capturedPoints + "/" + pointsCount;
    }
}
