// Stand-in for the Unity engine's value types and static services: only what the game's scripts
// call. PlayerPrefs are kept in a file in the data folder; OpenURL and Debug.Log print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public enum TextAnchor { LowerCenter }

    public enum KeyCode { Escape, M }

    public enum TouchPhase { Began }

    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Camera : Behaviour
    {
    }

    /// <summary>A trigger prints the object and the trigger: there is no renderer to play it.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Debug.Log(gameObject.name + " animation: " + name);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// Always 800 here, where Unity reports the real screen width.
        /// </summary>
        public static int width { get { return 800; } }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.Keys.Contains(key);
        }

        public static Touch[] touches
        {
            get { return Engine.Touches.ToArray(); }
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer here, where Unity reports the platform that runs the game.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Kept as "key&lt;TAB&gt;value" lines in PlayerPrefs.txt in the data folder.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        private static string Path
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(Path, Values.Select(v => v.Key + "\t" + v.Value));
        }

        internal static void Load()
        {
            Values.Clear();
            if (File.Exists(Path))
            {
                foreach (var line in File.ReadAllLines(Path).Where(l => l.Contains('\t')))
                {
                    var tab = line.IndexOf('\t');
                    Values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>An integer from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return Source.Next(min, max);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns nothing here, where Unity starts the unload and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Only so that the screens' "using UnityEngine.UI" resolves.</summary>
    public class Text : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Only so that the screens' "using UnityEngine.EventSystems" resolves.</summary>
    public class EventSystem : MonoBehaviour
    {
    }
}
