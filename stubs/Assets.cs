// Stand-in for the engine's assets, storage, logging and web access: Resources and AssetBundle
// read files from the output's Resources and StreamingAssets folders, PlayerPrefs is saved to a
// file, WWW does a real HTTP GET (HTTP_PROXY, read into HttpClient.DefaultProxy, can point it
// at this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Material : Object { }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        static Object Load(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            // Only the first file of the name, in sorted order, is tried. If that file is not of
            // the asked type the result is null, where the engine finds the asset of that type.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            return file == null ? null : Asset.FromFile(file, type);
        }

        /// <summary>Every asset of the type in a folder, or the one file of that name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            if (Directory.Exists(full)) return Asset.AllIn<T>(full);
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }
    }

    public class AssetBundle : Object
    {
        string folder;

        /// <summary>A bundle is a folder of asset files; null when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path)) return new AssetBundle { folder = path, name = Path.GetFileName(path) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public T[] LoadAllAssets<T>() where T : Object => Asset.AllIn<T>(folder);
        /// <summary>
        /// The argument is ignored and loaded assets stay usable, unlike the engine, which destroys
        /// them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    static class Asset
    {
        static readonly string[] texts = { ".xml", ".txt", ".json", ".bytes", ".csv" };

        internal static T[] AllIn<T>(string folder) where T : Object =>
            Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(f => FromFile(f, typeof(T)) as T).Where(a => a != null).ToArray();

        internal static Object FromFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            bool text = texts.Contains(Path.GetExtension(file).ToLowerInvariant());
            if (text && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (text) return null;
            if (type == typeof(Sprite)) return new Sprite { name = name };
            // Any type other than text, sprite or texture, such as Font or Material, gives null
            // here, where the engine loads such assets.
            return type.IsAssignableFrom(typeof(Texture2D)) ? new Texture2D { name = name } : null;
        }
    }

    /// <summary>Preferences kept in memory and written to persistentDataPath/PlayerPrefs.txt on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string[] kv in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(kv => kv.Length == 2))
                        values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Values reach the file only through this call; the engine also writes them when the
        /// application quits.
        /// </summary>
        public static void Save() =>
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString(), exception.StackTrace);

        /// <summary>
        /// Log and LogError pass an empty stack trace to logMessageReceived, where the engine
        /// passes the call stack.
        /// </summary>
        static void Write(LogType type, object message, string stackTrace = "")
        {
            Console.Error.WriteLine(type + ": " + message);
            Application.Log(message?.ToString(), stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Log(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        public static string persistentDataPath => Folder("GAME_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StoryGame"));
        public static string temporaryCachePath => Folder("GAME_CACHE_PATH", Path.Combine(Path.GetTempPath(), "StoryGameCache"));
        public static string streamingAssetsPath => Environment.GetEnvironmentVariable("GAME_STREAMING_ASSETS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        static string Folder(string setting, string fallback)
        {
            string path = Environment.GetEnvironmentVariable(setting) ?? fallback;
            Directory.CreateDirectory(path);
            return path;
        }

        public static bool isEditor => false;
        public static int targetFrameRate { get; set; }
        /// <summary>Set once the game has asked to quit; the host ends its loop.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
        /// <summary>
        /// Only logs the address; the engine opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    /// <summary>A real HTTP GET; as in the engine a coroutine can wait on it with yield return.</summary>
    public class WWW : IEnumerator, IDisposable
    {
        readonly System.Threading.Tasks.Task<byte[]> download;

        public WWW(string url)
        {
            download = Get(url);
        }

        static async System.Threading.Tasks.Task<byte[]> Get(string url)
        {
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            using HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        public bool isDone => download.IsCompleted;
        public string error => !isDone ? null : download.IsCompletedSuccessfully ? null : download.Exception?.InnerException?.Message ?? "failed";
        public byte[] bytes => isDone && error == null ? download.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public void Dispose() { }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !isDone;
        void IEnumerator.Reset() { }
    }
}
