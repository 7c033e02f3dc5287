/*
 * Drives the startup scenes through the Play harness and checks four things: the splash movie
 * hands off to GameState, a first run writes the starting save and opens the menu, Cleardata with
 * player mode 1 wipes the save, and the menu's loading screen loads a requested scene after a
 * delay.
 */
using UnityEngine;
using Xunit;
using static Play;

public class StartupTests
{
    [Fact]
    public void SplashPlaysTheMovieAndSwitchesOnceTheNextSceneIsLoaded()
    {
        Fresh();
        Load(Scenes.First);
        Assert.Contains("Movie intro.mp4", Console);
        // The scene is still Splash at 0.9 s and is GameState by 1.1 s, so the switch lands in
        // that window.
        Run(0.9f);
        Assert.Equal("Splash", Scene);
        Run(0.2f);
        Assert.Equal("GameState", Scene);
    }

    [Fact]
    public void FirstRunSavesLevelOneAndCoinsThenOpensTheMenuKeepingTheState()
    {
        Fresh();
        Load("GameState");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Coins"));
        Run(0.1f);
        Assert.Equal("MainMenu", Scene);
        Assert.True(Shown("GameState"));
    }

    [Fact]
    public void GangsterFirstRunSavesOnlyItsLevelAndClearDataWipesTheSave()
    {
        Fresh();
        Constant.currentPlayerMode = 1;
        PlayerPrefs.SetInt("Coins", 5);
        var state = new GameObject("State");
        // The object stays inactive while Cleardata is set, so GameState's startup code sees the
        // flag when the object is activated.
        state.SetActive(false);
        state.AddComponent<GameState>().Cleardata = true;
        state.SetActive(true);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelGangster"));
        // Coins set to 5 reads back as 0 because the save was wiped, and Level stays 0 because
        // mode 1 writes only LevelGangster.
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void LoadingScreenLoadsTheCurrentSceneAfterTwoSecondsOnlyWhenAsked()
    {
        MainMenuScript menu = Menu();
        // With no scene requested, three seconds on the loading screen leave the menu in place.
        menu.LoadingScreen.SetActive(true);
        Run(3);
        Assert.Equal(Constant.HomeScreen, Scene);
        menu.LoadingScreen.SetActive(false);
        Loading.tutorialFinished = true;
        Constant.CurrentScene = "GameState";
        menu.LoadingScreen.SetActive(true);
        Assert.False(Loading.tutorialFinished);
        // Still on HomeScreen at 1.98 s and on GameState at 2.02 s, which pins the delay near two
        // seconds.
        Run(1.98f);
        Assert.Equal(Constant.HomeScreen, Scene);
        Run(0.04f);
        Assert.Equal("GameState", Scene);
    }
}
