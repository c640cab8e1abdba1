// Stand-in for the iTween plug-in (not served here): MoveTo and RotateTo add an iTween component to the target that moves or
// turns it over the stand-in clock, frame by frame, and sends "oncomplete" to "oncompletetarget" at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    string type, easeType = "easeOutExpo", onComplete;
    GameObject onCompleteTarget;
    Vector3 goal, from, to;
    float time = 1, delay, elapsed;
    LoopType loopType;
    bool running, disposed;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "position"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "rotation"); }

    /// <summary>
    /// Only the position or rotation, time, delay, easetype, looptype, oncomplete and
    /// oncompletetarget keys are read here; other iTween arguments, such as islocal, speed or
    /// oncompleteparams, are ignored.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, string type, string key)
    {
        iTween it = target.AddComponent<iTween>();
        it.type = type;
        it.goal = (Vector3)args[key];
        if (args.Contains("time")) it.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) it.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype")) it.easeType = args["easetype"].ToString();
        if (args.Contains("looptype")) it.loopType = (LoopType)args["looptype"];
        if (args.Contains("oncomplete")) it.onComplete = (string)args["oncomplete"];
        it.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
    }

    void Start()
    {
        // A new tween of a kind replaces the running one of that kind on the object.
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.type == type && other.running && !other.disposed) other.Dispose();
    }

    void Update()
    {
        if (disposed) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running) Begin();
        float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        Apply(p >= 1 ? 1 : Ease(p));
        if (p < 1) return;
        if (loopType == LoopType.none) Dispose();
        else
        {
            if (loopType == LoopType.pingPong) { Vector3 f = from; from = to; to = f; }
            else Apply(0);
            elapsed = 0;
        }
        if (onComplete != null && onCompleteTarget) onCompleteTarget.SendMessage(onComplete);
    }

    void Begin()
    {
        running = true;
        if (type == "move") { from = transform.position; to = goal; }
        else
        {
            from = transform.eulerAngles;
            to = from + new Vector3(Mathf.DeltaAngle(from.x, goal.x), Mathf.DeltaAngle(from.y, goal.y), Mathf.DeltaAngle(from.z, goal.z));
        }
    }

    void Apply(float e)
    {
        Vector3 v = e == 1 ? to : e == 0 ? from : from + (to - from) * e;
        if (type == "move") transform.position = v;
        else transform.eulerAngles = v;
    }

    float Ease(float p)
    {
        switch (easeType)
        {
            // Only linear and easeOutExpo are eased in this stub, and any other name throws, while
            // iTween offers many more ease types.
            case "linear": return p;
            case "easeOutExpo": return 1 - (float)Math.Pow(2, -10 * p);
            default: throw new ArgumentException("iTween: unknown easetype " + easeType);
        }
    }

    void Dispose()
    {
        disposed = true;
        Destroy(this);
    }
}
