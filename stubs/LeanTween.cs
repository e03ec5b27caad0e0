// Stand-in for the LeanTween tweening library: the calls the game makes (not LeanTween's code).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these curves are defined in this stub; LeanTween's own LeanTweenType also has others, such
/// as easeInQuad and easeOutElastic.
/// </summary>
public enum LeanTweenType
{
    linear, easeInCubic, easeOutCubic, easeInCirc, easeOutCirc,
    easeInBack, easeOutBack, easeOutBounce, easeInOutExpo, easeOutSine
}

internal static class Easing
{
    // t in [0, 1]; "back" curves overshoot.
    internal static float Apply(string curve, float t)
    {
        const float s = 1.70158f;
        switch (curve)
        {
            case "easeInCubic": return t * t * t;
            case "easeOutCubic": return 1 - (1 - t) * (1 - t) * (1 - t);
            case "easeInOutCubic": return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(2 - 2 * t, 3) / 2;
            case "easeInCirc": return 1 - Mathf.Sqrt(1 - t * t);
            case "easeOutCirc": return Mathf.Sqrt(1 - (t - 1) * (t - 1));
            case "easeInBack": return t * t * ((s + 1) * t - s);
            case "easeOutBack": return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * (t - 1) * (t - 1);
            case "easeOutSine": return Mathf.Sin(t * Mathf.PI / 2);
            case "easeInOutExpo":
                if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, 10 - 20 * t)) / 2;
            case "easeOutBounce":
                const float n = 7.5625f, d = 2.75f;
                if (t < 1 / d) return n * t * t;
                if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                t -= 2.625f / d; return n * t * t + 0.984375f;
            default: return t;
        }
    }
}

public class LTDescr
{
    public int id;
    internal GameObject gameObject;
    internal UnityEngine.Object owner;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Func<Vector3, Vector3> end;
    internal Vector3 from, to;
    internal float time, passed;
    internal bool started, cancelled;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setEaseInCubic() => setEase(LeanTweenType.easeInCubic);
    public LTDescr setEaseOutCubic() => setEase(LeanTweenType.easeOutCubic);
    public LTDescr setEaseInCirc() => setEase(LeanTweenType.easeInCirc);
    public LTDescr setEaseOutCirc() => setEase(LeanTweenType.easeOutCirc);
    public LTDescr setEaseInBack() => setEase(LeanTweenType.easeInBack);
    public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
    public LTDescr setEaseOutBounce() => setEase(LeanTweenType.easeOutBounce);
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    // Returns true when the tween is over (done, cancelled or its target gone).
    internal bool Step(float dt)
    {
        if (cancelled || owner == null) return true;
        if (!started)
        {
            started = true;
            from = get();
            to = end(from);
        }
        passed += dt;
        if (passed < time)
        {
            set(Vector3.LerpUnclamped(from, to, Easing.Apply(ease.ToString(), passed / time)));
            return false;
        }
        set(to);
        cancelled = true;
        onComplete?.Invoke();
        return true;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static int lastId;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject go, UnityEngine.Object owner, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
    {
        if (!runner)
        {
            var host = new GameObject("LeanTween");
            DontDestroyOnLoad(host);
            runner = host.AddComponent<LeanTween>();
        }
        var d = new LTDescr { id = ++lastId, gameObject = go, owner = owner, time = time, get = get, set = set, end = end };
        runner.tweens.Add(d);
        return d;
    }

    static LTDescr Alpha(GameObject go, UnityEngine.Object owner, float to, float time, Func<Color> get, Action<Color> set) =>
        Add(go, owner, time, () => new Vector3(get().a, 0, 0),
            v => { Color c = get(); c.a = v.x; set(c); }, _ => new Vector3(to, 0, 0));

    public static LTDescr scale(GameObject go, Vector3 to, float time) => scale(go.transform, to, time);
    public static LTDescr scale(RectTransform rt, Vector3 to, float time) => scale((Transform)rt, to, time);
    static LTDescr scale(Transform t, Vector3 to, float time) =>
        Add(t.gameObject, t, time, () => t.localScale, v => t.localScale = v, _ => to);

    public static LTDescr scaleX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, t, time, () => t.localScale, v => t.localScale = v, f => new Vector3(to, f.y, f.z));
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, t, time, () => t.position, v => t.position = v, _ => to);
    }

    public static LTDescr moveY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, t, time, () => t.position, v => t.position = v, f => new Vector3(f.x, to, f.z));
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, t, time, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, to, f.z));
    }

    public static LTDescr rotateY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, t, time, () => t.eulerAngles, v => t.eulerAngles = v, f => new Vector3(f.x, to, f.z));
    }

    // A sprite's alpha, or a UI graphic's when the object has no SpriteRenderer.
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr) return Alpha(go, sr, to, time, () => sr.color, c => sr.color = c);
        Graphic g = go.GetComponent<Graphic>();
        if (g) return Alpha(go, g, to, time, () => g.color, c => g.color = c);
        return Alpha(go, go, to, time, () => Color.white, c => { });
    }

    public static LTDescr alpha(RectTransform rt, float to, float time) => alpha(rt.gameObject, to, time);

    public static LTDescr alphaText(RectTransform rt, float to, float time)
    {
        Text text = rt.GetComponent<Text>();
        return Alpha(rt.gameObject, text, to, time, () => text.color, c => text.color = c);
    }

    public static void cancel(GameObject go)
    {
        if (!runner) return;
        foreach (LTDescr d in runner.tweens)
            if (d.gameObject == go) d.cancelled = true;
        runner.tweens.RemoveAll(d => d.cancelled);
    }

    public static void cancel(int id)
    {
        if (!runner) return;
        foreach (LTDescr d in runner.tweens)
            if (d.id == id) d.cancelled = true;
        runner.tweens.RemoveAll(d => d.cancelled);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            // A completion that throws is logged as a script's error, and its tween ends.
            if (!PlayerLoop.Guard(() => { if (d.Step(dt)) tweens.Remove(d); })) tweens.Remove(d);
        }
    }
}
