// A plain stand-in for the Unity engine, which these machines lack: the frame loop, scenes,
// messages, coroutines, invokes, plain physics and the calls a host makes to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the engine itself does. A host registers scenes and assets, then runs frames.
    /// </summary>
    public static class Engine
    {
        internal const int AssetScene = -2;
        const int None = -3;
        const double Epsilon = 1e-6;

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<int> _loaded = new List<int>();
        static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();
        static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<Tuple<Collider, Collider>> _touching = new HashSet<Tuple<Collider, Collider>>();
        static List<GameObject> _built;
        static int _building = None;
        static int _pendingLoad = -1;
        internal static double now;
        internal static int frame;
        internal static bool clicked;
        internal static System.Random random = new System.Random(0);

        /// <summary>The live objects: scene objects and those made at run time, not assets.</summary>
        public static IEnumerable<GameObject> Objects { get { return _objects.ToArray(); } }

        /// <summary>Adds a scene to the build list; build creates its objects.</summary>
        public static void AddScene(string path, Action build)
        {
            _scenes.Add(new KeyValuePair<string, Action>(path, build));
        }

        /// <summary>Registers an asset for Resources.Load; a GameObject leaves the scenes and the frame loop.</summary>
        public static void AddAsset(string path, Object asset)
        {
            assets[path] = asset;
            var go = asset as GameObject;
            if (go == null) return;
            go.scene = AssetScene;
            foreach (var g in go.Tree()) _objects.Remove(g);
        }

        /// <summary>Holds a key down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>Clicks the mouse at a screen point (y up from the bottom) in the next frame.</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            clicked = true;
        }

        /// <summary>Forgets every object, scene, asset, saved value and pending work.</summary>
        public static void Reset()
        {
            foreach (var go in _objects.Concat(assets.Values.OfType<GameObject>()).SelectMany(g => g.Tree()).ToArray())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            _objects.Clear();
            _scenes.Clear();
            _loaded.Clear();
            _operations.Clear();
            _destroys.Clear();
            assets.Clear();
            keys.Clear();
            _touching.Clear();
            _pendingLoad = -1;
            now = 0;
            frame = 0;
            clicked = false;
            random = new System.Random(0);
            PlayerPrefs.values.Clear();
            Application.ClearQuitting();
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float seconds)
        {
            frame++;
            now += seconds;
            Time.deltaTime = seconds;
            foreach (var m in Running().OfType<MonoBehaviour>())
            {
                if (m.started || !m.running) continue;
                m.started = true;
                // Send discards the method's return value, so the body of a Start declared as
                // IEnumerator never runs here. Unity runs such a Start as a coroutine.
                Send(m, "Start");
            }
            // Physics steps once per frame with the frame's length, and no FixedUpdate is sent.
            // Unity steps physics and FixedUpdate at a fixed timestep, zero or more times a frame.
            Physics(seconds);
            SendAll("Update");
            foreach (var m in _objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
            {
                RunInvokes(m);
                foreach (var co in m.coroutines.ToArray())
                {
                    if (!co.done && co.Ready && m.coroutines.Contains(co)) co.Step();
                }
                m.coroutines.RemoveAll(c => c.done);
            }
            SendAll("LateUpdate");
            // OnGUI is sent once per frame, whereas Unity calls it once for each GUI event, such
            // as layout and repaint.
            SendAll("OnGUI");
            EndOfFrame();
        }

        internal static IEnumerable<Behaviour> Running()
        {
            return _objects.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Behaviour>().ToArray()).Where(b => b.running);
        }

        static void SendAll(string message)
        {
            foreach (var b in Running())
            {
                var m = b as MonoBehaviour;
                if (b.running && (m == null || m.started)) Send(b, message);
            }
        }

        static void RunInvokes(MonoBehaviour m)
        {
            foreach (var inv in m.invokes.ToArray())
            {
                while (!m.destroyed && m.invokes.Contains(inv) && Due(inv.due))
                {
                    if (inv.rate > 0) inv.due += inv.rate;
                    else m.invokes.Remove(inv);
                    Send(m, inv.name);
                }
            }
        }

        static void EndOfFrame()
        {
            foreach (var d in _destroys.Where(d => Due(d.Value)).ToArray())
            {
                _destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (_pendingLoad >= 0)
            {
                var index = _pendingLoad;
                _pendingLoad = -1;
                foreach (var go in _objects.Where(g => g.parentObject == null).ToArray()) DestroyNow(go);
                _loaded.Clear();
                _operations.Clear();
                LoadNow(index);
            }
            else if (_operations.Count > 0)
            {
                var op = _operations[0];
                // An operation's progress goes from 0 to 0.5 at one end of frame, and at the next
                // its work runs and progress becomes 1. Only one operation advances at a time,
                // while Unity's progress follows the actual loading.
                if (op.progress < 0.5f)
                {
                    op.progress = 0.5f;
                }
                else
                {
                    _operations.RemoveAt(0);
                    op.work();
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            keys.Clear();
            clicked = false;
        }

        internal static void LoadScene(int index)
        {
            _pendingLoad = index;
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            return Queue(() => LoadNow(index));
        }

        internal static AsyncOperation UnloadSceneAsync(int index)
        {
            return Queue(() =>
            {
                _loaded.Remove(index);
                foreach (var go in _objects.Where(g => g.parentObject == null && g.scene == index).ToArray()) DestroyNow(go);
            });
        }

        static AsyncOperation Queue(Action work)
        {
            var op = new AsyncOperation { work = work };
            _operations.Add(op);
            return op;
        }

        internal static int GetBuildIndex(string path)
        {
            return _scenes.FindIndex(s => s.Key == path);
        }

        /// <summary>Builds the scene, then wakes its objects, so Awake sees the whole scene.</summary>
        static void LoadNow(int index)
        {
            _loaded.Add(index);
            _built = new List<GameObject>();
            _building = index;
            try
            {
                _scenes[index].Value();
            }
            finally
            {
                _building = None;
            }
            foreach (var go in _built) ActivateObject(go);
        }

        internal static void Created(GameObject go)
        {
            go.scene = _building != None ? _building : _loaded.Count > 0 ? _loaded[0] : -1;
            _objects.Add(go);
            if (_building != None) _built.Add(go);
        }

        internal static void Activate(GameObject root)
        {
            foreach (var go in root.Tree()) ActivateObject(go);
        }

        static void ActivateObject(GameObject go)
        {
            foreach (var c in go.components.ToArray()) ActivateComponent(c);
        }

        /// <summary>Awake once, then OnEnable, for a component on a live object that is active.</summary>
        internal static void ActivateComponent(Component c)
        {
            if (_building != None || c.destroyed || !c.gameObject.IsLive || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.enabled && !b.running && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.running = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Deactivate(Component c, bool stopCoroutines)
        {
            var b = c as Behaviour;
            if (b == null || !b.running) return;
            b.running = false;
            var m = b as MonoBehaviour;
            if (m != null && stopCoroutines) m.coroutines.Clear();
            Send(b, "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            _destroys.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                if (go.parentObject != null) go.parentObject.children.Remove(go);
                var tree = go.Tree().ToArray();
                foreach (var comp in tree.SelectMany(g => g.components).ToArray()) Deactivate(comp, true);
                foreach (var comp in tree.SelectMany(g => g.components).ToArray()) Finish(comp);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    _objects.Remove(g);
                }
            }
            else if (c != null)
            {
                Deactivate(c, true);
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Finish(Component c)
        {
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            var m = c as MonoBehaviour;
            if (m != null) m.invokes.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = type.FullName + "." + name + "/" + parameters;
            MethodInfo method;
            if (!_methods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters));
                }
                _methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a message by name, private ones too; an exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var method = FindMethod(c.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            // Only the exception's type and message are logged, without the stack trace that Unity
            // prints.
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }

        /// <summary>Gives null serialized lists and arrays an empty value, as the engine's serializer does.</summary>
        internal static void InitFields(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        /// <summary>Copies serialized fields; references to the original's parts point at the copy's.</summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value == null || value is string || value.GetType().IsValueType) return value;
            var type = value.GetType();
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>Falling bodies, then OnTriggerEnter for boxes that begin to overlap where one is a trigger.</summary>
        static void Physics(float seconds)
        {
            var live = _objects.ToArray().Where(g => g.activeInHierarchy).ToArray();
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody>()))
            {
                if (body.useGravity) body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * seconds;
                body.transform.position = body.transform.position + body.velocity * seconds;
            }
            var colliders = live.SelectMany(g => g.components.OfType<Collider>()).OrderBy(c => c.id).ToArray();
            var touching = new HashSet<Tuple<Collider, Collider>>();
            var entered = new List<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = Tuple.Create(colliders[i], colliders[j]);
                    if (!colliders[i].Overlaps(colliders[j])) continue;
                    touching.Add(pair);
                    // Here a pair counts as entered whenever either side is a trigger. Unity also
                    // needs a Rigidbody on one side, and it sends stay and exit messages, which
                    // are never sent here.
                    if (!_touching.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) entered.Add(pair);
                }
            }
            _touching = touching;
            foreach (var pair in entered)
            {
                SendTrigger(pair.Item1, pair.Item2);
                SendTrigger(pair.Item2, pair.Item1);
            }
        }

        static void SendTrigger(Collider self, Collider other)
        {
            foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (m.running) Send(m, "OnTriggerEnter", other);
            }
        }

        internal static bool Due(double time)
        {
            return now >= time - Epsilon;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action work;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>A running routine: a stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal readonly string name;
        internal bool done;
        int _frame;
        double _until;
        AsyncOperation _operation;
        Coroutine _other;

        internal Coroutine(IEnumerator routine, string name)
        {
            _stack.Push(routine);
            this.name = name;
        }

        internal bool Ready
        {
            get
            {
                if (_operation != null) return _operation.isDone;
                if (_other != null) return _other.done;
                return Engine.frame > _frame && Engine.Due(_until);
            }
        }

        internal void Step()
        {
            while (!done && _stack.Count > 0)
            {
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    break;
                }
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator)
                {
                    _stack.Push((IEnumerator)current);
                    continue;
                }
                _frame = Engine.frame;
                var wait = current as WaitForSeconds;
                _until = wait == null ? 0 : Engine.now + wait.seconds;
                _operation = current as AsyncOperation;
                _other = current as Coroutine;
                return;
            }
            done = true;
        }
    }
}
