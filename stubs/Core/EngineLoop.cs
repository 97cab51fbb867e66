// Stand-in for Unity's player loop and UnityEngine.Time (Unity engine): fixed-step frames driving messages, invokes, triggers, destroys and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances time by this fixed step, so deltaTime stays constant, unlike Unity,
        /// where it follows the real length of each frame.
        /// </summary>
        public static float FrameTime = 1f / 30f;
        public static event Action OnFrame;

        public static void Run(float seconds)
        {
            for (float t = FrameTime * 0.5f; t < seconds; t += FrameTime) Step();
        }

        public static void Focus(bool focus) { Lifecycle.Broadcast("OnApplicationFocus", focus); }

        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            SceneManagement.SceneManager.LoadPending();
            Lifecycle.Starts();
            Physics.CheckTriggers();
            // No FixedUpdate message is sent anywhere in this loop, unlike Unity, which calls it
            // on each physics step.
            Lifecycle.Each("Update");
            Lifecycle.RunInvokes();
            OnFrame?.Invoke();
            Lifecycle.Each("LateUpdate");
            // OnGUI gets exactly one call per frame here, while Unity can call it several times in
            // one frame.
            Lifecycle.Each("OnGUI");
            Lifecycle.FlushDestroys();
            SceneManagement.SceneManager.LoadPending();
        }
    }

    internal static class Lifecycle
    {
        public class Call { public MonoBehaviour target; public string method; public float due, rate; }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        public static readonly List<Object> PendingDestroy = new List<Object>();
        public static readonly List<Call> Invokes = new List<Call>();
        public static bool Deferring;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argCount) { m = mi; break; }
            return s_Methods[(type, name)] = m;
        }

        public static void Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
        }

        public static void Sync(MonoBehaviour b)
        {
            if (b.m_Destroyed) return;
            if (!Deferring && !b.m_Awoken && b.gameObject.activeInHierarchy)
            {
                b.m_Awoken = true;
                Behaviours.Add(b);
                Send(b, "Awake");
            }
            bool on = b.m_Awoken && b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy;
            if (on == b.m_On) return;
            b.m_On = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        public static void SyncTree(GameObject go)
        {
            if (Deferring) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) Sync(b);
        }

        public static void AwakeAll()
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.transform.parent == null && !go.m_Destroyed) SyncTree(go);
        }

        public static void Starts()
        {
            for (int i = 0; i < Behaviours.Count; i++)
            {
                MonoBehaviour b = Behaviours[i];
                if (b.m_On && !b.m_Started && !b.m_Destroyed) { b.m_Started = true; Send(b, "Start"); }
            }
        }

        public static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (b.m_On && b.m_Started && !b.m_Destroyed) Send(b, message);
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray()) if (b.m_On) Send(b, message, args);
        }

        public static void RunInvokes()
        {
            foreach (Call c in Invokes.OrderBy(x => x.due).ToArray())
            {
                if (!Invokes.Contains(c) || c.due > Time.time) continue;
                if (c.target.m_Destroyed) { Invokes.Remove(c); continue; }
                if (c.rate > 0f) c.due += c.rate; else Invokes.Remove(c);
                Send(c.target, c.method);
            }
        }

        public static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in Objects.ToArray())
                foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed && go.activeInHierarchy) yield return c;
        }

        public static void FlushDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                Object o = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.m_Children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.SetParentRaw(null);
                go.transform.m_Destroyed = true;
                Objects.Remove(go);
            }
            else if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.m_On) { b.m_On = false; Send(b, "OnDisable"); }
                    if (b.m_Awoken) Send(b, "OnDestroy");
                    Behaviours.Remove(b);
                    Invokes.RemoveAll(x => x.target == b);
                }
                c.gameObject.m_Components.Remove(c);
            }
            o.m_Destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            // Grows by the fixed step rather than by wall-clock time as in Unity.
            realtimeSinceStartup += dt;
        }
    }
}
