// Stand-in for the game engine's runtime services (UnityEngine): time, saved preferences, input,
// scene loading, the console and the application calls the scripts make. Movies, URLs and ads
// are written to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)EngineHost.realtime;
    }

    public static class PlayerPrefs
    {
        // The file that Save writes and the next start reads, one "key<TAB>i|s<TAB>value" line each.
        public static string path = "playerprefs.txt";
        static readonly Dictionary<string, object> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1] == "i" ? (object)int.Parse(p[2]) : p[2])
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() =>
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }

    public static class Application
    {
        public static string loadedLevelName => EngineHost.sceneName;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Debug.Log("Movie " + path);
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns nothing, whereas Unity's version returns an AsyncOperation for
        /// the unload.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Name and path both give the scene name as passed to the load. In Unity, path is the
        /// asset path and name is the file name without its extension.
        /// </summary>
        public string name => path;
        public string path { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.Load(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.Load(sceneName);

        public static Scene GetActiveScene() => new Scene { path = EngineHost.sceneName };

        /// <summary>
        /// The index is ignored and the active scene is returned, unlike Unity, which throws for an
        /// index outside the loaded scenes.
        /// </summary>
        public static Scene GetSceneAt(int index) => GetActiveScene();
    }
}

// Imported by the scripts; nothing of them is used.
namespace UnityEngine.Advertisements
{
}

namespace UnityEngine.Purchasing
{
}
