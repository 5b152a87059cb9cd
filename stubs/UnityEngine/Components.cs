// A plain stand-in for the Unity engine, which these machines lack: the built-in components and
// assets the game uses (Camera, Rigidbody, Collider, Animator, audio, particles, text and sprites).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Engine.Running().OfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        /// <summary>World x and y are taken as screen pixels.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    /// <summary>Falls under gravity each frame; angularVelocity is kept only.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    /// <summary>A box around its transform's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2
                && System.Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2
                && System.Math.Abs(a.z - b.z) < (size.z + other.size.z) / 2;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>No animation runs here, so a trigger has nothing to start.</summary>
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { _bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>There is no sound device: playing does nothing.</summary>
        public void Play() { }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class ParticleSystem : Component { }

    public class Canvas : Behaviour { }

    /// <summary>No raycaster runs here: blocksRaycasts is only kept.</summary>
    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
