// Stand-in for the Unity engine: PlayerPrefs (in memory), Application, Screen, QualitySettings,
// Resources, Input, Debug and HideInInspector, as plain state that the Host sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(int index) { Load(index.ToString()); }
        public static void LoadLevel(string name) { Load(name); }

        /// <summary>
        /// This only records and prints the request. No scene is torn down or built, and
        /// loadedLevel keeps the value Host.Reset gave it. Unity replaces the scene and updates
        /// loadedLevel.
        /// </summary>
        static void Load(string level)
        {
            Host.LevelRequested = level;
            Console.WriteLine("LoadLevel " + level);
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class QualitySettings
    {
        public static int pixelLightCount = 4;
    }

    public static class Resources
    {
        // The host's assets are the templates kept in its scene, found by name.
        public static Object Load(string path) { return Host.objects.Find(o => o.name == path); }
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
