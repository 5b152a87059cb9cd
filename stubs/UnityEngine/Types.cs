// A plain stand-in for the Unity engine, which these machines lack: values, static services
// (Debug, PlayerPrefs, Resources, Input, GUI, Screen, Application, Time, Random) and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }

        internal bool Contains(float px, float py) { return px >= x && px < x + width && py >= y && py < y + height; }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
    }

    public static class Random
    {
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return Engine.random.Next(min, max); }

        /// <summary>Both ends are included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)(Engine.random.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Writes to the console; errors are marked.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// The context object is dropped in this stub, while Unity uses it to link the message to
        /// that object in the editor.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
    }

    /// <summary>Kept for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
    }

    /// <summary>Loads the assets a host registers with Engine.AddAsset.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Engine.assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            var asset = Load(path);
            var go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : asset as T;
        }
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host stops.</summary>
        public static event Action quitting;

        public static string streamingAssetsPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets"); } }

        public static void Quit()
        {
            if (quitting != null) quitting();
        }

        internal static void ClearQuitting() { quitting = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed at 800 by 600 in this stub, unlike Unity, which reports the
        /// current screen or window size in pixels.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class GUI
    {
        /// <summary>
        /// The colour starts with all components at zero (transparent black) in this stub, while
        /// Unity's GUI.color starts as white.
        /// </summary>
        public static Color color { get; set; }

        /// <summary>True in the frame the host clicks inside the rect (GUI space, y down from the top).</summary>
        public static bool Button(Rect position, string text)
        {
            return Engine.clicked && position.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow,
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
