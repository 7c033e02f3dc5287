using UnityEngine;

public class LockedButtonController : MonoBehaviour {

    public int level = 1;
    public bool isScale;
    // The unlock waiting for its video; a video that does not complete leaves it subscribed.
    static System.Action pendingUnlock;
	// Use this for initialization
	void Start () {

		print ("Constant.currentLevelGangster....."+Constant.currentLevelGangster);
		print ("Constant.currentLevel....."+Constant.currentLevel);
	
		if (Constant.currentPlayerMode == 0)
		{
			// The lock overlay stays visible only while the unlocked level for the current mode is
			// below this button's level.
			this.gameObject.SetActive(Constant.currentLevel < level);

		}
		else{
			this.gameObject.SetActive(Constant.currentLevelGangster < level);

		}


	}
	
	// Update is called once per frame
	void Update () {
	
	} 

    public void UnlockLevel()
    {
        if (isScale)
        {
            Debug.Log("Watching Video Level : " + level);
            FindObjectOfType<MainMenuScript>().DisableRewardedVideo();
            // Subscribes just before showing the ad, in place of any unlock still waiting from a
            // video that did not complete; the handler removes itself, so each completed video
            // grants a single unlock.
            ConsoliAds.onRewardedVideoAdCompletedEvent -= pendingUnlock;
            pendingUnlock = RewardUnlockLevel;
            ConsoliAds.onRewardedVideoAdCompletedEvent += pendingUnlock;
            ConsoliGSSUtills.showRewardedVideo();
        }
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardUnlockLevel;
    }

    void RewardUnlockLevel()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardUnlockLevel;
        FindObjectOfType<MainMenuScript>().EnableRewardedVideo();

        AddUnlockedLevel();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds one to the unlocked level count for the current mode, both saved and in memory.
    /// </summary>
    public static void AddUnlockedLevel()
    {
        if (Constant.currentPlayerMode == 0)
        {
            PlayerPrefs.SetInt(Constant.level, PlayerPrefs.GetInt(Constant.level) + 1);
            Constant.currentLevel++;
        }
        else
        {
            PlayerPrefs.SetInt(Constant.levelGangster, PlayerPrefs.GetInt(Constant.levelGangster, 1) + 1);
            Constant.currentLevelGangster++;
        }
    }
}
