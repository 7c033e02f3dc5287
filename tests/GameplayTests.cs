/*
 * Each test loads the gameplay scene through Level, which fixes mode, level and unlocked progress,
 * or through Started, which also closes the objective so the timer and enemies begin. Input
 * arrives as typed lines naming an object and a method, or as direct HUD calls, and Run advances
 * simulated time past the delays the HUD waits through before showing its dialogs. Tests that
 * reload without Fresh check counts that survive the reload.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameplayTests
{
    [Fact]
    public void LevelStartShowsTheModesObjectiveScoreAndMusic()
    {
        // Mode 1, level 2: the objective text comes from the mode's entry and the score starts at
        // zero of ten.
        GamePlayHud hud = Level(1, 2);
        Assert.Equal(hud._objectiveText[1], hud.Objective.text);
        Assert.Equal("0 / 10", hud._scorePointsText.text);
        Assert.True(hud.Objectivedialog.activeSelf);
        Assert.False(hud.CarControls.activeSelf);
        Assert.True(hud.GameplayMusic[1].GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SavedCarSpawnsAtTheLevelsPointUnderControlWithTheCamera()
    {
        // Car index 2 selects the object Car3, the other cars stay absent, and level 3 places it
        // at its own spawn point.
        GamePlayHud hud = Level(0, 3, car: 2);
        GameObject car = Go("Car3");
        Assert.False(Shown("Car1"));
        Assert.Equal(new Vector3(60, 0, 0), car.transform.position);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Same(car, Get<RCC_Camera>().playerCar);
        Assert.Same(car, hud.Player);
    }

    [Fact]
    public void ClosingTheObjectiveStartsTheModesTimerAndCreatesTheEnemies()
    {
        GamePlayHud hud = Started(1, 2);
        Assert.True(hud.CarControls.activeSelf);
        Assert.False(hud.Objectivedialog.activeSelf);
        Assert.True(hud._gtimer.TimerEnabled);
        // The enemy counter starts at 2 and each wreck takes one off, as the damage test below
        // shows.
        Assert.Equal(150, hud._gtimer.time);
        Assert.True(Shown("Level2(Clone)"));
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
    }

    [Fact]
    public void TimerCountsDownAndFailsTheLevelWithReasonOne()
    {
        GamePlayHud hud = Started(0, 2);
        // About 30 s in, the label reads 01:30 and the bar 0.75, so mode 0 level 2 allows 120 s:
        // 90 / 120 = 0.75.
        Run(29.94f);
        Assert.Equal("01:30", hud._gtimer.timerLabel.text);
        Assert.Equal(0.75f, hud._gtimer.timerBar.fillAmount, 2);
        // The remaining 90 s run out and record reason 1; the fail dialog follows two seconds
        // later.
        Run(90.1f);
        Assert.Equal(1, Constant.reasonOfLevelFail);
        Run(2);
        Assert.True(hud.LevelFail.activeSelf);
        Assert.True(Shown("TimeOver"));
    }

    [Fact]
    public void EnemyDamageScalesItsBarSmokesThenWrecksAndCountsIt()
    {
        GamePlayHud hud = Started(1, 2);
        HealthScript enemy = Health("Enemy1");
        // Losing 60 leaves the bar at 0.4 and losing 99 leaves the enemy alive, consistent with
        // 100 health; the last point wrecks it.
        enemy.Damage(60);
        Assert.Equal(0.4f, enemy.HealthBar.transform.localScale.z, 3);
        Assert.True(enemy.SmokeParticle.activeSelf);
        enemy.Damage(39);
        Assert.True(enemy.enabled);
        enemy.Damage(1);
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Assert.Equal("1/10", hud._scorePointsText.text);
        Assert.False(enemy.Wheel.activeSelf || enemy.HealthBar.activeSelf || enemy.enabled);
        Assert.False(enemy.GetComponent<EnemyDamage>().enabled || enemy.GetComponent<bl_MiniMapItem>().iconShown);
        // The wreck halves the time scale; about 4 s later it is back at 1, and the wreck itself
        // is removed after about 5.4 s in all.
        Assert.Equal(0.5f, Time.timeScale);
        Run(4.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("Enemy1"));
        Run(1.3f);
        Assert.False(Shown("Enemy1"));
    }

    [Fact]
    public void PlayerDamageFillsTheHudWarnsAndDeathFailsWithReasonZero()
    {
        GamePlayHud hud = Started(0, 2);
        // Preset to 1 so that reading 0 below proves the player's death wrote it.
        Constant.reasonOfLevelFail = 1;
        Do("Car1 Damage 85");
        // 85 of 100 damage leaves a 0.15 fill and raises the low-health warning; 20 more kills the
        // car.
        Assert.Equal(0.15f, hud.HealthBar.GetComponent<Image>().fillAmount, 3);
        Assert.True(hud._alarmingHealth.activeSelf);
        Do("Car1 Damage 20");
        Assert.Equal(0, Constant.reasonOfLevelFail);
        Run(4.1f);
        Assert.True(Shown("CarDestroyed"));
        Assert.False(Shown("Car1"));
    }

    [Fact]
    public void ClearedWavesRunTheGarageCutSceneBringTheNextCarsThenComplete()
    {
        GamePlayHud hud = Started(1, 2);
        // Two wrecks end the first stage; about six seconds later the garage cut scene replaces
        // the HUD, main camera and WirlPoolGarageDoor.
        Health("Enemy1").Damage(200);
        Health("Enemy2").Damage(200);
        Run(0.02f);
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Run(6);
        Assert.False(hud.gameObject.activeSelf || Shown("MainCamera") || Shown("WirlPoolGarageDoor"));
        Assert.True(Shown("GarageCamera") && Shown("GarageDoor") && Shown("CutSceneCar1"));
        Assert.True(Get<SoundManager>().Sounds[44].isPlaying);
        Assert.Equal("GarageAnimationLevel4", Go("GarageCamera").GetComponent<Animator>().state);
        Run(5.1f);
        Assert.True(hud.gameObject.activeSelf && Shown("MainCamera") && Shown("WirlPoolGarageDoor") && Shown("Enemy3"));
        Assert.False(Shown("GarageCamera") || Shown("CutSceneCar1"));
        Health("Enemy3").Damage(200);
        // Each later stage appears some seconds after the last wreck: Enemy4 within 11.1 s, then
        // level complete within 5.1 s.
        Run(11.1f);
        Assert.True(Shown("Enemy4"));
        Health("Enemy4").Damage(200);
        Run(5.1f);
        Assert.True(hud.LevelComplete.activeSelf);
    }

    [Fact]
    public void LevelCompletePaysTheRewardUnlocksTheNextLevelAndShowsOneInterstitial()
    {
        GamePlayHud hud = Started(0, 2, unlocked: 2);
        // Scores of 10 and 1 pass the ten needed; the complete dialog waits until 3 s, not 2.9 s.
        hud.UpdateScore(10);
        hud.UpdateScore(1);
        Run(2.9f);
        Assert.False(hud.LevelComplete.activeSelf);
        Run(0.1f);
        Assert.True(Shown("LevelCompletePanel"));
        // Coins start at 0 after Fresh, so 200 saved equals the reward, and the unlocked level
        // goes from 2 to 3.
        Assert.Equal("REWARD  200", hud.RewardText.text);
        Assert.Equal(200, PlayerPrefs.GetInt(Constant.PlayerCoins));
        Assert.Equal(3, PlayerPrefs.GetInt(Constant.level));
        Assert.False(Shown("Car1"));
        // A fail after the complete must not add a second interstitial: the console holds exactly
        // one matching line.
        hud.ShowFailedDialog();
        Run(2);
        Assert.Single(Regex.Matches(Console, "interstitial 2"));
    }

    [Fact]
    public void LastLevelShowsTheMissionTextAndReplaysUnlockNothing()
    {
        GamePlayHud hud = Started(1, 10, unlocked: 10);
        hud.ShowLevelCompleteDialog();
        Run(3);
        Assert.Equal(hud._missionCompleteText[1], hud.MissionCompleteText.text);
        Assert.True(Shown("MissionCompletePanel"));
        // Level 10 with 10 unlocked is the last, so the mission text of the mode and a saved
        // gangster level of 11 follow.
        Assert.Equal(11, PlayerPrefs.GetInt(Constant.levelGangster));
        // Level writes unlocked progress only to statics, so a 0 after replaying level 3 with 5
        // unlocked means nothing was written.
        hud = Started(1, 3, unlocked: 5);
        hud.ShowLevelCompleteDialog();
        Run(3);
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.levelGangster));
    }

    [Fact]
    public void FailHidesPlayAfterTwoSecondsAndEverySecondFailOffersTheSkip()
    {
        GamePlayHud hud = Started(1, 2);
        hud.ShowFailedDialog();
        // The first fail leaves the skip video button off; after Restart reloads without Fresh,
        // the second fail turns it on, so the count carries across loads.
        Assert.False(hud.WatchVideoToSkipButton.GetComponent<Button>().interactable);
        Run(1.9f);
        Assert.False(hud.LevelFail.activeSelf);
        Run(0.1f);
        Assert.True(hud.LevelFail.activeSelf && Shown("CarDestroyed"));
        Assert.False(Shown("Car1") || Shown("Enemy1") || hud.CarControls.activeSelf);
        Do("Canvas OnRestartPressed");
        Run(2);
        hud = Get<GamePlayHud>();
        hud.ShowFailedDialog();
        Assert.True(hud.WatchVideoToSkipButton.GetComponent<Button>().interactable);
        Do("Canvas OnHomePressed");
        Run(2);
        Assert.Equal(Constant.HomeScreen, Scene);
        Assert.True(Shown("Play"));
    }

    [Fact]
    public void PauseSlowsTimeResumeRestoresItAndNextOpensTheModeSelection()
    {
        GamePlayHud hud = Started(0, 2);
        Do("Canvas OnPausePressed");
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.True(hud.PauseDialog.activeSelf);
        Assert.False(hud.CarControls.activeSelf);
        Do("Canvas OnResumePressed");
        Assert.Equal(1, Time.timeScale);
        Assert.False(hud.PauseDialog.activeSelf);
        Assert.True(hud.CarControls.activeSelf);
        Do("Canvas OnNextPressed");
        Run(2);
        Assert.True(Shown("ModeSelection"));
        Assert.False(Shown("Play"));
    }

    [Fact]
    public void BackMirrorTogglesTheBackCameraAndSwapsItsButtons()
    {
        GamePlayHud hud = Started(0, 2);
        Do("Canvas OnBackCameraPressed");
        Assert.True(Shown("BackCamera") && hud.BackMirrorButtonTransparent.activeSelf);
        Assert.False(hud.BackMirrorButton.activeSelf);
        Do("Canvas OnBackCameraPressed");
        Assert.False(Shown("BackCamera") || hud.BackMirrorButtonTransparent.activeSelf);
        Assert.True(hud.BackMirrorButton.activeSelf);
    }

    [Theory]
    [InlineData(0, "Level", "LevelGangster")]
    [InlineData(1, "LevelGangster", "Level")]
    public void SkipVideoUnlocksTheNextLevelOfTheModeAndRespawnVideoBringsPlayBackAtFullSpeed(int mode, string key, string otherKey)
    {
        // Mode 0 stores progress under Level and mode 1 under LevelGangster; video 0 raises only
        // the playing mode's key, from 2 to 3.
        GamePlayHud hud = Started(mode, 2, unlocked: 2);
        Do("Canvas WatchVideoClicked 0");
        Assert.Equal(3, PlayerPrefs.GetInt(key));
        Assert.Equal(0, PlayerPrefs.GetInt(otherKey));
        Do("Car1 Damage 150");
        Run(4.1f);
        Assert.False(Shown("Car1") || Shown("Enemy1"));
        // Video 1 respawns: full time scale, cars back, half health shown as a 0.5 fill, and two
        // seconds on the fail dialog stays closed with the controls back.
        Do("Canvas WatchVideoClicked 1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Car1") && Shown("Enemy1") && Shown("Enemy2"));
        Assert.Equal(50, Health("Car1").currentHealth);
        Assert.Equal(0.5f, hud.HealthBar.GetComponent<Image>().fillAmount);
        Run(2);
        Assert.False(hud.LevelFail.activeSelf);
        Assert.True(hud.CarControls.activeSelf);
    }

    [Fact]
    public void RateDialogFollowsEverySecondLevelCompleteUntilRated()
    {
        GamePlayHud hud = Started(0, 2);
        // The first complete shows no rate dialog; the count survives the reload, so the second
        // complete shows it about 8 s on.
        hud.ShowLevelCompleteDialog();
        Run(8.1f);
        Assert.False(hud.rateUs.activeSelf);
        Load(Constant.GameplayScreen);
        hud = Get<GamePlayHud>();
        hud.ShowLevelCompleteDialog();
        Run(8.1f);
        Assert.True(hud.rateUs.activeSelf);
        // Choosing later hides it and sets the rate status, which the menu test uses to stop the
        // prompts.
        Do("Canvas RateUsLater");
        Assert.False(hud.rateUs.activeSelf);
        Assert.True(Constant.GetRateUsStatus());
    }
}
