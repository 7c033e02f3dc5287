/*
 * Each test starts from Fresh(), builds a one-component scene through Add, advances simulated time
 * with Run and checks what the component left behind. Add creates the object inactive, attaches a
 * Collider and the component, runs the caller's wiring, then activates it, so the component's
 * wake-up code already sees the wired fields. Timing checks bracket each delay with one run just
 * short of it and one just past it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;
using static Play;

// Components that no scene of the example holds, each in a small scene of its own.
public class ComponentTests
{
    // An object with its component wired before it wakes, as a scene load does.
    static T Add<T>(string name, System.Action<T> wire = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Collider>();
        T component = go.AddComponent<T>();
        // With no callback the component keeps its field defaults, which the destructor and garage
        // door tests rely on.
        wire?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void DeathColliderFreezesTheGame()
    {
        Fresh();
        GamePlayController car = Add<GamePlayController>("Car");
        // An untagged contact must leave time at scale 1, so the freeze below is tied to the
        // DeathCollider tag and not to contact itself.
        EngineHost.Contact(car.gameObject, Add<Collider>("Ground").gameObject);
        Assert.Equal(1, Time.timeScale);
        EngineHost.Contact(car.gameObject, Add<Collider>("Pit", c => c.tag = "DeathCollider").gameObject);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ScorePopupShowsThePointsAndGoesAfterOnePointThreeSeconds()
    {
        Fresh();
        var popup = new GameObject("Popup", typeof(RectTransform));
        EngineHost.MarkAsset(popup);
        var text = new GameObject("Text");
        text.transform.SetParent(popup.transform);
        text.AddComponent<Text>();
        text.AddComponent<Animator>().enabled = false;
        ScoringTextAnimationHandler handler = Add<ScoringTextAnimationHandler>("Score", h => h._scoringText = popup);
        handler.CreateText(50);
        Text shown = handler.GetComponentInChildren<Text>();
        Assert.Equal("+50", shown.text);
        Assert.True(shown.GetComponent<Animator>().enabled);
        // 1.28 s keeps the copy and 1.28 + 0.04 = 1.32 s removes it, bracketing a lifetime of
        // about 1.3 s.
        Run(1.28f);
        Assert.Equal(1, handler.transform.childCount);
        Run(0.04f);
        Assert.Equal(0, handler.transform.childCount);
    }

    [Fact]
    public void AudienceCyclesItsTexturesEveryPointSixFiveSeconds()
    {
        Fresh();
        Texture[] textures = { new Texture(), new Texture(), new Texture() };
        var material = new Material();
        Add<AudienceController>("Audience", a => { a.mAudienceTextures = textures; a.mAudienceMaterial = material; });
        // After 0.02 s the material already shows textures[1]; each 0.66 s step, just over the
        // 0.65 s interval, advances one, so 0.68 s gives textures[2] and 1.34 s wraps round to
        // textures[0].
        Run(0.02f);
        Assert.Same(textures[1], material.mainTexture);
        Run(0.66f);
        Assert.Same(textures[2], material.mainTexture);
        Run(0.66f);
        Assert.Same(textures[0], material.mainTexture);
    }

    [Fact]
    public void EnvironmentIsSwitchedOnAtLoadEvenWithItsHandlerDisabled()
    {
        Fresh();
        var environment = new GameObject("Environment");
        environment.SetActive(false);
        // Disabling the handler in the wiring, before activation, means only code that runs for a
        // disabled component can switch the environment on.
        Add<EnviormentHandler>("Handler", h => { h._enviorment = environment; h.enabled = false; });
        Assert.True(environment.activeSelf);
    }

    [Fact]
    public void GarageDoorRisesToFive()
    {
        Fresh();
        var door = new GameObject("Door") { tag = "Door" };
        Add<GraggeDoorOpen>("Opener");
        Run(2);
        // About 2 after 2 s means near one unit per second; after 6 s in all the door must sit at
        // 5, within 0.03, and not overshoot.
        Assert.Equal(2, door.transform.localPosition.y, 1);
        Run(4);
        Assert.InRange(door.transform.localPosition.y, 5, 5.03f);
    }

    [Fact]
    public void FreeModeRunsEndlessWavesWithTwoNewEnemiesAndHealsThePlayer()
    {
        Level(0, 2);
        GameObject enemy = new GameObject("FreeEnemy") { tag = "Enemy" };
        // Marked as an asset, the tagged template is not counted by the Enemy tag search below,
        // which expects only the two clones.
        EngineHost.MarkAsset(enemy);
        HealthScript player = Health("Car1");
        player.currentHealth = 40;
        var cutScene = new[] { new GameObject("FreeCutScene1"), new GameObject("FreeCutScene2"), new GameObject("GarageCamera") };
        foreach (GameObject go in cutScene) go.SetActive(false);
        FreeModeScript free = Add<FreeModeScript>("FreeMode", f =>
        {
            f.BackCamera = player.BackCameraObject;
            f.EnemyWaves = 2;
            f.WaveTask = new[] { 1, 2, 2, 2, 2 };
            f.EnemyCars = new[] { enemy, enemy, enemy, enemy, enemy, enemy, enemy, enemy };
            f.GarageCamera = cutScene[2];
            f.CarAnimation = cutScene;
            f.GarageCameraAnimation = f.GarageCamera.AddComponent<Animation>();
            f.EnemyCarPos = new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        });
        Run(0.02f);
        // Zeroing the counter after the first frame makes the 2 read below come from free mode's
        // wave, not from level loading.
        Constant.EnemyTaskLevelBase = 0;
        Run(4.02f);
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
        // Four seconds on, the garage cut scene runs with the HUD canvas hidden; ten more seconds
        // bring the canvas back with the enemy clones.
        Assert.True(Shown("GarageCamera") && cutScene[0].activeSelf && free.GarageCameraAnimation.isPlaying);
        Assert.False(Shown("Canvas"));
        Run(10);
        Assert.True(Shown("Canvas") && Shown("FreeEnemy(Clone)"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal(52, player.currentHealth, 3);
        // Seeing 2 again within 0.04 s after zeroing shows free mode keeps setting the counter
        // while it runs.
        Constant.EnemyTaskLevelBase = 0;
        Run(0.04f);
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
    }

    [Fact]
    public void FollowCameraTrailsBehindAndAboveTheTarget()
    {
        Fresh();
        var target = new GameObject("Target");
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Facing +x after the 90° turn, the target leaves the camera behind at x = -10 and, with
        // default distance and height, 5 above once 10 s of damping settle.
        SmoothFollow follow = Add<SmoothFollow>("Camera", f => { f.target = target.transform; f.rotationDamping = 3; f.heightDamping = 2; });
        Run(10);
        Assert.Equal(-10, follow.transform.position.x, 1);
        Assert.Equal(5, follow.transform.position.y, 1);
        Assert.Equal(90, follow.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void TimedActivatorActivatesDeactivatesDestroysAndReloads()
    {
        Fresh();
        // Registered as a builder so ReloadLevel can rebuild the scene; each build makes Off
        // inactive and On and Doomed active.
        EngineHost.RegisterScene("Timed", () =>
        {
            var off = new GameObject("Off");
            off.SetActive(false);
            TimedObjectActivator.Entry Entry(GameObject target, TimedObjectActivator.Action action, float delay) =>
                new TimedObjectActivator.Entry { target = target, action = action, delay = delay };
            Add<TimedObjectActivator>("Activator", a => a.entries.entries = new[]
            {
                Entry(off, TimedObjectActivator.Action.Activate, 1), Entry(new GameObject("On"), TimedObjectActivator.Action.Deactivate, 1),
                Entry(new GameObject("Doomed"), TimedObjectActivator.Action.Destroy, 1), Entry(null, TimedObjectActivator.Action.ReloadLevel, 2)
            });
        });
        Load("Timed");
        Run(1);
        Assert.True(Shown("Off"));
        Assert.False(Shown("On") || Shown("Doomed"));
        // By 2 s the reload entry has rebuilt the scene, undoing the one-second entries.
        Run(1);
        Assert.True(Shown("On") && Shown("Doomed"));
        Assert.False(Shown("Off"));
    }

    [Fact]
    public void TimedDestructorRemovesItsObjectAfterItsTimeOut()
    {
        Fresh();
        // Unwired, the destructor's default time-out is expected to fall between 0.98 s and 1.02
        // s.
        Add<TimedObjectDestructor>("Spark");
        Run(0.98f);
        Assert.True(Shown("Spark"));
        Run(0.04f);
        Assert.False(Shown("Spark"));
    }
}
