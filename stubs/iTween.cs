// Stand-in for the iTween tweening library: ShakePosition and ValueTo (not iTween's code).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Only one ease type is declared here; real iTween's EaseType lists many curves, such as linear
/// and spring.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutCubic }

    class Tween
    {
        public GameObject target;
        public float time, passed;
        public Action<float> update;
        public Action complete;
        public Vector3 origin;
        public bool shake;
    }

    static iTween runner;
    /// <summary>
    /// Shake offsets come from a generator seeded with 1, so they repeat from run to run; real
    /// iTween draws them from Unity's Random.
    /// </summary>
    static readonly System.Random shakeRandom = new System.Random(1);
    readonly List<Tween> tweens = new List<Tween>();

    static void Add(Tween t)
    {
        if (!runner)
        {
            var host = new GameObject("iTween");
            DontDestroyOnLoad(host);
            runner = host.AddComponent<iTween>();
        }
        runner.tweens.Add(t);
    }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    // Shakes by up to `amount`, less and less, then puts the object back exactly.
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        var t = new Tween { target = target, time = time, shake = true };
        Tween running = runner ? runner.tweens.Find(o => o.shake && o.target == target) : null;
        if (running != null) runner.tweens.Remove(running);
        t.origin = running != null ? running.origin : target.transform.position;
        t.update = f =>
        {
            float k = 1 - f;
            target.transform.position = t.origin + new Vector3(
                amount.x * k * Rand(), amount.y * k * Rand(), amount.z * k * Rand());
        };
        t.complete = () => target.transform.position = t.origin;
        Add(t);
    }

    static float Rand() => (float)(shakeRandom.NextDouble() * 2 - 1);

    // from, to, time, easetype, onupdate (a method called on the target's scripts with the value),
    // oncomplete / oncompletetarget / oncompleteparams.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        string ease = args["easetype"].ToString(), onUpdate = (string)args["onupdate"], onComplete = args["oncomplete"] as string;
        float x = Convert.ToSingle(args["from"]), y = Convert.ToSingle(args["to"]);
        var t = new Tween { target = target, time = Convert.ToSingle(args["time"]) };
        t.update = f => Send(target, onUpdate, x + (y - x) * Easing.Apply(ease, f), true);
        t.complete = () =>
        {
            t.update(1f);
            if (onComplete == null) return;
            GameObject other = args["oncompletetarget"] as GameObject ?? target;
            object param = args["oncompleteparams"];
            if (other) Send(other, onComplete, param, param != null);
        };
        Add(t);
    }

    // As SendMessage: every script on the object with that method gets the call.
    static void Send(GameObject go, string method, object arg, bool withArgument)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            MethodCaller.Call(mb, method, arg, withArgument);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (Tween t in tweens.ToArray())
        {
            if (!t.target)
            {
                tweens.Remove(t);
                continue;
            }
            t.passed += dt;
            bool over = t.passed >= t.time;
            if (over) tweens.Remove(t);
            if (!PlayerLoop.Guard(() => { if (over) t.complete(); else t.update(t.passed / t.time); })) tweens.Remove(t);
        }
    }
}
