// Stand-in for Unity's Application and Debug (the engine is not rebuilt here). dataPath is the project's src/Assets folder,
// or the folder that UNITY_DATA_PATH (or the player and tests) point it at; Quit asks the player stand-in to stop.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        static string data, persistent;
        public static bool quitRequested;

        public static string dataPath
        {
            get { return data ?? (data = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? FindAssets()); }
            set { data = value; }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                {
                    persistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "cyderel");
                    Directory.CreateDirectory(persistent);
                }
                return persistent;
            }
            set { persistent = value; }
        }
        /// <summary>
        /// This stub gives the system temp folder, where Unity gives a cache folder of the
        /// application's own.
        /// </summary>
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>
        /// isPlaying is fixed at true, isEditor at false and platform at LinuxPlayer here, whereas
        /// Unity reports the real play state, editor and platform.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        static string FindAssets()
        {
            for (string dir = AppDomain.CurrentDomain.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
                if (Directory.Exists(Path.Combine(dir, "src", "Assets"))) return Path.Combine(dir, "src", "Assets").Replace('\\', '/');
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }

        static bool cancelled;
        public static void Quit()
        {
            cancelled = false;
            foreach (GameObject go in GameObject.SceneObjects().ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Runtime.Send(mb, "OnApplicationQuit");
            if (!cancelled) quitRequested = true;
        }
        public static void CancelQuit() { cancelled = true; }
        /// <summary>
        /// The URL is only printed to the console here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where the log goes; the console by default.</summary>
        public static TextWriter Out = Console.Out;
        public static void Log(object message) { Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Out.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Out.WriteLine("Exception: " + exception); }
        /// <summary>
        /// The DrawLine and DrawRay overloads draw nothing in this stub, unlike Unity, which shows
        /// the lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
