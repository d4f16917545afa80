// Stand-in for the Unity engine (UnityEngine), which is not on this machine: not the engine,
// only the members that the game's scripts call, doing what the engine does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private bool destroyed;

        public static void Destroy(Object obj)
        {
            // Marks the object destroyed at once, so it equals null straight away; Unity destroys
            // it only after the current Update loop.
            obj.destroyed = true;
        }

        internal virtual bool IsAlive()
        {
            return !destroyed;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || !x.IsAlive();
            bool yNull = y is null || !y.IsAlive();
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        // Makes the component and calls its Awake, as Unity does when a component is added.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Only Awake runs; Unity also calls OnEnable here and calls Start before the object's
            // first Update.
            if (awake != null) { awake.Invoke(component, null); }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool IsAlive()
        {
            return base.IsAlive() && (gameObject is null || gameObject.IsAlive());
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine to its end: sleeps for each WaitForSeconds, runs each yielded routine in turn.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Blocks until the routine ends, where Unity returns at the first yield and resumes
            // the routine on later frames; any other yielded value, null included, goes straight
            // on instead of waiting a frame.
            while (routine.MoveNext())
            {
                if (routine.Current is WaitForSeconds wait) { Thread.Sleep(TimeSpan.FromSeconds(wait.seconds)); }
                else if (routine.Current is IEnumerator inner) { StartCoroutine(inner); }
            }
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return prefs.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }

        public static void Save()
        {
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public enum DeviceOrientation
    {
        LandscapeRight
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
