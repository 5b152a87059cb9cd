// A plain stand-in for the Unity engine, which these machines lack: the object model the game's
// scripts run on (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int _lastId;
        internal readonly int id = ++_lastId;
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object equals null and is false, as in the engine.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored in this stub, unlike Unity, which gives the clone
            // that rotation; only the position is applied.
            return Clone(original, null, position);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation is ignored here too, where Unity applies it. The position is set after
            // parenting, so it is taken as a world position, as in Unity.
            return Clone(original, parent, position);
        }

        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CloneTree(map);
            foreach (var pair in map)
            {
                if (pair.Key is Component) Engine.CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            Engine.Activate(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.Destroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentObject;
        internal int scene;
        bool _active = true;

        public string tag = "Untagged";

        /// <summary>
        /// Listing typeof(RectTransform) makes the object's transform a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.Created(this);
            foreach (var type in components.Where(c => c != typeof(RectTransform))) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (parentObject == null || parentObject.activeInHierarchy); } }

        /// <summary>The scene of the object's root.</summary>
        internal int Scene { get { return parentObject == null ? scene : parentObject.Scene; } }
        internal bool IsLive { get { return !destroyed && Scene != Engine.AssetScene; } }

        internal IEnumerable<GameObject> Tree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++) list.InsertRange(i + 1, list[i].children);
            return list;
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            if (value)
            {
                Engine.Activate(this);
            }
            else
            {
                foreach (var go in Tree())
                {
                    foreach (var c in go.components.ToArray()) Engine.Deactivate(c, true);
                }
            }
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.InitFields(c);
            Attach(c);
            if (activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var go = this; go != null; go = go.parentObject)
            {
                var c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy._active = _active;
            copy.tag = tag;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.eulerAngles = transform.eulerAngles;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (var child in children)
            {
                var childCopy = child.CloneTree(map);
                childCopy.parentObject = copy;
                copy.children.Add(childCopy);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool running;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value) Engine.ActivateComponent(this);
                else Engine.Deactivate(this, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Invocation> invokes = new List<Invocation>();

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Engine.FindMethod(GetType(), methodName, -1);
            var args = method.GetParameters().Length == 0 ? new object[0] : new[] { value };
            return StartCoroutine((IEnumerator)method.Invoke(this, args), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var co = new Coroutine(routine, methodName);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines.Where(c => c.name == methodName).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new Invocation { name = methodName, due = Engine.now + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { name = methodName, due = Engine.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }
    }

    internal class Invocation
    {
        public string name;
        public double due;
        public float rate;
    }

    public class Transform : Component
    {
        Vector3 _local;
        internal Vector3 eulerAngles;

        internal Transform() { }

        public Vector3 localPosition { get { return _local; } set { _local = value; } }

        /// <summary>
        /// In this stub a world position is only the sum of the parents' local positions, while
        /// Unity also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? _local : parent.position + _local; }
            set { _local = parent == null ? value : value - parent.position; }
        }

        public Transform parent { get { return gameObject.parentObject == null ? null : gameObject.parentObject.transform; } }
        public int childCount { get { return gameObject.children.Count; } }

        public Transform GetChild(int index)
        {
            return gameObject.children[index].transform;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            var go = gameObject;
            if (go.parentObject != null)
            {
                go.scene = go.Scene;
                go.parentObject.children.Remove(go);
            }
            go.parentObject = parent == null ? null : parent.gameObject;
            if (parent != null) parent.gameObject.children.Add(go);
            if (worldPositionStays) position = world;
        }

        public void SetAsLastSibling()
        {
            if (gameObject.parentObject == null) return;
            var siblings = gameObject.parentObject.children;
            siblings.Remove(gameObject);
            siblings.Add(gameObject);
        }

        public void Rotate(Vector3 eulers)
        {
            // In this stub the Euler angles are just added component by component, while Unity
            // composes the rotation as a quaternion, in local space by default.
            eulerAngles = eulerAngles + eulers;
        }

        /// <summary>No rotation is modelled, so both spaces move the same way.</summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + translation;
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }
    }

    public enum Space { World, Self }
}
