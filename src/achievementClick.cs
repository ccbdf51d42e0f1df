/*
 * When clicked, the button sends its own object's name to the nearest AchievementController among
 * its parents, so the name selects the achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class achievementClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(delegate () {
            GetComponentInParent<AchievementController>().displayAchievement(name);
        });
	}
}
