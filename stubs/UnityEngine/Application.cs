// Part of the plain stand-in of the Unity engine: Application (paths from settings, platform, OpenURL and Quit recorded for the host).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        // The setting UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/zalvafen (or a folder in temp); made if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = string.IsNullOrEmpty(home) ? Path.Combine(Path.GetTempPath(), "zalvafen") : Path.Combine(home, ".local", "share", "zalvafen");
                }

                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The setting UNITY_STREAMING_ASSETS_PATH, else StreamingAssets beside the program.
        public static string streamingAssetsPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : path;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;

        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}
