// Stand-in for the LeanTween tweening plugin: tweens advance with Time.deltaTime on each EngineLoop frame and call their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve }

public class LTDescr
{
    public readonly int id;
    internal readonly GameObject go;
    internal bool done;
    readonly float m_Time;
    readonly Func<Action<float, float>> m_Start;
    Action<float, float> m_Apply;
    Action m_OnComplete;
    LeanTweenType m_Ease = LeanTweenType.linear;
    int m_Loops;
    bool m_PingPong, m_Back;
    float m_Passed;

    internal LTDescr(int id, GameObject go, float time, Func<Action<float, float>> start) { this.id = id; this.go = go; m_Time = time; m_Start = start; }

    public LTDescr setEase(LeanTweenType ease) { m_Ease = ease; return this; }
    public LTDescr setOnComplete(Action a) { m_OnComplete = a; return this; }
    public LTDescr setOnComplete(Action<object> a) { m_OnComplete = () => a(null); return this; }
    public LTDescr setLoopPingPong(int loops) { m_PingPong = true; m_Loops = loops <= 0 ? -1 : loops; return this; }
    public LTDescr setLoopOnce() { m_PingPong = false; m_Loops = 0; return this; }
    public LTDescr setRepeat(int repeat) { m_Loops = repeat; return this; }

    internal void Update(float dt)
    {
        if (m_Apply == null) m_Apply = m_Start();
        m_Passed += dt;
        float r = m_Time > 0 ? Math.Min(m_Passed / m_Time, 1f) : 1f;
        float leg = m_Back ? 1f - r : r;
        m_Apply(Ease(m_Ease, leg), leg);
        if (r < 1f) return;
        m_Passed -= m_Time;
        if (m_PingPong && !m_Back) { m_Back = true; return; }
        m_Back = false;
        if (m_Loops < 0 || --m_Loops > 0) return;
        Complete();
    }

    internal void Complete() { done = true; if (m_OnComplete != null) m_OnComplete(); }

    static float Ease(LeanTweenType e, float t)
    {
        if (t <= 0 || t >= 1) return t;
        float u = 1f - t;
        switch (e)
        {
            case LeanTweenType.easeInOutQuad: return t < .5f ? 2 * t * t : 1 - 2 * u * u;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1 - u * u * u;
            case LeanTweenType.easeInOutCubic: return t < .5f ? 4 * t * t * t : 1 - 4 * u * u * u;
            case LeanTweenType.easeOutQuart: return 1 - u * u * u * u;
            case LeanTweenType.easeInOutSine: return (1 - MathF.Cos(MathF.PI * t)) / 2;
            case LeanTweenType.easeInExpo: return MathF.Pow(2, 10 * t - 10);
            case LeanTweenType.easeInCirc: return 1 - MathF.Sqrt(1 - t * t);
            case LeanTweenType.easeOutCirc: return MathF.Sqrt(1 - u * u);
            case LeanTweenType.easeInOutCirc: return t < .5f ? (1 - MathF.Sqrt(1 - 4 * t * t)) / 2 : (1 + MathF.Sqrt(1 - 4 * u * u)) / 2;
            case LeanTweenType.easeOutBack: return 1 + 2.70158f * -u * u * u + 1.70158f * u * u;
            case LeanTweenType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + .984375f;
            // Ease types with no case above, such as easeInQuad, easeOutQuad, easeInBack or
            // easeOutElastic, move linearly in this stub, unlike LeanTween, which gives each its
            // own curve.
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    static int s_NextId;

    static LeanTween() { EngineLoop.OnFrame += Update; }

    static void Update()
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (d.done) continue;
            if (d.go == null) d.done = true;
            else try { d.Update(Time.deltaTime); } catch (Exception e) { d.done = true; Debug.LogError("LeanTween callback: " + e); }
        }
        s_Tweens.RemoveAll(d => d.done);
    }

    static LTDescr Add(GameObject go, float time, Func<Action<float, float>> start)
    {
        LTDescr d = new LTDescr(s_NextId++, go, time, start);
        s_Tweens.Add(d);
        return d;
    }

    static float Closest(float from, float to) { return from + ((to - from) % 360 + 540) % 360 - 180; }
    static Vector3 Closest(Vector3 from, Vector3 to) { return new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z)); }

    static LTDescr Tween(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to)
    {
        return Add(go, time, () => { Vector3 a = get(), b = to(a); return (e, r) => set(a * (1 - e) + b * e); });
    }

    static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

    static LTDescr Axis(GameObject go, float to, float time, Func<Vector3> get, Action<Vector3> set, int i, bool angle = false)
    {
        return Add(go, time, () =>
        {
            float a = At(get(), i), b = angle ? Closest(a, to) : to;
            return (e, r) =>
            {
                Vector3 v = get(); float f = a * (1 - e) + b * e;
                if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
                set(v);
            };
        });
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) { Transform t = go.transform; return Tween(go, time, () => t.position, v => t.position = v, a => to); }
    public static LTDescr moveY(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.position, v => t.position = v, 1); }
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { Transform t = go.transform; return Tween(go, time, () => t.localPosition, v => t.localPosition = v, a => to); }
    public static LTDescr moveLocalX(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.localPosition, v => t.localPosition = v, 0); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.localPosition, v => t.localPosition = v, 1); }
    public static LTDescr moveLocalZ(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.localPosition, v => t.localPosition = v, 2); }
    public static LTDescr scale(GameObject go, Vector3 to, float time) { Transform t = go.transform; return Tween(go, time, () => t.localScale, v => t.localScale = v, a => to); }
    public static LTDescr scaleX(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.localScale, v => t.localScale = v, 0); }
    public static LTDescr scaleY(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.localScale, v => t.localScale = v, 1); }
    public static LTDescr scaleZ(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.localScale, v => t.localScale = v, 2); }
    public static LTDescr rotate(GameObject go, Vector3 to, float time) { Transform t = go.transform; return Tween(go, time, () => t.eulerAngles, v => t.eulerAngles = v, a => Closest(a, to)); }
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { Transform t = go.transform; return Tween(go, time, () => t.localEulerAngles, v => t.localEulerAngles = v, a => Closest(a, to)); }
    public static LTDescr rotateY(GameObject go, float to, float time) { Transform t = go.transform; return Axis(go, to, time, () => t.eulerAngles, v => t.eulerAngles = v, 1, true); }

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Quaternion q = t.localRotation; return (e, r) => t.localRotation = q * Quaternion.AngleAxis(add * e, axis); });
    }

    public static LTDescr alpha(RectTransform rt, float to, float time)
    {
        UnityEngine.UI.Graphic g = rt.GetComponent<UnityEngine.UI.Graphic>();
        return Add(rt.gameObject, time, () =>
        {
            float a = g != null ? g.color.a : to;
            return (e, r) => { if (g != null) { Color c = g.color; c.a = a * (1 - e) + to * e; g.color = c; } };
        });
    }

    public static LTDescr value(GameObject go, Action<float> cb, float from, float to, float time) { return Add(go, time, () => (e, r) => cb(from * (1 - e) + to * e)); }
    public static LTDescr value(GameObject go, Action<float, float> cb, float from, float to, float time) { return Add(go, time, () => (e, r) => cb(from * (1 - e) + to * e, r)); }
    public static LTDescr value(GameObject go, Action<Color> cb, Color from, Color to, float time) { return Add(go, time, () => (e, r) => cb(from * (1 - e) + to * e)); }

    public static void cancel(GameObject go) { foreach (LTDescr d in s_Tweens) if (d.go == go) d.done = true; }
    public static void cancel(int id) { foreach (LTDescr d in s_Tweens) if (d.id == id) d.done = true; }

    public static void cancelAll(bool callComplete)
    {
        foreach (LTDescr d in s_Tweens.ToArray()) if (!d.done) { d.done = true; if (callComplete) d.Complete(); }
    }

    public static bool isTweening(GameObject go) { return s_Tweens.Exists(d => !d.done && d.go == go && go != null); }
    public static bool isTweening(int id) { return s_Tweens.Exists(d => !d.done && d.id == id); }
}
