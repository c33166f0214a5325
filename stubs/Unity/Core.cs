// Stand-in for the Unity engine (UnityEngine): Debug, Application, PlayerPrefs, Resources, Input,
// Screen, Random and the attributes the scripts use, as Unity documents them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public enum SystemLanguage { Chinese, English, Russian, ChineseSimplified, ChineseTraditional }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        static string lang = Environment.GetEnvironmentVariable("LANG") ?? "";

        /// <summary>From the LANG setting: ru is Russian, zh is Chinese, anything else English.</summary>
        public static SystemLanguage systemLanguage { get; set; } =
            lang.StartsWith("ru") ? SystemLanguage.Russian : lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;

        /// <summary>
        /// Fixed to Android unless the host sets it; Unity's property is read-only and reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Kept in the file that the host names, in memory when none is named.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string path;

        /// <summary>Not a Unity API: the host names the file, or null to keep them in memory.</summary>
        public static void UseFile(string file)
        {
            path = file;
            store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }

        static void Save()
        {
            // Every change is written to the file at once, whereas Unity writes preferences to
            // disk only on PlayerPrefs.Save or when the application quits.
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0) => store.Ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => store.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            store.Strings.Remove(key);
            store.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            store.Ints.Remove(key);
            store.Strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            store.Ints.Remove(key);
            store.Strings.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.Resources.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    public static class Input
    {
        static Vector3 lastPosition;

        public static Vector3 mousePosition => Engine.Fingers.Count > 0 ? lastPosition = Engine.Fingers[0] : lastPosition;
        public static bool GetMouseButton(int button) => button == 0 && Engine.Fingers.Count > 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.MouseDownThisFrame;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 unless the host sets them; in Unity both are read-only and follow
        /// the real screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, while Unity's float Range
        /// includes both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Placeholder: PhysicsBall imports this namespace and calls nothing in it.</summary>
    internal static class Namespace { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Placeholder: Ball and UITouch import this namespace and call nothing in it.</summary>
    internal static class Namespace { }
}
