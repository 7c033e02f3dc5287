// Stand-in for the game engine's player loop (UnityEngine): frames, coroutines, delayed destroys,
// scene switches, and the host-side calls that the example and the tests use to run frames,
// press keys and deliver contacts. The engine itself offers no such calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static AsyncOperation loading;
        static int frame;
        internal static double time, realtime;
        internal static string sceneName = "";

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        // Prefabs and other assets: never awake, updated or found; Instantiate makes live copies.
        public static void MarkAsset(GameObject asset)
        {
            asset.asset = true;
            asset.Refresh();
        }

        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static IEnumerable<GameObject> SceneRoots =>
            GameObject.all.Where(g => g.transform.parent is null && g.activeInHierarchy).ToArray();

        // Runs one frame: Start, FixedUpdate, Update, coroutines, destroys, then a pending scene switch.
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            realtime += dt;
            keysDown.UnionWith(pressed);
            pressed.Clear();
            MonoBehaviour[] live = GameObject.all.Where(g => g.live).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in live.Where(b => b.isOn && !b.started))
            {
                b.started = true;
                // Start is called and any enumerator it returns is dropped, so an IEnumerator
                // Start never runs its body here. Unity runs such a Start as a coroutine.
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per Step whatever dt is. Unity runs it zero or more
            // times per frame to keep a fixed timestep.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in live.Where(b => b.isOn && b.started)) Call(b, message);
            }
            foreach (Coroutine c in coroutines.Where(c => c.frame < frame && time >= c.resumeAt - 1e-5).ToArray())
            {
                if (coroutines.Contains(c)) Advance(c);
            }
            foreach (var d in destroys.Where(d => time >= d.time - 1e-5).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            keysDown.Clear();
            if (loading != null)
            {
                loading.progress = Math.Max(loading.progress, 0.9f);
                if (loading.allowSceneActivation) Switch();
            }
        }

        static void Switch()
        {
            AsyncOperation operation = loading;
            loading = null;
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent is null && !g.keep).ToArray()) g.DestroyNow();
            sceneName = operation.sceneName;
            if (builders.TryGetValue(sceneName, out Action build)) build();
            else Debug.LogError("Scene '" + sceneName + "' is not registered");
            operation.progress = 1;
            operation.isDone = true;
        }

        internal static AsyncOperation Load(string scene) => loading = new AsyncOperation { sceneName = scene };

        // Contacts as the physics engine reports them: triggers where either collider is one, else collisions.
        public static void Contact(GameObject a, GameObject b, float speed = 10f)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca.isTrigger || cb.isTrigger)
            {
                a.SendMessage("OnTriggerEnter", cb);
                b.SendMessage("OnTriggerEnter", ca);
                return;
            }
            Vector3 normal = (a.transform.position - b.transform.position).normalized;
            Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
            a.SendMessage("OnCollisionEnter", new Collision(b, point, normal, normal * speed));
            b.SendMessage("OnCollisionEnter", new Collision(a, point, -normal, -normal * speed));
        }

        public static void Separate(GameObject a, GameObject b)
        {
            a.SendMessage("OnTriggerExit", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerExit", a.GetComponent<Collider>());
        }

        // Back to a fresh start: no objects, time 0, empty PlayerPrefs. Registered scenes stay.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent is null).ToArray()) g.DestroyNow();
            coroutines.Clear();
            destroys.Clear();
            pressed.Clear();
            loading = null;
            sceneName = "";
            time = realtime = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
        }

        internal static void Call(Behaviour b, string name, object argument = null)
        {
            var key = (b.GetType(), name, argument != null);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length == (argument == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool running;
            try
            {
                running = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                running = false;
            }
            if (!running)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            // Only WaitForSeconds sets a wait. Any other yielded value, including null, an
            // AsyncOperation or another coroutine, resumes on the next Step, whereas Unity waits
            // for the operation or inner coroutine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void StopCoroutines(Behaviour owner) => coroutines.RemoveAll(c => c.owner == owner);

        internal static void Destroy(Object target, float t) => destroys.Add((target, time + t));

        static void DestroyNow(Object target)
        {
            if (target is GameObject g) g.DestroyNow();
            else if (target is Component c && c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                (c as Behaviour)?.Refresh();
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;
    }
}
