// Stand-in for the engine, not the engine: time, input, screen, camera, saved preferences, the
// platform calls, scene loads, the data loader and the social platform. There is no device, browser
// or store here: what is asked of them is kept and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();
        internal static List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();

        internal static void NextFrame()
        {
            (touches, nextTouches) = (nextTouches, new List<Touch>());
            (keys, nextKeys) = (nextKeys, new List<KeyCode>());
        }

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && keys.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; internal set; }

        public static int height { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        public float aspect => (float)pixelWidth / pixelHeight;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values last for the process and are never written out, unlike
        /// Unity, which stores them on disk.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static float GetFloat(string key, float defaultValue = 0) => floats.TryGetValue(key, out float value) ? value : defaultValue;

        public static void SetFloat(string key, float value) => floats[key] = value;
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Host.openedURLs.Add(url);
            Console.WriteLine("Open URL: " + url);
        }

        public static void Quit()
        {
            Host.quit = true;
            Console.WriteLine("Quit");
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        // Fills the object's public fields that the JSON names.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            var options = new JsonSerializerOptions { IncludeFields = true };
            foreach (JsonProperty property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var field = objectToOverwrite.GetType().GetField(property.Name);
                field?.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
            }
        }
    }

    // Everything goes through Active, the social platform in force; a plug-in's Activate() sets it.
    public static class Social
    {
        /// <summary>
        /// Starts out null, so localUser and ReportScore fail until a platform is set, unlike
        /// Unity, which supplies a default platform when none was activated.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active;

        // At the end of the frame every object that DontDestroyOnLoad did not keep is destroyed.
        public static void LoadScene(string sceneName) => Host.loading = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
