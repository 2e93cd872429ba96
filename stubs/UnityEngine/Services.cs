// Stand-in for Unity's device and service classes (UnityEngine): time, input, screen, application,
// logging, saved preferences, sound, resources, the animator and the script attributes. Values come
// from the host (Host.cs); what a phone would show or play is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float time { get { return (float)Engine.time; } }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static KeyCode[] keys = new KeyCode[0];
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Application
    {
        internal static string levelToLoad;
        /// <summary>
        /// Fixed answers: always an Android player outside the editor with English as its language,
        /// where Unity reports the device and language it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// Only stores the name; Unity loads the named scene.
        /// </summary>
        public static void LoadLevel(string name) { levelToLoad = name; }
        public static void OpenURL(string url) { Host.Print("open URL: " + url); }
        public static void Quit() { Host.Print("quit"); Host.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("log: " + message); }
        public static void LogWarning(object message) { Host.Print("warning: " + message); }
        public static void LogError(object message) { Host.Print("error: " + message); }
    }

    // Editor drawing is not rebuilt: Gizmos draws nothing.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // Kept in memory for the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public void PlayOneShot(AudioClip clip) { if (!mute) Host.Print("play sound: " + clip.name); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Reads Resources/<path>.txt beside the build output.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only a TextAsset read from a .txt file loads; any other type gives null, where Unity
            // loads any asset type kept in a Resources folder.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    // Keeps its speed and the triggers and bools set on it.
    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed { get; set; } = 1;
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// Triggers stay set until ResetTrigger and count as true here; Unity's animator clears a
        /// trigger once a transition uses it.
        /// </summary>
        public bool GetBool(string name) { return triggers.Contains(name) || bools.TryGetValue(name, out bool v) && v; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
