/*
 * Runs the in-level HUD and the level's flow, with gameplay and UI buttons calling its public
 * methods. Awake shows the objective for the current mode, and closing that dialog starts the
 * level timer and spawns enemies through the level loader. Score reports add up until the level's
 * target, which opens the completion screen once after a delay, adds the coin reward in
 * PlayerPrefs and unlocks the next level. A failure report opens the fail screen and hides the
 * player and enemies. A rewarded-video callback, subscribed while enabled, either unlocks the next
 * level or revives the player, depending on the number WatchVideoClicked stored.
 */
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;

public class GamePlayHud : MonoBehaviour
{
    [HideInInspector]
    public GameObject CarControls;
    [HideInInspector]
    public GameObject Player;
    [HideInInspector]
    public GameObject BulletsEmptyButton;
    [HideInInspector]
    public bool isTutorial;
    [HideInInspector]
    public bool bulletBoxVisible;
    [HideInInspector]
    public int bulletCounter;
    public GameObject _enviorment;
    public LevelLoader  _LevelLoader;
    /// <summary>
    /// Static, so it keeps its value across scene reloads. It is reset to 0 by completion, failure
    /// and home.
    /// </summary>
    static int restartCount;
    public GameObject WatchVideoButton,WatchVideoToSkipButton,BackMirrorButton,BackMirrorButtonTransparent,HealthBar,_alarmingHealth,PauseDialog, LevelComplete, LevelFail, LoadingScreen,rateUs,Objectivedialog,TutorialObjectiveDialog;
    public GameObject[] GameplayMusic;
    public GameObject BulletFireButton, 
        bulletCount;
    public GameObject[] BulletBoxes;
    public GameObject Map;
    public AudioSource emptyFirBarrel;
    public Text Objective, MissionCompleteText, RewardText;
    SoundManager SoundManager;
    public Material DaySkyBox, NightSkyBox;
    /// <summary>
    /// SelectedLevel is 1-based, so the per-level arrays are read at SelectedLevel-1 (level 3 reads
    /// entry 2). levelFailCounter is loaded from the "LEVELFAILCOUNTER" PlayerPrefs key and saved
    /// back on every failure.
    /// </summary>
    int SelectedLevel,levelFailCounter;
    bool isCloseObjective;
    bool isClosePauseDialog, isBackMirror;
    //Timer
    public GTimer _gtimer;
    public Text _scorePointsText;
    public int scoreAchieved;
    /// <summary>
    /// Timer lengths for mode 0 come from _timePerLevel, and every other mode uses
    /// _timePerLevelGangster.
    /// </summary>
    public float[] _timePerLevel;
    public float[]  _timePerLevelGangster;
    public float[] _scorePerLevel;
    public GameObject[] _levelFailureReason;
    public GameObject[] _gpMusic;
    public GameObject _policeSiren;
    /// <summary>
    /// Indexed by Constant.currentPlayerMode, not by level.
    /// </summary>
    public string[] _objectiveText;
    public string[] _missionCompleteText;
    public int[] _levelCompleteReward;
    bool shouldFire;
    int counter;
    [HideInInspector]
    public static bool firing = false;
    /// <summary>
    /// Counts completions across scene loads, so the rate dialog can come up on every second one.
    /// </summary>
    static int rateCounter;
    /// <summary>
    /// Set by WatchVideoClicked and read by RewardTheUser when the video finishes.
    /// </summary>
    int WatchVideoNum;
    /// <summary>
    /// Filled when the fail dialog opens, while the enemies are still active, so reward 1 can turn
    /// the same objects back on.
    /// </summary>
    GameObject[] enemy;
    /// <summary>
    /// Per instance, so each level load shows at most one interstitial, whether the level ends in
    /// completion or failure.
    /// </summary>
    bool displayAdsOnce;
    bool levelCompleted;
   /// <summary>
   /// Time.timeScale carries over between scenes, so Awake resets it to 1 in case the level was
   /// left from the 0.0001 pause speed.
   /// </summary>
   private void Awake()
   {
        PlayerPrefs.SetInt("ChartBoastPart", 1);
       _enviorment.SetActive(true);
        SelectedLevel = Constant.Selected_Level;
       Time.timeScale = 1;
       Objective.text = _objectiveText[Constant.currentPlayerMode];
       // The 0.2 s wait lets the next lines assign CarControls and lets Start find the player
       // before ShowObjective uses them.
       StartCoroutine(ObjectiveShow());

        // The HUD's first child is taken as the car controls panel.
        CarControls = gameObject.transform.GetChild(0).gameObject;
        
        levelFailCounter = PlayerPrefs.GetInt("LEVELFAILCOUNTER", 0);
        // For example, with a score of 0 and a level-1 target of 500, this shows "0 / 500".
        _scorePointsText.text = scoreAchieved.ToString()+" / "+_scorePerLevel[SelectedLevel-1];
    }
    private IEnumerator ObjectiveShow()
    {
        yield return new WaitForSeconds(0.2f);
        ShowObjective();
    }
    public void FireRocketLauncher()
    {
        FindObjectOfType<LauncherMechanics_Handler>().rocketLauncher_Clicked();
    }

    public void FireEmptyBullets()
    {
        emptyFirBarrel.Play();
    }
    void CurrentWeather()
    {
        switch (Constant.Selected_Level) {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
        }
    }

    

    /// <summary>
    /// A press (true) starts the minigun at once. A release (false) stops it 0.25 s later through
    /// StopFiring, which then starts the 5 s countdown that clears firing.
    /// </summary>
    public void FireBullets(bool fire)
    {
        shouldFire =  fire;
        MiniGun_FireScript_Handler guns = Player.GetComponentInChildren<MiniGun_FireScript_Handler>();
        if (fire)
        {
            guns.FireBullet(true);
            firing = true;
        }
        else
        {
            StartCoroutine(StopFiring(guns));
        }
    }

    IEnumerator AIStopFiring()
    {
        yield return new WaitForSeconds(5.0f);
        firing = false;
    }

    IEnumerator StopFiring(MiniGun_FireScript_Handler guns)
    {
        yield return new WaitForSeconds(0.25f);
        guns.FireBullet(false);
        StartCoroutine(AIStopFiring());
    }

   
    /// <summary>
    /// The tutorial switches to the night skybox, lets the tutorial script show its own objective
    /// and hides the bullet UI. In both cases the car controls stay hidden until
    /// CloseObjectiveDialog.
    /// </summary>
    void ShowObjective()
    {
       if (!isTutorial)
       {
            Objectivedialog.SetActive(true);
       }
       else
        {
            RenderSettings.skybox = NightSkyBox;
            FindObjectOfType<TutorialScript>().InitialObjective();
            bulletCount.SetActive(false);
            BulletFireButton.SetActive(false);
       }
       CarControls.SetActive(false);
    }
  

    /// <summary>
    /// Closing the objective starts the level: full speed, a mode-specific timer read at
    /// SelectedLevel-1, and enemy creation. All three happen only here, so the timer and the
    /// enemies start together.
    /// </summary>
    public void CloseObjectiveDialog()
    {

        isCloseObjective = true;
        SoundManager.PlaySound(11);
        SoundManager.PlaySound(0);
        CarControls.SetActive(true);
        Time.timeScale = 1;
        if (Constant.currentPlayerMode==0) {
            _gtimer.SetTimer(_timePerLevel[SelectedLevel - 1]);
        } else {
            _gtimer.SetTimer(_timePerLevelGangster[SelectedLevel-1]);
        }
        _gtimer.TimerEnabled = true;
        _LevelLoader.CreateEnemies();
        Objectivedialog.SetActive(false);

        if (isTutorial)
        {
            FindObjectOfType<TutorialScript>().HideObjectiveDialog();
            // When EnemyTaskLevelBase is 1 in the tutorial, it drops to 0 after 1.5 s.
            if (Constant.EnemyTaskLevelBase == 1)
            {
                StartCoroutine(InstantiateLastVehicle());
            }
        }
        ConsoliGSSUtills.hideBanner();
  }

    IEnumerator InstantiateLastVehicle()
    {
        yield return new WaitForSeconds(1.5f);
        Constant.EnemyTaskLevelBase--;
    }
    
    void Start()
    {
         PlayerPrefs.SetInt("ChartBoastPart", 1);
        SoundManager = FindObjectOfType<SoundManager>();
        Player = GameObject.FindGameObjectWithTag("Player");
        if (isTutorial)
        {
            FindObjectOfType<TutorialScript>().SetCarPosition();
        }

        // A false music status plays the mode's gameplay track, and true stops it.
        if (!Constant.GetMusicStatus())
        {
            GameplayMusic[Constant.currentPlayerMode].GetComponent<AudioSource>().Play();
        }
        else
        {
            GameplayMusic[Constant.currentPlayerMode].GetComponent<AudioSource>().Stop();
        }

        ConsoliGSSUtills.hideBanner();
    }
    void Update()
    {
        // On Android, the back button arrives as Escape, so it shows the exit ad.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
             ConsoliGSSUtills.showExitAd();
        }
    }
    
    /// <summary>
    /// Health is a 0–1 fraction written straight into the bar's fill. Below 0.2 the warning shows,
    /// so 0.15 turns it on and 0.2 turns it off.
    /// </summary>
    public void UpdateHealth(float health)
    {
        Debug.Log("UpdateHealth....");
        HealthBar.gameObject.GetComponent<Image>().fillAmount = health;
        if ( HealthBar.gameObject.GetComponent<Image>().fillAmount < 0.2f)
        {
            _alarmingHealth.SetActive(true);
            }else
            {
            _alarmingHealth.SetActive(false);
        }
     
    }

    public void UpdateScore(int score) {
        scoreAchieved += score;
        _scorePointsText.text = scoreAchieved.ToString() + "/" + _scorePerLevel[Constant.Selected_Level - 1];
        // Each call that leaves the score at or above the target asks for the completion, which
        // starts only once.
        if (scoreAchieved >= _scorePerLevel[Constant.Selected_Level - 1])
        {
        ShowLevelCompleteDialog();
        }
    }
    public void ShowLevelCompleteDialog()
    {
        // A later score or the last wave's end within the delay doesn't complete the level again.
        if (!levelCompleted)
        {
            levelCompleted = true;
            StartCoroutine(ShowLevelComplete());
        }
    }

    /// <summary>
    /// Waits 3 s, then freezes the player's rigidbody if the player is still found, and adds the
    /// level's reward to the saved coins. For example, 1000 coins plus a reward of 200 saves 1200.
    /// </summary>
    IEnumerator ShowLevelComplete()
    {
        yield return new WaitForSeconds(3.0f);
        restartCount = 0;
        if (GameObject.FindGameObjectWithTag("Player")!=null) {
           GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().isKinematic = true;
        }
        if (Constant.currentPlayerMode==0) {
            ConsoliGSSUtills.logScreen("Police Mode :  Level " + Constant.Selected_Level + " Completed");
            } else {
               ConsoliGSSUtills.logScreen("Gangster Mode :  Level " + Constant.Selected_Level + " Completed");
            }

        PlayerPrefs.SetInt(Constant.PlayerCoins,PlayerPrefs.GetInt(Constant.PlayerCoins)+ _levelCompleteReward[Constant.Selected_Level-1]);
        showAds();
        SoundManager.PlaySound(11);
        SoundManager.PlaySound(1);
        Player.SetActive(false);
        // The first completion skips the rate dialog and the second shows it 5 s later, unless the
        // player has already rated.
        rateCounter++;
        if (rateCounter % 2 == 0 && !Constant.GetRateUsStatus())
        {
            StartCoroutine(ShowRateUsDialog());
        }
        Map.SetActive(false);
        // Levels below 10 show the panel's first child. Level 10 and above show the second child
        // with the mode's mission-complete text.
        if (Constant.Selected_Level < 10)
        {
            LevelComplete.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            MissionCompleteText.text = _missionCompleteText[Constant.currentPlayerMode];
            LevelComplete.transform.GetChild(1).gameObject.SetActive(true);
        }
        RewardText.text = "REWARD  " + _levelCompleteReward[Constant.Selected_Level - 1].ToString();
        LevelComplete.SetActive(true);
        CarControls.SetActive(false);


        UnlockNextLevelOfMode();
        _gpMusic[Constant.currentPlayerMode].SetActive(false);                                //For InGame Audio
        _policeSiren.SetActive(false);


   }

    /// <summary>
    /// Advances the saved progress only when the level just played is the mode's highest unlocked
    /// level. With currentLevel 4, finishing level 4 saves 5, while replaying level 2 changes
    /// nothing.
    /// </summary>
    void UnlockNextLevelOfMode()
    {
        if (Constant.currentPlayerMode==0) {
        if (Constant.currentLevel == SelectedLevel)
        {
             PlayerPrefs.SetInt(Constant.level, Constant.currentLevel + 1);
        }
            } else {
                if (Constant.currentLevelGangster == SelectedLevel)
                {
             PlayerPrefs.SetInt(Constant.levelGangster, Constant.currentLevelGangster + 1);
        }
            }
    }

    IEnumerator ShowRateUsDialog()
    {
        yield return new WaitForSeconds(5.0f);
        rateUs.SetActive(true);
        CarControls.SetActive(false);
    }
    /// <summary>
    /// The skip-by-video button works only on even fail counts: off on the first failure, on for
    /// the second. The count persists across sessions.
    /// </summary>
    public void ShowFailedDialog()
    {
        levelFailCounter++;
        PlayerPrefs.SetInt("LEVELFAILCOUNTER", levelFailCounter);
        WatchVideoToSkipButton.GetComponent<Button>().interactable = levelFailCounter % 2 == 0;
        StartCoroutine(ShowDialog());
    }

    /// <summary>
    /// After 2 s, shows the fail reason chosen by Constant.reasonOfLevelFail, stops the music and
    /// siren, and hides the player and every active enemy.
    /// </summary>
    IEnumerator ShowDialog()
    {
        yield return new WaitForSeconds(2.0f);
        if (Constant.currentPlayerMode == 0) {
        ConsoliGSSUtills.logScreen("Police Mode :  Level " + Constant.Selected_Level + " Failed");
           } else {
               ConsoliGSSUtills.logScreen("Gangster Mode :  Level " + Constant.Selected_Level + " Failed");
           }
        showAds();
        _levelFailureReason[Constant.reasonOfLevelFail].SetActive(true);
        LevelFail.SetActive(true);
        CarControls.SetActive(false);
        SoundManager.PlaySound(11);
        SoundManager.PlaySound(2);
        _gpMusic[Constant.currentPlayerMode].SetActive(false);              //For InGame Audio
        _policeSiren.SetActive(false);
       Player.SetActive(false);
       // FindGameObjectsWithTag returns only active objects, so the list must be captured before
       // the loop deactivates them.
       enemy = GameObject.FindGameObjectsWithTag("Enemy");
        foreach(GameObject o in enemy)
        {
            o.SetActive(false);
        }
        restartCount = 0;
    }
    public void MoreGames()
    {
        SoundManager.PlaySound(0);
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }
    public void OnRestartPressed()
    {
        // Alternates between 1 and 0 on repeated restarts.
        restartCount++;
        if(restartCount %2 == 0)
        {
            restartCount =0;
        }
        SoundManager.PlaySound(38);
        SoundManager.PlaySound(11);
        SoundManager.PlaySound(0);
        Time.timeScale = 1;
        PauseDialog.SetActive(false);
        CarControls.SetActive(true);
        // Constant.CurrentScene and Loading.tutorialFinished are set before LoadingScreen is
        // activated, so the values are in place when it starts.
        Constant.CurrentScene = Constant.GameplayScreen;
        Loading.tutorialFinished = true;
        LoadingScreen.SetActive(true);
        CarControls.SetActive(false);
    }
    public void OnHomePressed()
    {
        restartCount = 0;
        SoundManager.PlaySound(11);
        SoundManager.PlaySound(38);
        SoundManager.PlaySound(0);
        Time.timeScale = 1;
        PauseDialog.SetActive(false);
        CarControls.SetActive(true);
        Constant.CurrentScene = Constant.HomeScreen;
        Loading.tutorialFinished = true;
        LoadingScreen.SetActive(true);
        CarControls.SetActive(false);
    }
    /// <summary>
    /// Unlike restart and home, this doesn't reset the time scale or restartCount. It sets
    /// Constant.Isnext and targets the home screen.
    /// </summary>
    public void OnNextPressed()
    {
        SoundManager.PlaySound(11);
        SoundManager.PlaySound(38);
        SoundManager.PlaySound(0);
        Constant.Isnext = true;
        Constant.CurrentScene = Constant.HomeScreen;
        Loading.tutorialFinished = true;
        LoadingScreen.SetActive(true);
        CarControls.SetActive(false);
    }
    /// <summary>
    /// Slows time to 0.0001 rather than 0, and OnResumePressed sets it back to 1. It also shows an
    /// ad and the banner, which resume hides again.
    /// </summary>
    public void OnPausePressed()
    {
            ConsoliGSSUtills.showAd(3);

            SoundManager.PlaySound(11);

            SoundManager.PlaySound(38);
            SoundManager.PlaySound(0);
            Time.timeScale = 0.0001f;
            PauseDialog.SetActive(true);
            CarControls.SetActive(false);
            ConsoliGSSUtills.showBanner();
        }
   public void OnResumePressed()
    {
        SoundManager.PlaySound(11);

        SoundManager.PlaySound(38);

        SoundManager.PlaySound(0);

        CarControls.SetActive(true);

        Time.timeScale = 1;

        PauseDialog.SetActive(false);
        ConsoliGSSUtills.hideBanner();
    }

    /// <summary>
    /// Does nothing once the player is gone. Otherwise each press toggles the health script's back
    /// camera and swaps between the solid and transparent mirror buttons, with isBackMirror
    /// tracking which one is showing.
    /// </summary>
    public  void OnBackCameraPressed()
    {
        if ( Player)
        {
            Player.GetComponent<HealthScript>().OnBackCamera();
            if (!isBackMirror)
            {
                BackMirrorButton.SetActive(false);
                BackMirrorButtonTransparent.SetActive(true);
                isBackMirror = true;
            }
            else{
                BackMirrorButton.SetActive(true);
                BackMirrorButtonTransparent.SetActive(false);
                isBackMirror = false;
            }
        }
    }

    public void RateUs()
    {
        SoundManager.PlaySound(11);

        SoundManager.PlaySound(38);

        SoundManager.PlaySound(0);

        CarControls.SetActive(true);

        rateUs.SetActive(false);

        Constant.SetRateUsStatus(true);

        ConsoliGSSUtills.openRateApp();
    }

    public void RateUsLater()
    {
        SoundManager.PlaySound(11);

        SoundManager.PlaySound(38);

        SoundManager.PlaySound(0);

        CarControls.SetActive(true);

        rateUs.SetActive(false);

        Constant.SetRateUsStatus(true);
    }
    /// <summary>
    /// The reward handler is attached only while the HUD is enabled and is detached on disable, so
    /// the static event doesn't keep calling a disabled or destroyed HUD.
    /// </summary>
    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardTheUser;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardTheUser;
    }
    /// <summary>
    /// Only 0 and 1 have effects in RewardTheUser, and any other number earns nothing.
    /// </summary>
    public void WatchVideoClicked(int number)
    {
        WatchVideoNum = number;
        ConsoliGSSUtills.showRewardedVideo();
    }
    void RewardTheUser()
    {
        switch (WatchVideoNum)
        {
            case 0:
                // Reward 0 unlocks the next level by the current mode's progress key, under the same
                // highest-level rule used on completion.
                UnlockNextLevelOfMode();
          break;
            case 1:
                // Reward 1 brings back the car and the enemies the fail dialog hid, restores normal
                // speed, respawns the car, then hides the fail screen 1 s later.
                Time.timeScale = 1;
                Player.SetActive(true);
                foreach (GameObject o in enemy)
                {
                    o.SetActive(true);
                }
                Player.GetComponent<HealthScript>().reSpawnPlayerCar();
                StartCoroutine(hideLevelfailDialog());
                break;
        }
    }
    /// <summary>
    /// Keeps the fail screen up for 1 s after the respawn, then hides it and gives control back.
    /// </summary>
    IEnumerator hideLevelfailDialog()
    {
       yield return new WaitForSeconds(1.0f);
        LevelFail.SetActive(false);
        CarControls.SetActive(true);
    }

    /// <summary>
    /// Shared by the completion and fail paths, so whichever runs first shows the single
    /// interstitial.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce) {
            displayAdsOnce = true; PlayerPrefs.SetInt("ChartBoastPart", 1);Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");ConsoliGSSUtills.showAd(2);
        }
    }
}
