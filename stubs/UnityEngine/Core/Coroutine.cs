// Stand-in for Unity's coroutines and yield instructions (the engine is not rebuilt here): a coroutine is stepped once a
// frame by the player loop stand-in until what it waits on is done.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Here this falls through to the default case in Ready and resumes on the next frame like a
    /// yielded null, while Unity resumes it after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        object waitingOn;
        float waitStart;
        int waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        internal bool Ready(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame) return endOfFrame;
            if (waitFrame == Time.frameCount) return false;
            switch (waitingOn)
            {
                case WaitForSeconds w: return !endOfFrame && Time.time >= waitStart + w.seconds;
                case Coroutine c: return !endOfFrame && c.done;
                case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
                case AsyncOperation a: return !endOfFrame && a.isDone;
                default: return !endOfFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception ex) { Runtime.Report(ex); done = true; break; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingOn = current;
                waitStart = Time.time;
                waitFrame = Time.frameCount;
                return;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool doneValue;
        public bool isDone { get { return doneValue; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// unscaledDeltaTime and unscaledTime return the scaled clock here, so timeScale changes
        /// them, unlike Unity's unscaled values.
        /// </summary>
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// realtimeSinceStartup and timeSinceLevelLoad both return the scaled game clock here; in
        /// Unity the first counts real time regardless of timeScale and the second restarts at each
        /// scene load.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f; }
    }
}
