// Stand-in for the Unity engine (UnityEngine): saved settings, the application and device, file
// reads, logging and the media types that the scripts name. Devices print one line for what they
// are asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Saved in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        internal static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Values that are set but not saved are lost on Reload; Unity also writes PlayerPrefs to
        /// disk when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath;

        public static string streamingAssetsPath => System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>A folder under the user's config home; the tests set a folder of their own.</summary>
        public static string persistentDataPath
        {
            get => dataPath ?? (persistentDataPath = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "ball-path-puzzle"));
            set { Directory.CreateDirectory(value); dataPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>
        /// Platform and reachability are fixed values here, where Unity reports the running device
        /// and its network.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    /// <summary>Reads file:// addresses, whole, at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            text = File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// The file is read in the constructor, so isDone is true at once; Unity's WWW loads in the
        /// background and finishes on a later frame.
        /// </summary>
        public bool isDone => true;
        public string text { get; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => Debug.Log("Audio: play " + clip.name + (loop ? " (loop)" : ""));
        public void Stop() => Debug.Log("Audio: stop " + clip?.name);
        public void PlayOneShot(AudioClip sound) => Debug.Log("Audio: play " + sound.name);
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; set; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }
}
