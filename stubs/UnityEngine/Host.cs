// The host part of the Unity stand-in, not Unity API: what the Unity player does around the game.
// It registers scene builders, loads scenes, runs frames, sets the screen and the next frame's
// touches and keys, and tells whether Quit was called.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool quit;
        static Touch[] nextTouches = new Touch[0];
        static KeyCode[] nextKeys = new KeyCode[0];

        // Every line the stand-ins print, also written to standard output.
        public static readonly List<string> Output = new List<string>();
        public static bool QuitCalled { get { return quit; } }
        // Stand-ins of plug-ins that keep state of their own clear it here on Reset.
        public static event Action Resetting;

        public static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        // Loads a scene now, as Application.LoadLevel does at the end of a frame.
        public static void LoadScene(string name)
        {
            Application.levelToLoad = null;
            Print("scene loaded: " + name);
            Engine.Load(scenes[name]);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetInput(Touch[] touches, params KeyCode[] keys)
        {
            nextTouches = touches ?? new Touch[0];
            nextKeys = keys;
        }

        public static void Frame()
        {
            Input.current = nextTouches;
            Input.keys = nextKeys;
            nextTouches = new Touch[0];
            nextKeys = new KeyCode[0];
            Engine.Frame();
            if (Application.levelToLoad != null) LoadScene(Application.levelToLoad);
        }

        // Back to a process just started: no objects, time 0, no saved preferences.
        public static void Reset()
        {
            Engine.Clear();
            Application.levelToLoad = null;
            Time.timeScale = 1;
            Time.realtimeSinceStartup = 0;
            PlayerPrefs.DeleteAll();
            SetScreen(1920, 1080);
            SetInput(null);
            quit = false;
            Output.Clear();
            Resetting?.Invoke();
        }
    }
}
