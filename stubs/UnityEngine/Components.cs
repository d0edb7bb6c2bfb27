// Stand-in for the Unity engine's rendering, sound, UI canvas, resources, saved preferences and
// application services (UnityEngine). There are no assets, no renderer and no sound device:
// art is a blank placeholder and sounds play nothing. Plain C#, with only the members called.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        Material own;

        // Each renderer gets its own material when first asked, as in the engine.
        public Material material
        {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth, endWidth;

        public void SetVertexCount(int count) { Array.Resize(ref points, count); }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    // Plays for one second of game time.
    public class ParticleSystem : Component
    {
        float startedAt = float.MinValue;

        public bool isPlaying { get { return Time.time < startedAt + 1f; } }
        public void Play() { startedAt = Time.time; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
        public void Play() { }
    }

    public class Canvas : Behaviour
    {
    }

    public static class Resources
    {
        public static Object Load(string path) { return null; }
    }

    // Kept in a file in the working folder, so values last from one start to the next.
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";

        static Dictionary<string, string> read()
        {
            if (!File.Exists(file)) return new Dictionary<string, string>();
            return File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);
        }

        static void write(string key, string value)
        {
            Dictionary<string, string> all = read();
            all[key] = value;
            File.WriteAllLines(file, all.Select(p => p.Key + "\t" + p.Value));
        }

        static string get(string key, char type)
        {
            string value;
            return read().TryGetValue(key, out value) && value[0] == type ? value.Substring(1) : null;
        }

        public static void SetInt(string key, int value) { write(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { write(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static bool HasKey(string key) { return read().ContainsKey(key); }
        public static void DeleteAll() { File.Delete(file); }

        public static int GetInt(string key, int defaultValue)
        {
            string value = get(key, 'i');
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value = get(key, 'f');
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Set by the host.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() { Engine.quit = true; }
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
    }
}
