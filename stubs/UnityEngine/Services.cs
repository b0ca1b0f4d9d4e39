// Plain stand-in for the Unity engine: Time, Application, Input, Resources, PlayerPrefs and the
// attributes, written for this project from what its scripts call. The host sets the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>True while the game runs; the host may clear it to act as the editor.</summary>
        public static bool isPlaying = true;

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
    }

    /// <summary>
    /// The host sets, each frame, the held keys and buttons, the axes and the mouse; a press or a
    /// release is found by comparing with the previous frame.
    /// </summary>
    public static class Input
    {
        static HashSet<string> keys = new HashSet<string>(), buttons = new HashSet<string>();
        static HashSet<string> lastKeys = new HashSet<string>(), lastButtons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition = new Vector3(280, 160, 0);

        public static void SetKey(string name, bool held) { Set(keys, name, held); }
        public static void SetButton(string name, bool held) { Set(buttons, name, held); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        static void Set(HashSet<string> set, string name, bool held)
        {
            if (held) set.Add(name);
            else set.Remove(name);
        }

        public static bool GetKeyDown(string name) { return keys.Contains(name) && !lastKeys.Contains(name); }
        public static bool GetButtonDown(string name) { return buttons.Contains(name) && !lastButtons.Contains(name); }
        public static bool GetButtonUp(string name) { return !buttons.Contains(name) && lastButtons.Contains(name); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        public static bool anyKeyDown
        {
            get { return keys.Any(k => !lastKeys.Contains(k)) || buttons.Any(b => !lastButtons.Contains(b)); }
        }

        internal static void EndFrame()
        {
            lastKeys = new HashSet<string>(keys);
            lastButtons = new HashSet<string>(buttons);
        }

        internal static void Reset()
        {
            keys.Clear();
            buttons.Clear();
            lastKeys.Clear();
            lastButtons.Clear();
            axes.Clear();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    /// <summary>
    /// Objects the host registers by path, replacing what the path held; a GameObject registered here
    /// is a prefab, out of the scene.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        public static void Add(string path, params Object[] objects)
        {
            assets[path] = new List<Object>();
            foreach (Object o in objects)
            {
                if (o is GameObject go) Engine.MakeAsset(go);
                assets[path].Add(o);
            }
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out List<Object> found) && found.Count > 0 ? found[0] : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out List<Object> found) ? found.OfType<T>().ToArray() : new T[0];
        }

        internal static void Clear() { assets.Clear(); }
    }

    /// <summary>Kept as key=value lines in the file at path, which the host sets.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int split = line.IndexOf('=');
                    if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out string text) && int.TryParse(text, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value.ToString();
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        internal static void Reset() { values = null; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>A marker only: nothing is added.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    /// <summary>A marker only.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
