/*
 * Builds the achievements screen: after loading saved progress it fills one container with a
 * button per achievement and another with one medal per achievement point, then shows the entry
 * named "Alpha" in the enlarged detail view. The achievement pass totals all points and captured
 * points into two fields that the medal pass then reads. World 2 entries appear locked while that
 * world is locked, and unobtained ones appear hidden. displayAchievement looks an entry up by name
 * and fills the detail picture and texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour
{
   
    public achievementsDatabase database;

   
    public GameObject myAchievementPrefab;
    public GameObject achievementContainer;
    public GameObject myMedalPrefab;
    public GameObject medalContainer;
    public GameObject worldText;
    public GameObject enlargedPicture;
    public GameObject worthText;
    public GameObject titleText;
    public GameObject descriptionText;
    /// <summary>
    /// Each entry needs a levelAchievementCounter (medalCounters) or requiredToUnlockCounter
    /// (remainingMedalCounters) component; without one, the calls in Start throw.
    /// </summary>
    public GameObject[] medalCounters;
    public GameObject[] remainingMedalCounters;

  
    public Sprite missingMedal;
    public Sprite capturedMedal;
    public Sprite hiddenAchievement;
    public Sprite lockedAchievement;

  
    /// <summary>
    /// Both totals are zeroed and rebuilt by instantiateAchievements and read by instantiateMedals,
    /// so they hold meaningful values only after the first pass has run.
    /// </summary>
    private int pointsCount;
    private int capturedPoints;

    
    private void Start()
    {
        // Progress is loaded before the panel and counters are built, so everything they read
        // comes from what the load sets.
        database.loadProgress();
        refreshAchievementsPanel();

        foreach (GameObject medalCounter in medalCounters)
            medalCounter.GetComponent<levelAchievementCounter>().updateAchievementCounter();

        foreach(GameObject medalCounter in remainingMedalCounters)
            medalCounter.GetComponent<requiredToUnlockCounter>().updateRequiredPanel();
    }

    //Clears the achievements panel, then repopulates it.
    public void refreshAchievementsPanel()
    {
        instantiateAchievements();
        instantiateMedals();
        // After each rebuild the detail view falls back to the entry named "Alpha"; if no
        // achievement has that name, the view keeps its old contents.
        displayAchievement("Alpha");
    }

    //Populates the achievements container with achievements from each world in the database.
    private void instantiateAchievements()
    {
        pointsCount = 0;
        capturedPoints = 0;

        // Unity's Destroy takes effect at the end of the frame, so the old buttons are removed
        // without disturbing this loop.
        foreach (Transform child in achievementContainer.transform)
            Destroy(child.gameObject);

        // Worlds are added in the order 0, 2, 1, which sets the on-screen order of the buttons.
        instantiateByWorld(0);
        instantiateByWorld(2);
        instantiateByWorld(1);
    }

    //Instantiate a achievement button for each of the world's achievements, set sprite and text values according to the achievement's achievement state.
    private void instantiateByWorld(int worldNumber)
    {
        world myWorld = database.getWorld(worldNumber);
        
        for (int i = 0; i < myWorld.getAchievementsCount(); i++)
        {
            achievement myAchievement = myWorld.getAchievement(i);
            GameObject newAchievement = Instantiate(myAchievementPrefab);
            newAchievement.transform.SetParent(achievementContainer.transform, false);
            newAchievement.name = myAchievement.name;
         
            // The locked check comes first, so a world 2 achievement shows the locked sprite even
            // if it is obtained.
            if(myAchievement.worldNumber == 2 && myWorld.locked == true)
                newAchievement.GetComponent<Image>().sprite = lockedAchievement;

            else if (!myAchievement.obtained)
                    newAchievement.GetComponent<Image>().sprite = hiddenAchievement;

            else
                newAchievement.GetComponent<Image>().sprite = myAchievement.imageGraphic;

            // Points are counted whatever sprite was chosen, so locked but obtained achievements
            // still add to the captured total.
            if (myAchievement.obtained == true)
                capturedPoints += myAchievement.achievementPointsValue;

            pointsCount += myAchievement.achievementPointsValue;
        }
    }

    //Populate the medal container with the right amount of prefabs based on the total amount of achievements in the game and set their sprites according
    //to whether or not they have been obtained.
    private void instantiateMedals()
    {
        foreach (Transform child in medalContainer.transform)
            Destroy(child.gameObject);

        // The first capturedPoints medals get the captured sprite and the rest the missing one.
        // For example, points worth 3, 2 and 5 with the first two obtained give 10 medals, with
        // indices 0–4 captured and 5–9 missing.
        for (int i = 0; i < pointsCount; i++)
        {
            GameObject newAchievement = Instantiate(myMedalPrefab);
            newAchievement.transform.SetParent(medalContainer.transform, false);

            if (i < capturedPoints)
                newAchievement.GetComponent<Image>().sprite = capturedMedal;

            else
                newAchievement.GetComponent<Image>().sprite = missingMedal;

        }
    }

    //When a achievement is selected, the larger text and image values will be set according to the name of the achievement passed and the achievements location in the database.
    public void displayAchievement(string achievementName)
    {
        // This is a linear search by name across worlds in index order, so with duplicate names
        // the match in the lowest world and achievement index wins.
        for (int i = 0; i < database.getWorldsCount(); i++)
        {
            world myWorld = database.getWorld(i);

            for (int i1 = 0; i1 < myWorld.getAchievementsCount(); i1++)
            {
                if (myWorld.getAchievement(i1).name == achievementName)
                {
                    achievement myAchievement = myWorld.getAchievement(i1);

                    if (myAchievement.worldNumber == 2 && myWorld.locked == true)
                        enlargedPicture.GetComponent<Image>().sprite = lockedAchievement;

                    else if (!myAchievement.obtained)
                        enlargedPicture.GetComponent<Image>().sprite = hiddenAchievement;

                    else
                        enlargedPicture.GetComponent<Image>().sprite = myAchievement.imageGraphic;

                    // A world number other than 0, 1 or 2 leaves the previous world text in place.
                    if (myAchievement.worldNumber == 0)
                        worldText.GetComponent<Text>().text = "ANY WORLD";

                    else if (myAchievement.worldNumber == 1)
                        worldText.GetComponent<Text>().text = "BUBBLY SEA";

                    else if (myAchievement.worldNumber == 2)
                        worldText.GetComponent<Text>().text = "BIRDY VALLEY";


                    if (myAchievement.worldNumber == 2 && myWorld.locked == true)
                        worthText.GetComponent<Text>().text = "?";
                    else
                        worthText.GetComponent<Text>().text = myAchievement.achievementPointsValue.ToString();


                    if (myAchievement.worldNumber == 2 && myWorld.locked == true)
                        titleText.GetComponent<Text>().text = "LOCKED";
                    else
                        titleText.GetComponent<Text>().text = myAchievement.name;


                    // The locked message takes precedence; the description is hidden only when
                    // hideDescription is set and the achievement is not yet obtained.
                    if (myAchievement.worldNumber == 2 && myWorld.locked == true)
                        descriptionText.GetComponent<Text>().text = "THIS ACHIEVEMENT IS A LEVEL 2 ACHIEVEMENT AND WILL BE UNLOCKED UPON UNLOCKING LEVEL 2";
                    else if (myAchievement.hideDescription == true && !myAchievement.obtained)
                        descriptionText.GetComponent<Text>().text = "THIS ACHIEVEMENT'S DESCRIPTION IS HIDDEN";
                    else
                        descriptionText.GetComponent<Text>().text = myAchievement.description;

                    // Stops at the first match, so later achievements with the same name are never
                    // shown.
                    return;
                }
            }
        }
    }
}
