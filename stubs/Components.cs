// Stand-in for the game engine's plain data components (UnityEngine, UnityEngine.UI): bodies,
// colliders, contacts, animators, audio sources, materials, meshes and the UI text, image and
// button. Nothing is simulated, drawn or heard; they hold the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;

        /// <summary>
        /// This stub sets the position at once; Unity's MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        internal Collision(GameObject other, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point, normal = normal } };
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts { get; }
        public Vector3 relativeVelocity { get; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string state { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void Play(string stateName) => state = stateName;
        public void StopPlayback() => state = null;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Mesh : Object
    {
        Vector3[] stored = new Vector3[0];

        public Vector3[] vertices
        {
            get => (Vector3[])stored.Clone();
            set => stored = (Vector3[])value.Clone();
        }

        /// <summary>
        /// Both recalculate methods are empty in this stub, so normals and bounds never follow
        /// changes to the vertices; Unity recomputes them from the vertices.
        /// </summary>
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
