// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms, with the engine's lifecycle rules. No rendering, physics or audio;
// the host (EngineHost) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null and reads as false, as in the engine.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj, float t = 0) => EngineHost.Destroy(obj, t);

        public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);

        /// <summary>
        /// Sets the flag on any game object, and it does so without the warning Unity logs for
        /// objects that are not roots. A scene switch reads the flag only on root objects, so a
        /// flagged child is still destroyed with its root.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = original is GameObject g ? g.transform : (original as Component).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>().Where(c => c is not Transform))
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                                      System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(c, Remap(field.GetValue(c), map));
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(source.activeSelf);
            return (T)map[original];
        }

        // References inside the copied hierarchy point at the copies; meshes are copied per filter.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is Mesh mesh) return new Mesh { vertices = mesh.vertices };
            if (value is Object[] array)
            {
                var result = (Object[])array.Clone();
                for (int i = 0; i < result.Length; i++) result[i] = (Object)Remap(result[i], map);
                return result;
            }
            return value;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
            clone.SetActive(parent != null && source.activeSelf);
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => c is not Transform))
            {
                var copy = (Component)c.Copy();
                if (copy is Behaviour b) b.awoken = b.started = b.isOn = false;
                clone.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        // Scene objects in creation order; assets are marked and never awake, updated or found.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset, live = true;
        bool active = true;

        public string tag = "Untagged";

        /// <summary>
        /// Of the component types, only RectTransform is checked, and it only decides which kind of
        /// transform is made. Unity adds every listed component, but here the other types are
        /// ignored.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            all.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy =>
            !destroyed && !asset && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        // Delivers Awake, OnEnable and OnDisable where the object's state in the hierarchy changed.
        internal void Refresh()
        {
            bool on = activeInHierarchy;
            if (on != live)
            {
                live = on;
                foreach (Behaviour b in components.OfType<Behaviour>().ToArray()) b.Refresh();
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Refresh();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// This method and GetComponentsInChildren also search children on inactive game objects.
        /// Unity's overloads without includeInactive skip components on inactive game objects.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (t.gameObject.GetComponent<T>() is T found) return found;
            }
            return default;
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// When no behaviour has a method of that name, nothing happens. Unity's default
        /// RequireReceiver option logs an error in that case.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) EngineHost.Call(b, methodName, value);
        }

        /// <summary>
        /// The name is compared as a whole, so a path with '/' matches only an object named with
        /// that exact text. Unity reads such a string as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>
        /// Destroying sends OnDisable through Refresh but never sends OnDestroy, unlike Unity. It
        /// happens at once for the whole subtree: each descendant is flagged, removed from the
        /// scene list and has its components flagged.
        /// </summary>
        internal void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            Refresh();
            foreach (Transform t in transform.GetComponentsInChildren<Transform>())
            {
                t.gameObject.destroyed = true;
                all.Remove(t.gameObject);
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started, isOn;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                enabledValue = value;
                Refresh();
            }
        }

        internal void Refresh()
        {
            if (gameObject.live && !awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake");
            }
            bool on = gameObject.live && enabledValue && !destroyed;
            if (!gameObject.live || destroyed) EngineHost.StopCoroutines(this);
            if (on == isOn) return;
            isOn = on;
            EngineHost.Call(this, on ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeLater(methodName, time));

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            EngineHost.Call(this, methodName);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent is null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parent is null ? point : parent.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void LookAt(Transform target)
        {
            if (target != null) rotation = Quaternion.LookRotation(target.position - position);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            gameObject.Refresh();
        }

        public Transform GetChild(int index) => children[index];

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null);
        }

        public bool IsChildOf(Transform other) => this == other || (parent is not null && parent.IsChildOf(other));
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is only a stored value. Unlike in Unity, setting it does not move the transform's
        /// localPosition.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
    }
}
