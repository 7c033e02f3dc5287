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
}
