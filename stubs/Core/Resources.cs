// Stand-in for UnityEngine.Resources (Unity engine): assets the project's start registers by path; blank placeholders for missing art.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.m_Asset = true;
                go.m_ActiveSelf = true;
                go.transform.parent = null;
                Lifecycle.SyncTree(go);
            }
            s_Assets[path] = asset;
        }

        public static Object Load(string path)
        {
            // A missing path gets a new empty GameObject here, unlike Unity, which returns null.
            if (!s_Assets.TryGetValue(path, out Object o) || o == null)
            {
                o = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                Register(path, o);
            }
            return o;
        }
    }
}
