// Stand-in for UnityEngine's Input, Application, Resources and SceneManagement: input comes from the host's commands,
// paths sit beside the program, assets are blank placeholders, JSON files or the host's prefabs, scenes are the host's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Here the values run in order from 0, unlike Unity's KeyCode, where each key keeps its own
    /// code (A is 97), so casts to int differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        static readonly HashSet<int> down = new HashSet<int>(), up = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always 0 here, unlike Unity, which counts the touches on the screen.
        /// </summary>
        public static int touchCount => 0;
        public static bool anyKeyDown => keys.Count > 0 || down.Count > 0;
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // The host's side: what the next frame sees.
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void PressMouse(int button) => down.Add(button);
        public static void ReleaseMouse(int button) => up.Add(button);
        public static void PressKey(KeyCode key) => keys.Add(key);
        internal static void Clear() { down.Clear(); up.Clear(); keys.Clear(); }
    }

    public static class Application
    {
        static string persistent = Path.GetFullPath("save");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath => persistent;
        public static void SetPersistentDataPath(string path) => persistent = Path.GetFullPath(path);
        public static bool isMobilePlatform => false;
        /// <summary>
        /// Always English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static void Quit() => Engine.Quit();
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || type == typeof(Object) && Engine.LoadPrefab(path) != null) return Engine.LoadPrefab(path);
            if (cache.TryGetValue((path, type), out Object found) && found != null) return found;
            Object asset = null;
            string file = Path.Combine(Root, path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (File.Exists(file + ".json")) asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), type, json);
            }
            else if (File.Exists(file + ".blank"))
                asset = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            return cache[(path, type)] = asset;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene
        {
            buildIndex = Engine.activeScene,
            name = Engine.activeScene >= 0 && Engine.activeScene < Engine.SceneNames.Length ? Engine.SceneNames[Engine.activeScene] : "",
        };
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(Array.IndexOf(Engine.SceneNames, sceneName));
    }
}
