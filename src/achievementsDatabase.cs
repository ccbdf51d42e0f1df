/*
 * Stores world settings and their achievement lists in a ScriptableObject. It also persists each
 * achievement's obtained flag and the second world's lock flag through PlayerPrefs. loadProgress
 * and saveProgress walk the worlds and achievements in the same order, which gives every flag a
 * flat index.
 */
using UnityEngine;


[System.Serializable]
public class world
{
    public string name;
    public GameObject prefab;
    public int requiredToUnlock;
    public bool locked;

    public float playerDrag;
    public float playerGravity;
    public float jumpForce;
    public float loseForce;
    public float ballDrag;
    public float gravityIncreaseChangeAfter10;
    public float velocityIncreaseIncreaseChangeAfter10;

    public float ballGravity;
    public float gravityIncrease;
    //the ammount of times the ball will increase it's velocity when hitting the player
    public float velocityIncrease;
    //the ammount of times the velocityIncrease that the ball will increase when hitting the player
    public float velocityIncreaseIncrease;
    public float gravityCap;
    //the score at when the ball will start to go downwards instead of upwards
    public float bendPoint;

    public Vector2 verticalVelocityRange;
    public Vector2 horizontalVelocityRange;

    public achievement[] achievementList;

    public achievement getAchievement(int index)
    {
        return achievementList[index];
    }
    public int getAchievementsCount()
    {
        return achievementList.Length;
    }

    /// <summary>
    /// Returns the first achievement whose name matches exactly, or null when none does.
    /// </summary>
    public achievement getAchievementByName(string name)
    {
        for(int a = 0;a<achievementList.Length;a++)
        {
            if(achievementList[a].name == name)
            {
                return achievementList[a];    
            }
        }
        return null;
    }
}
[System.Serializable]
public class achievement
{
    public string name;
    public string description;
    public int achievementPointsValue;
    public int worldNumber;
    public bool obtained;
    public bool hideDescription = false;
    public Sprite imageGraphic;
}
public class achievementsDatabase : ScriptableObject {

    /// <summary>
    /// The order of worlds and achievement lists sets the saved keys, so inserting or reordering
    /// entries moves saved flags onto different achievements.
    /// </summary>
    public world[] worlds;

    public bool loaded;

    public world getWorld(int index)
    {
        return worlds[index];
    }

    public int getWorldsCount()
    {
        return worlds.Length;
    }
    /// <summary>
    /// Total across all worlds, which is also the length of the flat save array.
    /// </summary>
    public int getAchievementsCount()
    {
        int sum=0;
        for(int a=0;a<getWorldsCount();a++)
        {
            sum += getWorld(a).getAchievementsCount();
        }
        return sum;

    }

    /// <summary>
    /// Returns the first world with that exact name, or null when none matches.
    /// </summary>
    public world getWorldByName(string name)
    {
        for (int a = 0; a < worlds.Length; a++)
        {
            if (worlds[a].name == name)
            {
                return worlds[a];
            }
        }
        return null;
    }

    public void saveProgress() {

        // Flags are laid out world by world. For example, if world 0 has 3 achievements and world
        // 1 has 2, world 1's first achievement is stored at index 3.
        bool[] achievementArray = new bool[getAchievementsCount()];

        int count = 0;
        for (int a = 0; a < getWorldsCount(); a++)
        {
            for(int b = 0;b<getWorld(a).getAchievementsCount();b++)
            {
                achievementArray[count] = getWorld(a).getAchievement(b).obtained;
                count++;
            }
        }

        for (int a = 0; a < achievementArray.Length; a++)
        {
            if (achievementArray[a])
            {
                // Keys are the prefix plus the flat index, such as "achievementsObtained3".
                PlayerPrefs.SetInt("achievementsObtained" + a, 1);
            }
            else {
                PlayerPrefs.SetInt("achievementsObtained" + a, 0);
            }
        }

        // Only the world at index 1 has its lock persisted, so at least two worlds must exist.
        if (getWorld(1).locked) {
            PlayerPrefs.SetInt("world2locked",1);
        }
        else
        {
            PlayerPrefs.SetInt("world2locked", 0);
        }

        Debug.Log(count);


    }

    public void loadProgress()
    {
        int count = 0;
        for (int a = 0; a < getWorldsCount(); a++)
        {
            for (int b = 0; b < getWorld(a).getAchievementsCount(); b++)
            {
                // A missing key reads as 0, so achievements without a saved entry load as not
                // obtained.
                int achievementObtained = PlayerPrefs.GetInt("achievementsObtained" + count,0);
                if (achievementObtained == 1)
                {
                    getWorld(a).getAchievement(b).obtained = true;
                }
                else
                {
                    getWorld(a).getAchievement(b).obtained = false;
                }
                count++;
            }
        }

        // The default of 1 means the second world starts locked when nothing has been saved.
        if (PlayerPrefs.GetInt("world2locked", 1) == 1) {
            getWorld(1).locked = true;
        }
        else
        {
            getWorld(1).locked = false;
        }

        // Marks that saved progress has been applied to this asset.
        loaded = true;
    }

}
