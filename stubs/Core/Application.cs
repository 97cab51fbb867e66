// Stand-in for UnityEngine.Application (Unity engine): data folder, level loading, URLs, quit and screenshots.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("NINJA_DATA_PATH") ?? "userdata").FullName; }
        }

        public static string loadedLevelName { get { return SceneManager.ActiveName; } }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

        public static void Quit() { Debug.Log("[Application] Quit"); }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.Combine(persistentDataPath, filename);
            // Unlike Unity, which captures the rendered frame at superSize, this writes the same
            // stored bytes each time.
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            Debug.Log("[Application] Screenshot " + path);
        }
    }

    public class AsyncOperation { }
}
