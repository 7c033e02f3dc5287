/*
 * Builds each scene of the game in code for the engine host. Register pairs every scene name with
 * a builder, and each builder runs inside Build, which supplies an inactive parent for the new
 * objects and detaches them once they are wired. The builders connect scripts to one another
 * through their public fields, and give objects the names and tags that the scripts and typed
 * commands look up. Shared helpers make the repeated pieces: labels, buttons, colliders, per-level
 * arrays, the sound manager, cars and levels. Level prefabs and the rocket are made with Asset,
 * outside the loader, so Build never moves them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code: each builder creates the objects the scripts read, with the names,
/// tags and wiring they expect, inactive, then activates them as a scene load does. Art (sounds,
/// textures, meshes, animations) is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The scene Main loads first; its builder is Splash, whose sceneName names the scene after it.
    /// </summary>
    public const string First = "Splash";
    /// <summary>
    /// Parent for the roots of the scene being built. Build sets it before calling the builder and
    /// destroys it afterwards, so Root may only be called from inside a builder.
    /// </summary>
    static GameObject loader;

    public static void Register()
    {
        EngineHost.RegisterScene(First, () => Build(Splash));
        // The GameState scene holds one root carrying the GameState component and nothing else.
        EngineHost.RegisterScene("GameState", () => Build(() => Root("GameState").AddComponent<GameState>()));
        EngineHost.RegisterScene(Constant.HomeScreen, () => Build(MainMenu));
        EngineHost.RegisterScene(Constant.GameplayScreen, () => Build(GamePlay));
    }

    // The scene's roots are built under an inactive loader, then taken out of it: that activates them.
    static void Build(Action build)
    {
        loader = new GameObject("Loader");
        // Made inactive before anything is added, so every object the builder adds stays inactive
        // until its fields are all set.
        loader.SetActive(false);
        build();
        // The roots are collected into an array before any is moved, since detaching a child
        // changes childCount and the indices of the children after it.
        Transform[] roots = Enumerable.Range(0, loader.transform.childCount).Select(loader.transform.GetChild).ToArray();
        foreach (Transform root in roots) root.SetParent(null);
        UnityEngine.Object.Destroy(loader);
    }

    /// <summary>
    /// A root of the scene: a child of the current loader until Build detaches it.
    /// </summary>
    static GameObject Root(string name, bool active = true, string tag = "Untagged") => Make(name, loader, active, tag);

    static GameObject Make(string name, GameObject parent, bool active = true, string tag = "Untagged")
    {
        // The tag is set on creation; callers pass tags such as Enemy, Player and Sound, which the
        // scripts compare against.
        var go = new GameObject(name) { tag = tag };
        // Passing false keeps the new object's local position, rotation and scale at their
        // defaults under the parent.
        go.transform.SetParent(parent.transform, false);
        // An object made with active false stays inactive after the load, since activating the
        // roots does not switch on inactive children.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Made without a parent, so it never sits under the loader and is neither detached nor
    /// destroyed with it; the rocket, the explosions and the level prefabs are made this way.
    /// </summary>
    static GameObject Asset(string name)
    {
        var go = new GameObject(name);
        EngineHost.MarkAsset(go);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button ButtonObject(string name, GameObject parent) => Make(name, parent).AddComponent<Button>();

    static Collider Solid(GameObject go, bool trigger = false)
    {
        Collider collider = go.AddComponent<Collider>();
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>
    /// Ten values, one per level, with level 1 at index 0: PerLevel(level =&gt; 100 * level) gives
    /// 100, 200, … 1000.
    /// </summary>
    static T[] PerLevel<T>(Func<int, T> value) => Enumerable.Range(1, 10).Select(value).ToArray();

    static void AddSoundManager()
    {
        // Tagged Sound, and made anew in both the menu and the gameplay scene.
        GameObject go = Root("SoundManager", true, "Sound");
        SoundManager sounds = go.AddComponent<SoundManager>();
        // All 45 sources sit on the same object, so SoundManager.PlaySound accepts indices 0 to 44
        // and throws IndexOutOfRangeException for a larger one.
        sounds.Sounds = Enumerable.Range(0, 45).Select(_ => go.AddComponent<AudioSource>()).ToArray();
    }

    static void Splash()
    {
        GameSplash splash = Root("Splash").AddComponent<GameSplash>();
        splash.videoName = "intro.mp4";
        // Must match the name registered for the GameState builder in Register.
        splash.sceneName = "GameState";
        splash._loading = Make("Loading", splash.gameObject);
    }

    static void MainMenu()
    {
        AddSoundManager();
        GameObject canvas = Root("Canvas");
        MainMenuScript menu = canvas.AddComponent<MainMenuScript>();
        menu.PlayerCoins = Label("Coins", canvas);
        menu.play = Make("Play", canvas);
        menu.backButton = Make("Back", canvas, false);
        menu.RemoveAds = Make("RemoveAds", canvas);
        menu.UnlockAllVehicles = Make("UnlockAllVehicles", canvas);
        menu.ModeSelectionScreen = Make("ModeSelection", canvas, false);
        // Index 0 is the police screen and index 1 the gangster screen; both carry the
        // ModeSelection tag, and CarSelectionScreenPolice is the same object as index 0.
        menu.CarSelectionScreen = new[] { "Police", "Gangster" }.Select(m => Make("CarSelection" + m, canvas, false, "ModeSelection")).ToArray();
        menu.CarSelectionScreenPolice = menu.CarSelectionScreen[0];
        menu.UnlockPrice = Make("UnlockPrice", canvas, false);
        menu.CarPrice = Label("CarPrice", menu.UnlockPrice);
        menu.SelectVehicleButton = ButtonObject("Select", canvas).gameObject;
        menu.nextButton = Make("NextCar", canvas);
        menu.PreButton = Make("PreviousCar", canvas, false);
        // Level pages per mode, police first; each gets an unlock-all object and ten level
        // buttons.
        menu.Episode = new[] { Make("LevelsPolice", canvas, false), Make("LevelsGangster", canvas, false) };
        menu.unlockAllLevels = Make("UnlockAllLevels", menu.Episode[0]);
        menu.unlockAllLevelsNext = Make("UnlockAllLevelsGangster", menu.Episode[1]);
        menu.allLevelLocks = LevelButtons(menu, menu.Episode[0], "Police");
        menu.allLevelLocksNext = LevelButtons(menu, menu.Episode[1], "Gangster");
        menu.WatchVideoToPlayBonusLevel = Make("WatchVideoToPlayBonusLevel", canvas);
        menu.PageObj = Make("Pages", canvas);
        // Four page objects under Pages, of which only Page1 starts active.
        for (int i = 1; i <= 4; i++) Make("Page" + i, menu.PageObj, i == 1);
        menu.PrePageButton = Make("PreviousPage", canvas, false);
        menu.NextPageButton = Make("NextPage", canvas);
        menu.Setting = Make("Settings", canvas, false);
        menu.SoundON = Make("SoundOn", menu.Setting);
        menu.SoundOff = Make("SoundOff", menu.Setting);
        menu.MusicON = Make("MusicOn", menu.Setting);
        menu.MusicOFF = Make("MusicOff", menu.Setting);
        menu.rateUs = Make("RateUs", canvas, false);
        menu.AboutDialog = Make("About", canvas, false);
        menu.CoinPackDialog = Make("CoinPacks", canvas, false);
        menu.NotEnoughCoins = Make("NotEnoughCoins", canvas, false);
        menu.LoadingScreen = Make("LoadingScreen", canvas, false);
        menu.LoadingScreen.AddComponent<Loading>();
        menu.MenuMusic = Root("MenuMusic");
        menu.MenuMusic.AddComponent<AudioSource>();
        menu.graggeCamera = Root("GarageCamera", false);
        menu.CurrentGarage = new[] { Root("GaragePolice", false), Root("GarageGangster", false) };
        // Garage cars start at AwayPos, 100 units below GraggePos.
        menu.AwayPos = new Vector3(0, -100, 0);
        menu.GraggePos = Vector3.zero;
        // Five cars per mode, matching VehicleManager's police vehicles 0 to 4 and gangster
        // vehicles 5 to 9.
        menu.GraggeCars = GarageCars(menu.CurrentGarage[0], "Police", menu.AwayPos);
        menu.GraggeCarsGangster = GarageCars(menu.CurrentGarage[1], "Gangster", menu.AwayPos);
    }

    // Ten level buttons of a mode, each with its lock; returns the locks, level 1 first.
    static GameObject[] LevelButtons(MainMenuScript menu, GameObject episode, string mode) => PerLevel(level =>
    {
        // The buttons are named PoliceLevel1 to PoliceLevel10 and GangsterLevel1 to
        // GangsterLevel10, the names that typed commands click.
        GameObject button = Make(mode + "Level" + level, episode);
        LevelButtonController play = button.AddComponent<LevelButtonController>();
        play.menu = menu;
        play.level = level;
        // The lock is a child of its button and starts active; while it is active, Program.Click
        // refuses the button and prints Locked.
        GameObject locked = Make(mode + "Lock" + level, button);
        LockedButtonController controller = locked.AddComponent<LockedButtonController>();
        controller.level = level;
        controller.isScale = true;
        return locked;
    });

    static GameObject[] GarageCars(GameObject garage, string mode, Vector3 away) => Enumerable.Range(1, 5).Select(i =>
    {
        GameObject car = Make(mode + "GarageCar" + i, garage);
        car.transform.localPosition = away;
        return car;
    }).ToArray();

    static void GamePlay()
    {
        // Read once, when the scene is built, so Constant.currentPlayerMode and
        // Constant.Selected_Level must be set before the gameplay scene loads; mode 0 with level 1
        // is the police tutorial.
        bool tutorial = Constant.currentPlayerMode == 0 && Constant.Selected_Level == 1;
        AddSoundManager();
        GameObject mainCamera = Root("MainCamera", true, "MainCamera");
        RCC_Camera followCamera = mainCamera.AddComponent<RCC_Camera>();
        GameObject canvas = Root("Canvas", true, "Menu");
        GamePlayHud hud = canvas.AddComponent<GamePlayHud>();
        hud.isTutorial = tutorial;
        hud._enviorment = Root("Environment", false);
        GameObject controls = Make("CarControls", canvas);
        hud.BulletFireButton = ButtonObject("FireButton", controls).gameObject;
        hud.BulletsEmptyButton = Make("BulletsEmptyButton", controls, false);
        hud.emptyFirBarrel = hud.BulletsEmptyButton.AddComponent<AudioSource>();
        hud.bulletCount = Make("BulletCount", controls);
        // The label is a child of BulletCount because MiniGun_FireScript_Handler finds it with
        // GetComponentInChildren and rewrites it as the counter followed by /100. The text and the
        // counter below both start at 100.
        Label("BulletCountText", hud.bulletCount, "100/100");
        hud.bulletCounter = 100;
        // Neither button is stored on the HUD: the hammer button goes to the HammerHandler of
        // every player car and the rocket button to the launcher.
        Button hammerButton = ButtonObject("HammerHitButton", controls);
        Button rocketButton = ButtonObject("RocketButton", controls);
        rocketButton.gameObject.AddComponent<Image>();
        Make("Flash", rocketButton.gameObject, false).AddComponent<Image>();
        Make("Fill", rocketButton.gameObject).AddComponent<Image>();
        hud.BackMirrorButton = Make("BackMirrorButton", controls);
        hud.BackMirrorButtonTransparent = Make("BackMirrorButtonTransparent", controls, false);
        hud.HealthBar = Make("HealthBar", controls);
        hud.HealthBar.AddComponent<Image>();
        hud._alarmingHealth = Make("LowHealth", controls, false);
        hud.Map = Make("Map", canvas);
        hud._scorePointsText = Label("Score", canvas);
        hud._gtimer = Make("Timer", canvas).AddComponent<GTimer>();
        // Back-reference from the timer to the HUD that owns it.
        hud._gtimer._GameDialogsHandler = hud;
        hud._gtimer.timerLabel = Label("TimerText", hud._gtimer.gameObject);
        hud._gtimer.timerImage = Make("TimerImage", hud._gtimer.gameObject).AddComponent<Image>();
        hud._gtimer.timerBar = Make("TimerBar", hud._gtimer.gameObject).AddComponent<Image>();
        hud.Objectivedialog = Make("ObjectiveDialog", canvas, false);
        hud.Objective = Label("ObjectiveText", hud.Objectivedialog);
        hud.TutorialObjectiveDialog = Make("TutorialObjectiveDialog", canvas, false);
        hud.PauseDialog = Make("PauseDialog", canvas, false);
        hud.LevelComplete = Make("LevelComplete", canvas, false);
        Make("LevelCompletePanel", hud.LevelComplete, false);
        hud.MissionCompleteText = Label("MissionCompleteText", Make("MissionCompletePanel", hud.LevelComplete, false));
        hud.RewardText = Label("RewardText", hud.LevelComplete);
        hud.LevelFail = Make("LevelFail", canvas, false);
        // Two failure panels, car destroyed at index 0 and time over at index 1, both hidden at
        // first.
        hud._levelFailureReason = new[] { Make("CarDestroyed", hud.LevelFail, false), Make("TimeOver", hud.LevelFail, false) };
        hud.WatchVideoToSkipButton = ButtonObject("WatchVideoToSkipButton", hud.LevelFail).gameObject;
        hud.WatchVideoButton = Make("WatchVideoButton", hud.LevelFail);
        hud.rateUs = Make("RateUs", canvas, false);
        hud.LoadingScreen = Make("LoadingScreen", canvas, false);
        hud.LoadingScreen.AddComponent<Loading>();
        // GameplayMusic and _gpMusic are the same two-element array, police at index 0 and
        // gangster at index 1.
        hud.GameplayMusic = hud._gpMusic = new[] { "Police", "Gangster" }.Select(m => Root(m + "Music")).ToArray();
        foreach (GameObject music in hud.GameplayMusic) music.AddComponent<AudioSource>();
        hud._policeSiren = Root("PoliceSiren");
        hud.DaySkyBox = new Material { name = "DaySky" };
        hud.NightSkyBox = new Material { name = "NightSky" };
        // Police level 1 gets 90 seconds and level 10 gets 360; the gangster mode adds 30 to each,
        // from 120 to 390.
        hud._timePerLevel = PerLevel(level => 60f + 30 * level);
        hud._timePerLevelGangster = PerLevel(level => 90f + 30 * level);
        hud._scorePerLevel = PerLevel(level => 10f);
        // The reward is 100 times the level: 100 for level 1, 1000 for level 10.
        hud._levelCompleteReward = PerLevel(level => 100 * level);
        // Index 0 is the police mode (mode 0), index 1 the gangster mode.
        hud._objectiveText = new[] { "Wreck the gangsters' cars before time runs out!", "Wreck the police cars before time runs out!" };
        hud._missionCompleteText = new[] { "The city's gangs are broken!", "The city is yours!" };
        // MiniGun_FireScript_Handler activates these inactive holders when the ammo runs out,
        // which brings the already-active boxes inside them into view.
        hud.BulletBoxes = Enumerable.Range(1, 2).Select(i => BulletBox(i)).ToArray();

        PlayerHandler players = Root("PlayerHandler").AddComponent<PlayerHandler>();
        players._RCC_Camera = followCamera;
        // Spawn point n sits at world x = 20n: (20, 0, 0) for level 1, up to (200, 0, 0) for level
        // 10.
        players._spawnPosition = PerLevel(level => SpawnPoint("Spawn" + level, players.gameObject, new Vector3(20 * level, 0, 0)));
        players._lights = new[] { Make("Light1", players.gameObject, false), Make("Light2", players.gameObject, false) };
        // Five inactive cars, Car1 to Car5, one per vehicle of a mode; all share the single hammer
        // button.
        players._myPlayer = Enumerable.Range(1, 5).Select(i => PlayerCar("Car" + i, players.gameObject, hammerButton)).ToArray();

        // A single garage camera with its animator, one door and one pair of cut-scene cars, all
        // passed to the LevelBaseTask of every level.
        GameObject garageCamera = Root("GarageCamera", false);
        Animator garageAnimation = garageCamera.AddComponent<Animator>();
        GameObject garageDoor = Root("GarageDoor", false);
        GameObject[] cutSceneCars = { Root("CutSceneCar1", false), Root("CutSceneCar2", false) };
        GameObject wirlPool = Root("WirlPool");
        // The whirlpool's own door is a separate child object, not the GarageDoor root given to
        // the levels.
        wirlPool.AddComponent<WirlPoolLevelController>().GarageDoor = Make("WirlPoolGarageDoor", wirlPool);
        hud._LevelLoader = Root("LevelLoader").AddComponent<LevelLoader>();
        // Eleven entries: Math.Max builds both index 0 and index 1 as level 1, so index n holds
        // level n for n from 1 to 10. In the tutorial, only those first two get the tutorial
        // layout.
        hud._LevelLoader.levelsArray = Enumerable.Range(0, 11)
            .Select(level => Level(Math.Max(level, 1), tutorial && level <= 1, garageCamera, garageAnimation, cutSceneCars, garageDoor)).ToArray();

        // Tagged Launcher; the rocket it fires is built with Asset, so it is not one of the
        // scene's roots.
        GameObject launcher = Root("Launcher", true, "Launcher");
        LauncherMechanics_Handler rockets = launcher.AddComponent<LauncherMechanics_Handler>();
        rockets.launcherButton = rocketButton.gameObject;
        rockets.rocketSpawn_Point = Make("RocketSpawn", launcher);
        rockets.fireRocket = launcher.AddComponent<AudioSource>();
        rockets.rocket = Asset("Rocket");
        rockets.rocket.AddComponent<Rigidbody>();
        Solid(rockets.rocket);
        HomingMissile_Launcher missile = rockets.rocket.AddComponent<HomingMissile_Launcher>();
        missile.explosiveDamage = Asset("ExplosionDamage");
        missile.explosion = Asset("Explosion");

        GameObject fallZone = Root("FallZone");
        // A trigger collider, so HitWithDownCollider receives trigger events rather than
        // collisions.
        Solid(fallZone, true);
        fallZone.AddComponent<HitWithDownCollider>();

        // The tutorial root and its two dialogs exist only when the scene is built as the
        // tutorial.
        if (tutorial)
        {
            TutorialScript script = Root("Tutorial").AddComponent<TutorialScript>();
            // The start point is at world (0, 0, -50), where TutorialScript.SetCarPosition places
            // the player.
            script.StartPoint = SpawnPoint("TutorialStart", script.gameObject, new Vector3(0, 0, -50));
            script.CatchBulletsDialogBox = Make("CatchBulletsDialog", canvas, false);
            script.FireBulletsOnCarDialogBox = Make("FireBulletsOnCarDialog", canvas, false);
        }
    }

    static Transform SpawnPoint(string name, GameObject parent, Vector3 position)
    {
        GameObject point = Make(name, parent);
        // A world position, set after parenting, so the placement of the parent does not shift it.
        point.transform.position = position;
        return point.transform;
    }

    static GameObject BulletBox(int number)
    {
        // The holder starts inactive while the box inside it is active, so activating the holder
        // alone shows the box.
        GameObject holder = Root("BulletBoxes" + number, false);
        GameObject box = Make("BulletBox" + number, holder);
        box.AddComponent<bl_MiniMapItem>();
        box.AddComponent<MeshRenderer>();
        Solid(box, true);
        box.AddComponent<BulletBox>();
        return holder;
    }

    static GameObject PlayerCar(string name, GameObject parent, Button hammerButton)
    {
        GameObject car = Make(name, parent, false, "Player");
        car.AddComponent<Rigidbody>();
        Solid(car);
        car.AddComponent<RCC_CarControllerV3>();
        HealthScript health = car.AddComponent<HealthScript>();
        health._playerhealthPerLevel = PerLevel(level => 100f);
        health.SmokeParticle = Make("Smoke", car, false);
        health.BackCameraObject = Make("BackCamera", car, false);
        // The body child has the PlayerC tag and its own solid collider, apart from the car's
        // Player-tagged collider.
        Solid(Make("Body", car, true, "PlayerC"));
        GameObject gun = Make("Gun", car);
        // A trigger, so the OnTriggerEnter and OnTriggerExit of MiniGun_FireScript_Handler track
        // the Enemy-tagged car in range as its target.
        Solid(gun, true);
        gun.AddComponent<MiniGun_FireScript_Handler>().bullets = Make("Bullets", gun, false);
        health.Hammer = Make("Hammer", car);
        Solid(health.Hammer, true);
        health.Hammer.AddComponent<Animator>();
        health.Hammer.AddComponent<HammerHandler>().HammerHitButton = hammerButton;
        return car;
    }

    // A level prefab: its enemies and the LevelBaseTask that counts their waves. The tutorial has
    // one wave of three tasks: the first enemy, the ammo pick-up and the second enemy.
    static Transform Level(int level, bool tutorial, GameObject garageCamera, Animator garageAnimation, GameObject[] cutSceneCars, GameObject garageDoor)
    {
        GameObject root = Asset("Level" + level);
        LevelBaseTask task = root.AddComponent<LevelBaseTask>();
        task.GarageCamera = garageCamera;
        task.GarageCameraAnimation = garageAnimation;
        task.CarAnimation = cutSceneCars;
        task._GarageDoor = garageDoor;
        // A normal level gets Enemy1 to Enemy4, of which only the first two start active; the
        // tutorial gets Enemy1 and Enemy2, both active.
        GameObject[] enemies = Enumerable.Range(1, tutorial ? 2 : 4).Select(i => EnemyCar("Enemy" + i, root, i, tutorial || i <= 2)).ToArray();
        task.EnemyWaves = tutorial ? 1 : 3;
        // On normal levels the counts 2, 1 and 1 add up to the four enemies.
        task.WaveTask = tutorial ? new[] { 3 } : new[] { 2, 1, 1 };
        // Skip(2).Take(1) gives Enemy3 and Skip(3) gives Enemy4, the two cars that start inactive;
        // with the tutorial's two enemies both arrays come out empty.
        task.carsWave2 = enemies.Skip(2).Take(1).ToArray();
        task.carsWave3 = enemies.Skip(3).ToArray();
        return root.transform;
    }

    static GameObject EnemyCar(string name, GameObject level, int number, bool active)
    {
        GameObject enemy = Make(name, level, active, "Enemy");
        // Enemy n sits 10n along x and 30 along z from the level root: Enemy1 at (10, 0, 30),
        // Enemy4 at (40, 0, 30).
        enemy.transform.localPosition = new Vector3(10 * number, 0, 30);
        enemy.AddComponent<Rigidbody>();
        Solid(enemy);
        enemy.AddComponent<RCC_CarControllerV3>();
        enemy.AddComponent<RCC_AICarController>();
        enemy.AddComponent<bl_MiniMapItem>();
        HealthScript health = enemy.AddComponent<HealthScript>();
        health._playerhealthPerLevel = PerLevel(l => 100f);
        health.HealthBar = Make("HealthBar", enemy);
        health.SmokeParticle = Make("Smoke", enemy, false);
        health.Wheel = Make("Wheel", enemy);
        health.Arrow1 = Make("Arrow", enemy);
        // Every enemy carries a child tagged ClosestTarget.
        Make("Target", enemy, true, "ClosestTarget");
        GameObject body = Make("Body", enemy);
        Solid(body);
        // Index i maps to the grid point (i % 3 - 1, i / 3 % 3 - 1, i / 9 - 1), with each
        // coordinate -1, 0 or 1. Magnitude 1 is kept (six points; i = 4 gives (0, 0, -1)), and so
        // is about 1.73 (eight points; i = 0 gives (-1, -1, -1)). The origin (i = 13) and the edge
        // midpoints near 1.41 (i = 1 gives (0, -1, -1)) are dropped, which leaves 14 vertices.
        MeshFilter mesh = body.AddComponent<MeshFilter>();
        // A blank box: its corners and the centres of its faces.
        mesh.mesh = new Mesh
        {
            vertices = Enumerable.Range(0, 27).Select(i => new Vector3(i % 3 - 1, i / 3 % 3 - 1, i / 9 - 1))
                .Where(v => v.magnitude > 0.9f && v.magnitude < 1.1f || v.magnitude > 1.7f).ToArray()
        };
        EnemyDamage damage = enemy.AddComponent<EnemyDamage>();
        damage.useDamage = true;
        // The same MeshFilter that holds the box mesh becomes EnemyDamage's only deformable mesh
        // filter.
        damage.deformableMeshFilters = new[] { mesh };
        return enemy;
    }
}
