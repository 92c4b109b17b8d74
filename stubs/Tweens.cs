// Small working replacements for the tween libraries LeanTween and iTween: the calls the game's scripts make,
// moving things over frames (easing is linear), with delays, ping-pong loops and unscaled time where asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    pingPong
}

public class LTDescr
{
    internal Transform target;
    internal Vector3 from, to;
    internal float time, passed;
    internal Action onComplete;
    bool ignoreTimeScale, pingPong, started;

    public LTDescr setEaseSpring() => this;
    public LTDescr setEaseLinear() => this;
    public LTDescr setLoopPingPong() => setLoopType(LeanTweenType.pingPong);

    public LTDescr setLoopType(LeanTweenType type)
    {
        pingPong = type == LeanTweenType.pingPong;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    // One frame of the tween; false once it has ended.
    internal bool Step()
    {
        if (!started && target != null)
            from = target.localPosition;
        started = true;
        passed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float k = pingPong ? Mathf.PingPong(passed / time, 1) : Math.Min(passed / time, 1);
        if (target != null)
            target.localPosition = from + (to - from) * k;
        if (pingPong || passed < time)
            return true;
        onComplete?.Invoke();
        return false;
    }
}

// The tweens of the current scene run from one object's Update.
public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr { target = rectTrans, to = to, time = time });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(new LTDescr { time = delayTime, onComplete = callback });
    }

    static LTDescr Add(LTDescr tween)
    {
        if (runner == null || runner.destroyed)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (var tween in tweens.ToList())
            if (!tween.Step())
                tweens.Remove(tween);
    }
}

// Each tween is a component on the object that it moves, in scaled time.
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, easeInOutBounce
    }

    public enum LoopType
    {
        none
    }

    Hashtable args;
    bool punch, begun;
    Vector3 from, to;
    float passed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    // Moves to the x, y and z given, the others kept; "islocal" for the local position.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
    }

    // Shakes the scale by the x, y and z given, and settles back.
    public static void PunchScale(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.punch = true;
    }

    public static void Stop(GameObject target)
    {
        foreach (var tween in target.components.OfType<iTween>())
            Destroy(tween);
    }

    float Get(string key, float value) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;

    bool local => args["islocal"] is true;

    Vector3 position
    {
        get => local ? transform.localPosition : transform.position;
        set
        {
            if (local)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    void Update()
    {
        passed += Time.deltaTime;
        float delay = Get("delay", 0), time = Get("time", 1);
        if (passed < delay)
            return;
        if (!begun)
        {
            from = punch ? transform.localScale : position;
            to = punch ? new Vector3(Get("x", 0), Get("y", 0), Get("z", 0)) : new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
            begun = true;
        }
        float k = Math.Min((passed - delay) / time, 1);
        if (punch)
            transform.localScale = from + to * (float)(Math.Sin(k * Math.PI * 6) * (1 - k));
        else
            position = from + (to - from) * k;
        if (k >= 1)
            Destroy(this);
    }
}
