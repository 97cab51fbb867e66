// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scenes are builders the project's start registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static string s_Pending;
        internal static string ActiveName = "";

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        /// <summary>
        /// The mode is ignored and only Single exists here; Unity also offers Additive, which keeps
        /// loaded objects.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (s_Scenes.ContainsKey(sceneName)) s_Pending = sceneName;
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
        }

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            foreach (GameObject go in Lifecycle.Objects.ToArray())
                if (go.transform.parent == null && !go.m_DontDestroy && !go.m_Asset) Object.DestroyImmediate(go);
            ActiveName = name;
            Lifecycle.Deferring = true;
            try { s_Scenes[name](); }
            finally { Lifecycle.Deferring = false; }
            Lifecycle.AwakeAll();
        }
    }
}
