// Stand-in for UnityEngine.Application, Debug, Input, KeyCode, Screen and Handheld (Unity engine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>From the environment variable UNITY_PERSISTENT_DATA_PATH, else a temporary folder made once per run.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    dataPath = string.IsNullOrEmpty(env) ? Directory.CreateTempSubdirectory("persistent-").FullName : env;
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Sends OnApplicationQuit to the scripts, destroys every scene object (OnDisable, OnDestroy) and sets Host.QuitRequested; the host ends the run.</summary>
        public static void Quit()
        {
            if (!Host.QuitRequested)
            {
                Messaging.Broadcast("OnApplicationQuit", null);
                Loop.DestroyRoots(true);
                Host.QuitRequested = true;
            }
        }
    }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + Text(message));
        /// <summary>To standard error, without the reflection frames of the message dispatch.</summary>
        public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + string.Join(Environment.NewLine,
            Array.FindAll(exception.ToString().Split(Environment.NewLine), l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"))));
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Keys the host presses (Host.PressKey): down during the next frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Press(KeyCode key) => pending.Add(key);

        internal static void NextFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Handheld
    {
        /// <summary>The device's vibrator is outside this host: nothing to drive.</summary>
        public static void Vibrate() { }
    }
}
