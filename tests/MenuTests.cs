/*
 * Each test opens the home screen through Menu, which starts fresh, saves the coins and police
 * level (and the gangster level past 1) and loads the scene. Clicks are typed lines naming an
 * object, a method and an optional argument; lines passed together to Do run in order, so later
 * clicks rely on panels that earlier ones opened. Checks read MainMenuScript fields, PlayerPrefs,
 * the shared VehicleManager array and the console, where ad, store and link calls leave lines.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    static bool Playing(GameObject music) => music.GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void MenuOpensWithStoredCoinsMusicOfferAndBanner()
    {
        // A level-1 save shows both offers, and with ads not removed the banner is logged.
        MainMenuScript menu = Menu(coins: 1234);
        Assert.Equal("1234", menu.PlayerCoins.text);
        Assert.True(Playing(menu.MenuMusic));
        Assert.True(menu.unlockAllLevels.activeSelf);
        Assert.True(menu.RemoveAds.activeSelf);
        Assert.True(menu.play.activeSelf);
        Assert.Contains("Ad: banner shown", Console);
    }

    [Fact]
    public void MenuKeepsMusicOffAndHidesTheOfferAndRemoveAdsOnceDone()
    {
        Fresh();
        // A true music status means muted, as the settings test shows; RemoveAds 1 hides that
        // button and the banner, and level 10 hides the unlock-all offer.
        Constant.SetMusicStatus(true);
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt(Constant.level, 10);
        Load(Constant.HomeScreen);
        MainMenuScript menu = Get<MainMenuScript>();
        Assert.False(Playing(menu.MenuMusic));
        Assert.False(menu.unlockAllLevels.activeSelf);
        Assert.False(menu.RemoveAds.activeSelf);
        Assert.DoesNotContain("banner", Console);
    }

    [Fact]
    public void PlayModeNextAndBackWalkThePanels()
    {
        MainMenuScript menu = Menu();
        Do("Canvas Play");
        Assert.True(menu.ModeSelectionScreen.activeSelf);
        // Mode 1 opens the gangster car selection and garage and moves that mode's first car to
        // GraggePos.
        Do("Canvas OnModeButtonPressed 1");
        Assert.True(menu.CarSelectionScreen[1].activeSelf);
        Assert.True(menu.CurrentGarage[1].activeSelf);
        Assert.Equal(menu.GraggePos, menu.GraggeCarsGangster[0].transform.localPosition);
        Do("Canvas OnNextPressed");
        Assert.True(menu.Episode[1].activeSelf);
        // Next saves the shown car index 0; the -1 default tells a missing key from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("VehicleSelected", -1));
        // Two backs leave the episodes and the car selection and move the car to AwayPos; a third
        // returns to Play and turns the garage camera off.
        Do("Canvas OnBackPressed", "Canvas OnBackPressed");
        Assert.True(menu.ModeSelectionScreen.activeSelf);
        Assert.Equal(menu.AwayPos, menu.GraggeCarsGangster[0].transform.localPosition);
        Do("Canvas OnBackPressed");
        Assert.True(menu.play.activeSelf);
        Assert.False(menu.graggeCamera.activeSelf);
        // Picking car 2 stores it and goes straight to the episodes, closing the police car
        // selection.
        Do("Canvas Play", "Canvas OnModeButtonPressed 0", "Canvas OnCarButtonPressed 2");
        Assert.Equal(2, PlayerPrefs.GetInt("VehicleSelected"));
        Assert.True(menu.Episode[0].activeSelf);
        Assert.False(menu.CarSelectionScreenPolice.activeSelf);
    }

    [Fact]
    public void GarageShowsEachCarWithItsPriceAndHidesTheEndButtons()
    {
        MainMenuScript menu = Menu();
        // Car 1 is brought in and car 0 sent away; at 500 and locked, it cannot be selected.
        Do("Canvas Play", "Canvas OnModeButtonPressed 0", "Canvas NextCarshowPressed 1");
        Assert.Equal(menu.GraggePos, menu.GraggeCars[1].transform.localPosition);
        Assert.Equal(menu.AwayPos, menu.GraggeCars[0].transform.localPosition);
        Assert.Equal("500", menu.CarPrice.text);
        Assert.False(menu.SelectVehicleButton.GetComponent<Button>().interactable);
        Assert.True(menu.PreButton.activeSelf);
        // Three more steps reach the last car, index 4, where next hides; four steps back return
        // to car 0, unlocked, so there is no price and select is enabled.
        Do("Canvas NextCarshowPressed 1", "Canvas NextCarshowPressed 1", "Canvas NextCarshowPressed 1");
        Assert.False(menu.nextButton.activeSelf);
        Do("Canvas PreviousCarshowPressed 1", "Canvas PreviousCarshowPressed 1", "Canvas PreviousCarshowPressed 1", "Canvas PreviousCarshowPressed 1");
        Assert.Equal(menu.GraggePos, menu.GraggeCars[0].transform.localPosition);
        Assert.False(menu.PreButton.activeSelf);
        Assert.True(menu.nextButton.activeSelf);
        Assert.False(menu.UnlockPrice.activeSelf);
        Assert.True(menu.SelectVehicleButton.GetComponent<Button>().interactable);
    }

    [Theory]
    [InlineData(0, 1, 500)]
    [InlineData(1, 6, 700)]
    public void CoinsUnlockTheShownCarOfTheMode(int mode, int entry, int price)
    {
        MainMenuScript menu = Menu(coins: 1000);
        Do("Canvas Play", "Canvas OnModeButtonPressed " + mode, "Canvas NextCarshowPressed 1", "Canvas onUnlockCarPressed");
        Assert.Equal(0, VehicleManager.vehicleArray[entry].isLocked);
        Assert.Equal(1, VehicleManager.vehicleArray[entry == 1 ? 6 : 1].isLocked);
        Assert.Equal((1000 - price).ToString(), menu.PlayerCoins.text);
        Assert.True(menu.SelectVehicleButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void TooFewCoinsShowTheWarningForTwoSecondsAndKeepTheCarLocked()
    {
        // 400 is short of the 500 car: a warning for two seconds, nothing spent, still locked.
        MainMenuScript menu = Menu(coins: 400);
        Do("Canvas Play", "Canvas OnModeButtonPressed 0", "Canvas NextCarshowPressed 1", "Canvas onUnlockCarPressed");
        Assert.True(menu.NotEnoughCoins.activeSelf);
        Assert.Equal(1, VehicleManager.vehicleArray[1].isLocked);
        Assert.Equal("400", menu.PlayerCoins.text);
        Run(2);
        Assert.False(menu.NotEnoughCoins.activeSelf);
    }

    [Fact]
    public void LevelPagesTurnBothWays()
    {
        MainMenuScript menu = Menu();
        // Three turns reach Page4, the last since next hides; one back shows Page3 with both turn
        // buttons.
        Do("Canvas NextPage", "Canvas NextPage", "Canvas NextPage");
        Assert.True(Shown("Page4"));
        Assert.False(Shown("Page1"));
        Assert.False(menu.NextPageButton.activeSelf);
        Do("Canvas PreviousPage");
        Assert.True(Shown("Page3"));
        Assert.True(menu.NextPageButton.activeSelf);
        Assert.True(menu.PrePageButton.activeSelf);
    }

    [Theory]
    [InlineData(0, "Police", "Level")]
    [InlineData(1, "Gangster", "LevelGangster")]
    public void LockVideoUnlocksTheNextLevelOfTheMode(int mode, string name, string key)
    {
        Menu();
        Do("Canvas Play", "Canvas OnModeButtonPressed " + mode, "Canvas OnNextPressed");
        // With level 1 open, the first lock is absent and the second shown; its video writes 2 to
        // the mode's key and leaves Lock3 in place.
        Assert.False(Shown(name + "Lock1"));
        Assert.True(Shown(name + "Lock2"));
        Do(name + "Lock2 UnlockLevel");
        Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.False(Shown(name + "Lock2"));
        Assert.True(Shown(name + "Lock3"));
    }

    [Fact]
    public void LevelButtonSavesTheLevelAndLoadsGameplayBehindTheLoadingScreen()
    {
        MainMenuScript menu = Menu();
        Do("Canvas Play", "Canvas OnModeButtonPressed 0", "Canvas OnNextPressed", "PoliceLevel1 OnPlayPressed");
        Assert.Equal(1, PlayerPrefs.GetInt("SELECTED_LEVEL"));
        Assert.True(menu.LoadingScreen.activeSelf);
        // The scene switches at 2 s, not 1.9 s, while the loading screen covers the wait.
        Run(1.9f);
        Assert.Equal(Constant.HomeScreen, Scene);
        Run(0.1f);
        Assert.Equal(Constant.GameplayScreen, Scene);
    }

    [Theory]
    [InlineData(0, "Police", "Level")]
    [InlineData(1, "Gangster", "LevelGangster")]
    public void CoinsUnlockTheNextLevelOnlyWhenTheyCoverIt(int mode, string name, string key)
    {
        // 500 - 200 shows that the next level costs 300; the second try, with only 200, changes
        // neither the level nor the coins.
        MainMenuScript menu = Menu(coins: 500);
        Do("Canvas Play", "Canvas OnModeButtonPressed " + mode, "Canvas OnNextPressed", "Canvas UnlockNextLevel");
        Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.False(Shown(name + "Lock2"));
        Assert.Equal("200", menu.PlayerCoins.text);
        Do("Canvas UnlockNextLevel");
        Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.True(Shown(name + "Lock3"));
        Assert.Equal("200", menu.PlayerCoins.text);
    }

    [Fact]
    public void SettingsShowAndStoreSoundAndMusic()
    {
        MainMenuScript menu = Menu();
        // A false status shows On; pressing both stores true, shows Off and stops the music, and
        // pressing music again plays it and stores false.
        Do("Canvas OnSettingPresssed");
        Assert.True(Shown("SoundOn") && Shown("MusicOn"));
        Assert.False(Shown("SoundOff") || Shown("MusicOff"));
        Do("Canvas OnSoundPressed", "Canvas OnMusicPressed");
        Assert.True(Constant.GetSoundStatus() && Constant.GetMusicStatus());
        Assert.True(Shown("SoundOff") && Shown("MusicOff"));
        Assert.False(Playing(menu.MenuMusic));
        SoundManager sounds = Get<SoundManager>();
        Assert.True(sounds.Sounds[0].isPlaying);
        Assert.False(sounds.Sounds[11].isPlaying);
        Do("Canvas OnMusicPressed");
        Assert.True(Playing(menu.MenuMusic));
        Assert.False(Constant.GetMusicStatus());
        Do("Canvas OnSettingBackPressed");
        Assert.False(menu.Setting.activeSelf);
    }

    [Fact]
    public void RateDialogOpensOnEverySecondMenuLoadUntilRated()
    {
        // The rate check runs about a second after each load; only the second load, counted by a
        // value that survives Load, opens it.
        Menu();
        Run(1.1f);
        Assert.False(Shown("RateUs"));
        Load(Constant.HomeScreen);
        Run(1.1f);
        Assert.True(Shown("RateUs"));
        Do("Canvas RateUsLater");
        Assert.False(Shown("RateUs"));
        Assert.True(Shown("Play"));
        // Once rated, the fourth load, although even, shows nothing.
        Constant.SetRateUsStatus(true);
        Load(Constant.HomeScreen);
        Load(Constant.HomeScreen);
        Run(1.1f);
        Assert.False(Shown("RateUs"));
    }

    [Fact]
    public void MenuExtrasOpenAboutLinksCoinPacksAndTheExitAd()
    {
        MainMenuScript menu = Menu();
        Do("Canvas AboutClicked");
        Assert.True(Shown("About"));
        // Each extra leaves a console line: the more-games link, the social link, the rate page
        // and, on Escape, the exit ad.
        Do("Canvas CloseAboutClicked", "Canvas MoregamesPressed", "Canvas TwitterBtnPressed", "Canvas RateUs", "key Escape");
        Assert.False(Shown("About"));
        Assert.Contains("OpenURL " + ConsoliAds.Instance.moreFunURL, Console);
        Assert.Contains("OpenURL https://social.example/studio", Console);
        Assert.Contains("Rate app opened", Console);
        Assert.Contains("Ad: exit", Console);
        Do("Canvas ToggleCoinsPackDialog");
        Assert.True(Shown("CoinPacks"));
        Assert.False(menu.backButton.activeSelf);
    }

    [Fact]
    public void UnpaidPurchasesChangeNothing()
    {
        MainMenuScript menu = Menu();
        // The store answers every purchase unpaid, so progress, offers and the remove-ads button
        // stay as the level-1 save left them.
        Do("Canvas buyItem 0", "Canvas buyItem 1", "Canvas buyItem 2");
        Assert.Equal(1, PlayerPrefs.GetInt(Constant.level));
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.levelGangster));
        Assert.True(menu.unlockAllLevels.activeSelf);
        Assert.True(menu.RemoveAds.activeSelf);
    }

    [Fact]
    public void PaidPurchasesRemoveAdsAndOpenEachModesLevels()
    {
        MainMenuScript menu = Menu();
        GSSInAppPurchases.SKU[] skus = GSSInAppPurchases.instance.SKUS;
        // Calling the success handler directly bypasses the store; removing ads hides the button
        // and stops further banners, so only the load's banner line remains.
        menu.PurchaseSuccessful(skus[0].ID);
        Assert.False(menu.RemoveAds.activeSelf);
        ConsoliGSSUtills.showBanner();
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Console, "banner shown"));
        // Unlocking all police levels saves 10, clears every lock and hides the offer and the
        // bonus-level video; the third SKU does the same for gangster levels.
        menu.PurchaseSuccessful(skus[1].ID);
        Assert.Equal(10, PlayerPrefs.GetInt(Constant.level));
        Assert.All(menu.allLevelLocks, l => Assert.False(l.activeSelf));
        Assert.False(menu.unlockAllLevels.activeSelf);
        Assert.False(menu.WatchVideoToPlayBonusLevel.activeSelf);
        menu.PurchaseSuccessful(skus[2].ID);
        Assert.Equal(10, PlayerPrefs.GetInt(Constant.levelGangster));
        Assert.All(menu.allLevelLocksNext, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void MenuVideosRewardCoinsOrABonusLevel()
    {
        MainMenuScript menu = Menu(coins: 100, level: 3);
        // Video 0 adds 300, taking 100 to 400; video 1 picks a level above the unlocked 3, up to
        // 10, saves it and loads gameplay after two seconds.
        Do("Canvas WatchVideoClicked 0");
        Assert.Equal("400", menu.PlayerCoins.text);
        Do("Canvas WatchVideoClicked 1");
        Assert.InRange(Constant.Selected_Level, 4, 10);
        Assert.Equal(Constant.Selected_Level, PlayerPrefs.GetInt("SELECTED_LEVEL"));
        Run(2);
        Assert.Equal(Constant.GameplayScreen, Scene);
    }

    [Fact]
    public void BonusLevelVideoPicksALevelOfTheModeUpToTheLast()
    {
        // With level 10 open, the bonus can only be 10.
        Menu(level: 10);
        Do("Canvas WatchVideoClicked 1");
        Assert.Equal(10, Constant.Selected_Level);
        Menu(level: 10);
        // Set after loading, gangster level 1 applies when mode 1 is chosen, so its bonus lies
        // between 2 and 10.
        PlayerPrefs.SetInt(Constant.levelGangster, 1);
        Do("Canvas Play", "Canvas OnModeButtonPressed 1", "Canvas WatchVideoClicked 1");
        Assert.InRange(Constant.Selected_Level, 2, 10);
    }
}
