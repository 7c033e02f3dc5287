using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the first scene, runs frames at a fixed step and turns typed lines into
/// clicks, waits, key presses, contacts and looks. Saves PlayerPrefs at the end, as the engine does
/// on quit.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        Wait(2);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("Not understood: " + line + " (" + e.Message + ")");
            }
        }
        PlayerPrefs.Save();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            EngineHost.Step(FrameTime);
        }
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "look":
                Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
                foreach (GameObject root in EngineHost.SceneRoots) Look(root.transform, "");
                break;
            case "key":
                EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "hit":
                EngineHost.Contact(Named(words[1]), Named(words[2]), words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 10f);
                break;
            case "leave":
                EngineHost.Separate(Named(words[1]), Named(words[2]));
                break;
            default:
                Click(words[0], words[1], words.Length > 2 ? words[2] : null);
                break;
        }
        // Input and contacts arrive within a frame; the frame then runs.
        if (words[0] != "look" && words[0] != "wait") EngineHost.Step(FrameTime);
    }

    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("No active object " + name);

    /// <summary>
    /// A click: calls the public method on the named active object's component. The argument is an
    /// int, or the name of an object whose component the method takes.
    /// </summary>
    public static void Click(string objectName, string method, string argument = null)
    {
        GameObject target = GameObject.Find(objectName);
        // A lock that shows lies over its button and takes the touch.
        if (target != null && Enumerable.Range(0, target.transform.childCount).Select(target.transform.GetChild)
            .Any(c => c.gameObject.activeSelf && c.GetComponent<LockedButtonController>() != null))
        {
            Console.WriteLine("Locked: " + objectName);
            return;
        }
        MonoBehaviour component = target?.GetComponents<MonoBehaviour>().FirstOrDefault(c => Method(c, method, argument) != null);
        if (component == null)
        {
            Console.WriteLine("Nothing to click: " + objectName + " " + method);
            return;
        }
        MethodInfo m = Method(component, method, argument);
        try
        {
            m.Invoke(component, argument == null ? null : new[] { Argument(m.GetParameters()[0].ParameterType, argument) });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    static MethodInfo Method(MonoBehaviour component, string name, string argument) =>
        component.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (argument == null ? 0 : 1));

    static object Argument(Type type, string text) =>
        int.TryParse(text, out int number) ? Convert.ChangeType(number, type) : Named(text).GetComponent(type);

    static void Look(Transform t, string indent)
    {
        Text text = t.GetComponent<Text>();
        Console.WriteLine(indent + t.name + (text != null ? " \"" + text.text + "\"" : "") + (t.GetComponent<Button>()?.interactable == false ? " (disabled)" : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) Look(t.GetChild(i), indent + "  ");
        }
    }
}
