/*
 * Drives the main menu scene: a back stack of panels (play, mode selection, car selection, episode
 * list), a garage that shows one car at a time, settings toggles, rewarded videos, coin spending
 * and in-app purchase results. Coins, unlocked levels, the chosen vehicle and ad flags live in
 * PlayerPrefs, while the current mode and levels are kept in static Constant fields shared with
 * other scenes. Mode 0 uses the first car array, lock array and level key; any other mode uses the
 * gangster ones and shifts vehicleArray indices by 5. Start seeds the back stack with the play
 * panel, and each screen change pushes a panel that OnBackPressed later pops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
/// <summary>
/// Acts as the purchase callback receiver: buyItem passes this instance, so PurchaseSuccessful and
/// PurchaseFailed are invoked on it.
/// </summary>
public class MainMenuScript : MonoBehaviour, IGSSInAppPurchases
{
    public GameObject ModeSelectionScreen;
    public GameObject CarSelectionScreenPolice;
    public GameObject[] CurrentGarage;

    public GameObject[] CarSelectionScreen;
    public GameObject LoadingScreen;
    public GameObject graggeCamera;
    public GameObject NotEnoughCoins;
    public GameObject unlockAllLevels;
    public GameObject unlockAllLevelsNext;
    public GameObject UnlockAllVehicles;
    
    public GameObject SelectVehicleButton;

    public GameObject[] Episode;
    public GameObject play;
    public GameObject rateUs;
    public GameObject backButton;
    public GameObject MenuMusic;
    public GameObject RemoveAds;
    public GameObject SoundON;
    public GameObject SoundOff;
    public GameObject MusicON;
    public GameObject MusicOFF;
    public GameObject Setting;
    public GameObject UnlockPrice;
    public GameObject nextButton;
    public GameObject PreButton;
    public GameObject PageObj;
    public GameObject PrePageButton;
    public GameObject NextPageButton;
    public GameObject AboutDialog;
    public GameObject WatchVideoToPlayBonusLevel;
    public GameObject CoinPackDialog;
    /// <summary>
    /// The garage car now placed at GraggePos; it stays null until carSHowWithPosition runs, and
    /// moving it later depends on that.
    /// </summary>
    GameObject currentGraggecar;
    public GameObject[] GraggeCars;
    public GameObject[] GraggeCarsGangster;
    /// <summary>
    /// Cars not on show are parked at AwayPos and the shown one sits at GraggePos, both as local
    /// positions.
    /// </summary>
    public Vector3 AwayPos;
    public Vector3 GraggePos;


    public Text PlayerCoins;
    public Text CarPrice;
    SoundManager SoundManager;
    
    /// <summary>
    /// Index into GraggeCars or GraggeCarsGangster for the current mode, not into vehicleArray;
    /// CarEntry does that mapping.
    /// </summary>
    int localCarIndex;
    /// <summary>
    /// Child index of PageObj that is currently active.
    /// </summary>
    int pageVisible;
    /// <summary>
    /// Static, so it keeps counting across reloads of this scene.
    /// </summary>
    static int rateCounter = 0;
    int watchVideoNum;
    static bool vehiclesUnlocked = false;
    private System.Action LevelUnlock;
    public GameObject[] allLevelLocks;
    public GameObject[] allLevelLocksNext;

    IEnumerator ShowRateDialog()
    {
        yield return new WaitForSeconds(1);
        rateUs.SetActive(true);
    }

    void Awake()
    {
        rateCounter++; 
        // Counter 1 skips, 2 shows, 3 skips, and so on, so every second Awake offers the rating
        // dialog, unless it was already rated.
        if (rateCounter % 2 == 0 && !Constant.GetRateUsStatus())
        {
            StartCoroutine(ShowRateDialog());
        }
        // UnlockNextLevel calls through this delegate, so it needs Awake to have run first.
        LevelUnlock = UnlockLevelWithCoins;

        Debug.Log("Unlock Levels...." + PlayerPrefs.GetInt(Constant.level, 1));
        Debug.Log("Unlock Levels..levelGangster.." + PlayerPrefs.GetInt(Constant.levelGangster, 1));

        if (Constant.currentPlayerMode == 0)
        {
            Constant.currentLevel = PlayerPrefs.GetInt(Constant.level, 1);
        }
        else
        {
            Constant.currentLevelGangster = PlayerPrefs.GetInt(Constant.levelGangster, 1);
             Debug.Log("Balue set....VEhshi,.,,Awake" + Constant.currentLevelGangster);
        }


        if (Constant.currentPlayerMode == 0)
        {
            // The unlock-all offer stays visible only below level 10; a stored level of 10 hides
            // it.
            unlockAllLevels.SetActive(Constant.currentLevel < 10);
        }
        else
        {
            unlockAllLevelsNext.SetActive(Constant.currentLevelGangster < 10);
        }
    }
    public void ToggleCoinsPackDialog()
    {
       CoinPackDialog.SetActive(!CoinPackDialog.activeInHierarchy);
       // The back button is hidden while the coin pack dialog is open and shown again when it
       // closes.
       backButton.SetActive(!CoinPackDialog.activeInHierarchy);
    }
    public void EnableRewardedVideo()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one handler
        // attached while this object is enabled.
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardTheUser;
    }

    public void DisableRewardedVideo()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardTheUser;
    }

    void OnEnable()
    {
        EnableRewardedVideo();
    }

    void OnDisable()
    {
        DisableRewardedVideo();
    }

    public void WatchVideoClicked(int number)
    {
        // RewardTheUser reads this value when the video completes, so it must be set before the
        // video is shown.
        watchVideoNum = number;
        ConsoliGSSUtills.showRewardedVideo();
    }

    void RewardTheUser()
    {
        // Values other than 0 and 1 give no reward.
        switch (watchVideoNum)
        {
            case 0:
                //Popup because coins are insufficient
                PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 300);
                // Stored coins default to 1000 here when unset; with 500 stored the result is 800.
                UpdateCoins();
                break;

            case 1:
                //In Level Selection Popup: a locked level of the current mode, or the last once all are open
                int bonusLevel = Random.Range(Mathf.Min((Constant.currentPlayerMode == 0 ? Constant.currentLevel : Constant.currentLevelGangster) + 1, 10), 11);
                // Integer Random.Range excludes its max, so currentLevel 4 picks from 5 to 10 and
                // currentLevel 10 always gives 10.
                PlayerPrefs.SetInt("SELECTED_LEVEL", bonusLevel);
                Constant.Selected_Level = bonusLevel;
                loadGameplayScene();
                break;
        }
    }



    public void PreviousPage()
    {
        SoundManager.PlaySound(0);
        // Pages are children of PageObj. The current child is hidden before the index moves and
        // the neighbour is shown.
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(false);
        pageVisible--;
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(true);
        PrePageButton.SetActive(pageVisible != 0);
        NextPageButton.SetActive(pageVisible != 5);

    }

    public void NextPage()
    {
        SoundManager.PlaySound(0);
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(false);
        pageVisible++;
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(true);
        PrePageButton.SetActive(pageVisible != 0);
        NextPageButton.SetActive(pageVisible != 3);
    }

    public void AboutClicked()
    {
        AboutDialog.SetActive(true);
    }

    public void CloseAboutClicked()
    {
        AboutDialog.SetActive(false);
    }

    public void ShowDownHud(int id)
    {
        if (Constant.currentPlayerMode == 0)
        {
            // A vehicle whose isLocked is 1 shows its price. Otherwise the price panel is hidden,
            // and that also decides below whether the select button can be pressed.
            if (VehicleManager.vehicleArray[id].isLocked == 1)
            {
                UnlockPrice.SetActive(true);
                CarPrice.text = VehicleManager.vehicleArray[id].Price.ToString();
            }
            else
            {
                UnlockPrice.SetActive(false);
            }
        }
        else
        {
            if (VehicleManager.vehicleArray[id + 5].isLocked == 1)
            {
                UnlockPrice.SetActive(true);
                CarPrice.text = VehicleManager.vehicleArray[id + 5].Price.ToString();
            }
            else
            {
                UnlockPrice.SetActive(false);
            }
        }
        SelectVehicleButton.GetComponent<Button>().interactable = !UnlockPrice.activeInHierarchy;
    }

  public void onUnlockCarPressed()
    {
        SoundManager.PlaySound(0);

        // A missing coin key reads as 0, so the car is unaffordable unless its price is 0 or less.
        if (VehicleManager.vehicleArray[CarEntry].Price <= PlayerPrefs.GetInt(Constant.PlayerCoins))
        {
            OnUnloackCarDialogPressed();
        }
        else
        {
            StartCoroutine(NotEnoughcoinsCOROUTINE());
        }
    }


    public void OnUnloackCarDialogPressed()
    {
        SoundManager.PlaySound(0);
        SoundManager.PlaySound(43);
        // Unlocks first so the ShowDownHud call after it sees the car unlocked, which hides the
        // price and enables selection before the coins are deducted.
        VehicleManager.Unlockcar(0, CarEntry);
        ShowDownHud(localCarIndex);
        PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins) - VehicleManager.vehicleArray[CarEntry].Price);
        UpdateCoins();
    }

    /// <summary>
    /// The vehicleArray entry of the shown car: ShowDownHud's entry, shifted by 5 in gangster mode.
    /// </summary>
    int CarEntry
    {
        get { return Constant.currentPlayerMode == 0 ? localCarIndex : localCarIndex + 5; }
    }

    public void NextCarshowPressed(int Count)
    {
       SoundManager.PlaySound(0);
        PreButton.SetActive(true);

        if (Constant.currentPlayerMode == 0)
        {
            // With 5 cars the indices are 0 to 4; at 4 the test 4 > 3 returns, so the index never
            // passes the last car.
            if (localCarIndex > GraggeCars.Length - 2) return;
        }
        else
        {
            if (localCarIndex > GraggeCarsGangster.Length - 2) return;
        }



        localCarIndex++;
        ShowDownHud(localCarIndex);

       
            // Relies on currentGraggecar having been set by carSHowWithPosition; the old car is
            // parked away before the new one takes the garage spot.
            currentGraggecar.transform.localPosition = AwayPos;

            if (Constant.currentPlayerMode == 0)
                currentGraggecar = GraggeCars[localCarIndex];
            else
                currentGraggecar = GraggeCarsGangster[localCarIndex];

            currentGraggecar.transform.localPosition = GraggePos;
            if (Constant.currentPlayerMode == 0)
            {
                // After reaching the last index the next button is hidden. PreviousCarshowPressed
                // shows it again.
                if (localCarIndex >= GraggeCars.Length - 1)
                {
                    nextButton.SetActive(false);
                }
            }
            else if (localCarIndex >= GraggeCarsGangster.Length - 1)
            {
                nextButton.SetActive(false);
            }
      
    }

    public void PreviousCarshowPressed(int Count)
    {
        SoundManager.PlaySound(0);
        // Already at the first car, so nothing changes, and no sound-independent state is touched.
        if (localCarIndex <= 0) return;
        localCarIndex--;
        ShowDownHud(localCarIndex);

        
            currentGraggecar.transform.localPosition = AwayPos;

        if (Constant.currentPlayerMode == 0)
            currentGraggecar = GraggeCars[localCarIndex];
        else
            currentGraggecar = GraggeCarsGangster[localCarIndex];

            currentGraggecar.transform.localPosition = GraggePos;


        // Update also sets PreButton from localCarIndex every frame, so this state is overwritten
        // on the next frame anyway.
        if (localCarIndex <= 0)
            PreButton.SetActive(false);

        nextButton.SetActive(true);

    }

    /// <summary>
    /// Places the car at localCarIndex for the current mode into the garage and refreshes the price
    /// HUD. OnModeButtonPressed calls it before the car screen opens.
    /// </summary>
    public void carSHowWithPosition()
    {
        ShowDownHud(localCarIndex);

        if (Constant.currentPlayerMode == 0)
        {
            currentGraggecar = GraggeCars[localCarIndex];
        }
        else
        {
            currentGraggecar = GraggeCarsGangster[localCarIndex];
        }

        currentGraggecar.transform.localPosition = GraggePos;

    }

    void Start()
    {
        showAds();
        showMainMenuAds();
        SoundManager = FindObjectOfType<SoundManager>();
        UpdateCoins();

        // A true music status means music is muted, as OnMusicPressed shows, so false starts the
        // menu track.
        if (!Constant.GetMusicStatus())
        {
            MenuMusic.GetComponent<AudioSource>().Play();
        }
        else
        {
            MenuMusic.GetComponent<AudioSource>().Stop();
        }

        // Both branches push play as the bottom of the stack. When Isnext is set, Play then pushes
        // the mode selection screen on top and opens it straight away.
        if (Constant.Isnext)
        {
            BackStack.stack.Push(play);
            Play();
        }
        else
        { 
            BackStack.stack.Push(play);
        }

        // Reloads the saved level of the current mode only when it is above 1, leaving the value
        // from Awake otherwise.
        if (Constant.currentPlayerMode == 0)
        {
            if (PlayerPrefs.GetInt(Constant.level) > 1)
            {
                Constant.currentLevel = PlayerPrefs.GetInt(Constant.level);
            }
        }
        else if (PlayerPrefs.GetInt(Constant.levelGangster) > 1)
        {
            Constant.currentLevelGangster = PlayerPrefs.GetInt(Constant.levelGangster);
            Debug.Log("Balue set....VEhshi,.,," + Constant.currentLevelGangster);
        }


        // A stored RemoveAds value of 1 hides the remove-ads button on every menu start.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            RemoveAds.SetActive(false);
        }
    }

    void UpdateCoins()
    {
        PlayerCoins.text = PlayerPrefs.GetInt(Constant.PlayerCoins, 0).ToString();
        // Writes back the value just shown; when the key is missing this stores 0.
        PlayerPrefs.SetInt(Constant.PlayerCoins, int.Parse(PlayerCoins.text));
    }

    void showAds()
    {
        ConsoliGSSUtills.showBanner();

    }
    // Update is called once per frame
    void Update()
    {
        // The Escape key, which is the Android back button, shows the exit ad rather than
        // navigating the back stack.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ConsoliGSSUtills.showExitAd();
        }

        // Runs every frame, so these two buttons always follow the current indices regardless of
        // what other handlers set.
        PreButton.SetActive(localCarIndex != 0);

        PrePageButton.SetActive(pageVisible != 0);

    }

    public void Play()
    {
        SoundManager.PlaySound(0);
        BackStack.stack.Push(ModeSelectionScreen);
        play.SetActive(false);
        CurrentGarage[Constant.currentPlayerMode].SetActive(false);
        ModeSelectionScreen.SetActive(true);
    }

    public void OnNextPressed()
    {
        SoundManager.PlaySound(0);
        // Stores the index within the mode's garage array, without the gangster offset of 5.
        PlayerPrefs.SetInt("VehicleSelected", localCarIndex);
        BackStack.stack.Push(Episode[Constant.currentPlayerMode]);
        CarSelectionScreen[Constant.currentPlayerMode].SetActive(false);
        CurrentGarage[Constant.currentPlayerMode].SetActive(false);
        Episode[Constant.currentPlayerMode].SetActive(true);
    }

    public void loadGameplayScene()
    {
        // Clears the back stack so a later menu load starts from Start's fresh push, and resets
        // per-run values before the loading screen is shown.
        BackStack.stack.Clear();
        Constant.Isnext = false;
        Constant.LevelBaseCoins = 0;
        Constant.CurrentScene = Constant.GameplayScreen;
        Loading.tutorialFinished = true;
        LoadingScreen.SetActive(true);
    }


    public void OnBackPressed()
    {
        SoundManager.PlaySound(0);

        if (Constant.Isnext)
        {
            Constant.Isnext = false;
        }
        // The popped panel is the one being left, and the new top is shown afterwards. Example:
        // [play, mode, cars] pops cars, leaves 2 entries and shows mode selection.
        GameObject temp=BackStack.stack.Pop();

        // Only play remains, so the garage view and its camera are closed and an interstitial ad
        // is shown.
        if (BackStack.stack.Count == 1)
        {
            CarSelectionScreen[Constant.currentPlayerMode].SetActive(false);
            CurrentGarage[Constant.currentPlayerMode].SetActive(false);
            graggeCamera.SetActive(false);
            ConsoliGSSUtills.showAd(1);
        }

        temp.SetActive(false);
        if (temp.CompareTag("ModeSelection"))
        {
            // Leaving mode selection parks the shown car, which needs currentGraggecar to be
            // non-null at this point.
            currentGraggecar.transform.localPosition = AwayPos;
            CurrentGarage[Constant.currentPlayerMode].SetActive(false);
        }
        BackStack.stack.Peek().SetActive(true);
    }

    public void OnSoundPressed()
    {
        SoundManager.PlaySound(0);
        // A false sound status means sound is on. Pressing sets it to true, meaning off, and swaps
        // the icons.
        if (!Constant.GetSoundStatus())
        {
            SoundOff.SetActive(true);
            SoundON.SetActive(false);
            Constant.SetSoundStatus(true);

            // These two sounds are played right after the status flips to true.
            SoundManager.PlaySound(11);
            SoundManager.PlaySound(37);
        }
        else
        {
            SoundOff.SetActive(false);
            SoundON.SetActive(true);

            Constant.SetSoundStatus(false);
        }
    }

    public void OnMusicPressed()
    {
        if (!Constant.GetMusicStatus())
        {
            MusicOFF.SetActive(true);
            MusicON.SetActive(false);
            Constant.SetMusicStatus(true);
            // A status of true means music off, so the track is stopped when the status is set.
            MenuMusic.GetComponent<AudioSource>().Stop();
        }
        else
        {
            MusicOFF.SetActive(false);
            MusicON.SetActive(true);
            Constant.SetMusicStatus(false);
            MenuMusic.GetComponent<AudioSource>().Play();
        }
    }

    public void RateUs()
    {
        ConsoliGSSUtills.logScreen("Rate US MM:YES");
        rateUs.SetActive(false);
        SoundManager.PlaySound(0);
        // Restores the play panel once the rating dialog closes.
        play.SetActive(true);
        ConsoliGSSUtills.openRateApp();
    }

    public void OnExitPressed()
    {
        ConsoliGSSUtills.showExitAd();
    }

    public void RateUsLater()
    {
        SoundManager.PlaySound(0);
        play.SetActive(true);
        rateUs.SetActive(false);
    }

    public void OnRemoveAdsPressed()
    {
        SoundManager.PlaySound(0);
    }

    public void OnSettingPresssed()
    {
        SoundManager.PlaySound(0);
        Setting.gameObject.SetActive(true);
        // Syncs the toggle icons with the stored flags each time settings open, where true means
        // off.
        if (!Constant.GetSoundStatus())
        {
            SoundOff.SetActive(false);
            SoundON.SetActive(true);
        }
        else
        {
            SoundOff.SetActive(true);
            SoundON.SetActive(false);
        }


        if (!Constant.GetMusicStatus())
        {
            MusicOFF.SetActive(false);
            MusicON.SetActive(true);
        }
        else
        {
            MusicOFF.SetActive(true);
            MusicON.SetActive(false);
        }
    }

    public void MoregamesPressed()
    {
        SoundManager.PlaySound(0);

        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://studio.example/privacy-policy/");
    }

    public void YoutubeBtnPressed()
    {
        Application.OpenURL("https://video.example/channel/studio");
    }

    public void TwitterBtnPressed()
    {
        Application.OpenURL("https://social.example/studio");
    }

    public void FaceBookBtnPressed()
    {
        Application.OpenURL("https://community.example/studio/");
    }

    public void OnSettingBackPressed()
    {
        SoundManager.PlaySound(0);
        Setting.gameObject.SetActive(false);
    }

    public void UnlockNextLevel()
    {
        SoundManager.PlaySound(0);

        // With too few coins nothing happens and no message is shown.
        if (Constant.NextLevelUnlockValue <= PlayerPrefs.GetInt(Constant.PlayerCoins))
        {


            PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins) - Constant.NextLevelUnlockValue);
            // Coins are deducted before the unlock delegate runs, and UpdateCoins then refreshes
            // the label.
            LevelUnlock();
            Constant.IsNeXtLevelUnlock = true;
            UpdateCoins();
        }
    }

    /// <summary>
    /// LevelUnlock: unlocks the next level of the current mode, as a lock's video does, and hides
    /// its lock.
    /// </summary>
    void UnlockLevelWithCoins()
    {
        LockedButtonController.AddUnlockedLevel();
        if (Constant.currentPlayerMode == 0)
        {
            // The lock is picked by the level value read after AddUnlockedLevel returns;
            // currentLevel 3 hides element 2.
            allLevelLocks[Constant.currentLevel - 1].SetActive(false);
        }
        else
        {
            allLevelLocksNext[Constant.currentLevelGangster - 1].SetActive(false);
        }
    }

    IEnumerator NotEnoughcoinsCOROUTINE()
    {
        NotEnoughCoins.SetActive(true);
        yield return new WaitForSeconds(2);
        NotEnoughCoins.SetActive(false);
    }

    public void buyItem(int inappID)
    {
        SoundManager.PlaySound(0);
        // inappID indexes the SKU list; PurchaseSuccessful treats entries 0, 1 and 2 as remove
        // ads, all first-mode levels and all gangster levels.
        Debug.Log("GSSInAppPurchases.instance.SKUS[inappID].ID.." + GSSInAppPurchases.instance.SKUS[inappID].ID);

        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[inappID].ID, this);
    }

    public void PurchaseSuccessful(string sku)
    {
        // SKUs are matched in order; an id matching none of the first three entries changes
        // nothing.
        if (sku.Equals(GSSInAppPurchases.instance.SKUS[0].ID))
        {
            ConsoliGSSUtills.removeAds();
            ConsoliGSSUtills.logScreen("InApp: Ads Removed successfully:");
            RemoveAds.SetActive(false);
        }
        else if (sku.Equals(GSSInAppPurchases.instance.SKUS[1].ID))
        {
            // Sets the saved level to 10 and calls Save so the purchase is written out
            // immediately, then hides every first-mode lock and the matching offers.
            PlayerPrefs.SetInt(Constant.level, 10);
            PlayerPrefs.Save();

            for (int i = 0; i < allLevelLocks.Length; i++)
            {
                allLevelLocks[i].SetActive(false);
            }
            ConsoliGSSUtills.logScreen("InApp:Unlock All Levels For Chase Module successfully");
            WatchVideoToPlayBonusLevel.SetActive(false);
            PlayerPrefs.SetInt("UnlockAllLevels", 1);
            unlockAllLevels.SetActive(false);

        }

        else if (sku.Equals(GSSInAppPurchases.instance.SKUS[2].ID))
        {
            // Same as the entry above for the gangster mode, using its own level key, locks and
            // flag.
            PlayerPrefs.SetInt(Constant.levelGangster, 10);
            PlayerPrefs.Save();

            for (int i = 0; i < allLevelLocksNext.Length; i++)
            {
                allLevelLocksNext[i].SetActive(false);
            }
            ConsoliGSSUtills.logScreen("InApp:Unlock All Levels For Police CounterAttack successfully");
            WatchVideoToPlayBonusLevel.SetActive(false);
            PlayerPrefs.SetInt("UnlockAllLevelsGangster", 1);
            unlockAllLevelsNext.SetActive(false);

        }

    }

    public void PurchaseFailed(string sku)
    {
    }

    public void OnModeButtonPressed(int selectedMode)
    {
        Constant.currentPlayerMode = selectedMode;

        if (Constant.currentPlayerMode == 0)
        {
            // Switching mode reloads that mode's saved level, defaulting to 1, before its car
            // screen opens.
            Constant.currentLevel = PlayerPrefs.GetInt(Constant.level, 1);
        }
        else
        {
            Constant.currentLevelGangster = PlayerPrefs.GetInt(Constant.levelGangster, 1);
        }
        SoundManager.PlaySound(0);
        backButton.SetActive(true);
        // Pushed so that back returns to mode selection. The car is placed before the screen,
        // garage and camera become visible.
        BackStack.stack.Push(CarSelectionScreen[Constant.currentPlayerMode]);
        carSHowWithPosition();
        ModeSelectionScreen.SetActive(false);
        CarSelectionScreen[Constant.currentPlayerMode].SetActive(true);
        CurrentGarage[Constant.currentPlayerMode].SetActive(true);
        graggeCamera.SetActive(true);

    }

    public void OnCarButtonPressed(int selectedVehicle)
    {
        SoundManager.PlaySound(0);
        // Unlike OnNextPressed, this stores the vehicle index passed in by the button.
        PlayerPrefs.SetInt("VehicleSelected", selectedVehicle);
        BackStack.stack.Push(Episode[Constant.currentPlayerMode]);
        CarSelectionScreenPolice.SetActive(false);
        Episode[Constant.currentPlayerMode].SetActive(true);
    }

    void showMainMenuAds()
    {
        // The ad is shown one menu start after the flag is raised: the first start after
        // Coming_From_GP is "Yes" only sets the flag, and the next start shows the ad and clears
        // it.
        if (PlayerPrefs.GetInt("ChartBoastPart")==1)
        {
            ConsoliGSSUtills.showAd(1);
            PlayerPrefs.SetInt("ChartBoastPart",0);
        }

        if(PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
        {
            // The key is deleted so the same return is not counted twice.
            PlayerPrefs.DeleteKey("Coming_From_GP");
            PlayerPrefs.SetInt("ChartBoastPart", 1);
        }
    }
}
