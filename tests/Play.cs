using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: a fresh start, the example's scenes, frames, and its typed
/// lines for clicks, keys and contacts.
/// </summary>
static class Play
{
    static StringWriter console;

    // The game's statics as a new process starts them.
    static readonly (FieldInfo field, object value)[] statics = typeof(Constant).Assembly.GetTypes()
        .Where(t => t.Namespace?.StartsWith("UnityEngine") != true && !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    public static string Console => console.ToString();
    public static string Scene => SceneManager.GetActiveScene().name;

    // A fresh start: no objects, an empty save and the game's statics at their first values.
    public static void Fresh()
    {
        EngineHost.Reset();
        foreach (var (field, value) in statics) field.SetValue(null, value);
        BackStack.stack.Clear();
        Scenes.Register();
        System.Console.SetOut(console = new StringWriter());
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(0.04f);
    }

    // A gameplay level, loaded as the menu leaves it: the mode, the level and the saved progress.
    public static GamePlayHud Level(int mode, int level, int unlocked = 1, int car = 0)
    {
        Fresh();
        PlayerPrefs.SetInt("SELECTED_LEVEL", level);
        PlayerPrefs.SetInt("VehicleSelected", car);
        Constant.currentPlayerMode = mode;
        Constant.Selected_Level = level;
        Constant.currentLevel = Constant.currentLevelGangster = unlocked;
        Load(Constant.GameplayScreen);
        Run(0.3f);
        return Get<GamePlayHud>();
    }

    // A level whose objective the player closed: timer running, enemies out.
    public static GamePlayHud Started(int mode, int level, int unlocked = 1)
    {
        GamePlayHud hud = Level(mode, level, unlocked);
        Do("Canvas CloseObjectiveDialog");
        Run(0.04f);
        return hud;
    }

    // The menu on a save as a first run writes it (coins and the police level), or with both
    // modes' progress past level 1.
    public static MainMenuScript Menu(int coins = 1000, int level = 1)
    {
        Fresh();
        PlayerPrefs.SetInt(Constant.PlayerCoins, coins);
        PlayerPrefs.SetInt(Constant.level, level);
        if (level > 1) PlayerPrefs.SetInt(Constant.levelGangster, level);
        Load(Constant.HomeScreen);
        return Get<MainMenuScript>();
    }

    public static void Run(float seconds) => Program.Wait(seconds);

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Execute(line);
    }

    public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject Go(string name) => GameObject.Find(name);

    public static bool Shown(string name) => Go(name) != null;

    public static HealthScript Health(string name) => Go(name).GetComponent<HealthScript>();
}
