// Stand-in for the Unity engine (see README): time, input, screen, application, log, random,
// JSON and clipboard, each in plain form.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
        public static float time => Engine.GameTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.MousePosition;
        public static bool anyKey => Engine.AnyKey;
        public static Vector2 mouseScrollDelta => Engine.ScrollDelta;
        /// <summary>
        /// Only button 0 can ever read as held in this stub; Unity also reports buttons 1 and 2,
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int _button) => _button == 0 && Engine.MouseButton;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;
        /// <summary>
        /// currentResolution is fixed at 1920 by 1080 here and ignores SetResolution; in Unity it
        /// is the display's current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int _width, int _height, bool _fullScreen)
        {
            width = _width;
            height = _height;
            fullScreen = _fullScreen;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        public static string version => Engine.Version;

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object _message) => Console.Error.WriteLine(_message);
        public static void LogWarning(object _message) => Console.Error.WriteLine("Warning: " + _message);
        public static void LogError(object _message) => Console.Error.WriteLine("Error: " + _message);
    }

    public static class Random
    {
        private static System.Random Generator = new System.Random();

        public static void InitState(int _seed)
        {
            Generator = new System.Random(_seed);
        }

        public static float value => (float)Generator.NextDouble();

        /// <summary>
        /// The top is excluded, and a top not above the bottom gives the bottom.
        /// </summary>
        public static int Range(int _min, int _max) => _max <= _min ? _min : Generator.Next(_min, _max);

        public static float Range(float _min, float _max) => _min + (float)Generator.NextDouble() * (_max - _min);
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object _obj) => JsonSerializer.Serialize(_obj, _obj.GetType(), Options);

        public static T FromJson<T>(string _json) => JsonSerializer.Deserialize<T>(_json, Options);
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer = "";
    }
}
