// Stand-in for DOTween's Tween, Tweener and ABSSequentiable (the plug-in is not served here): a tween runs on the stand-in
// clock, frame by frame, with its delay, easing, loops, relative end value, id and completion callback.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween : Core.ABSSequentiable
    {
        internal object target, id;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, autoKill = true;
        internal TweenCallback onComplete;

        internal bool active = true, playing = true, backwards, started;
        float elapsedDelay, fullPosition;

        float Total { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal bool IsComplete { get { return started && fullPosition >= Total; } }

        // Takes the start value from the target and works out the change.
        internal abstract void Startup();
        // Sets the target for the given loop and eased fraction of it.
        internal abstract void Apply(int loop, float eased);

        internal void Advance(float dt)
        {
            if (!playing) return;
            if (!started)
            {
                if (backwards) { playing = false; return; }
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                started = true;
                Startup();
            }
            GoTo(fullPosition + (backwards ? -dt : dt));
        }

        void GoTo(float to)
        {
            fullPosition = Mathf.Clamp(to, 0, Total);
            bool atEnd = fullPosition >= Total, atStart = fullPosition <= 0;
            int loop = duration > 0 ? (int)(fullPosition / duration) : 0;
            if (loops > 0 && loop >= loops) loop = loops - 1;
            float t = atEnd || duration <= 0 ? 1 : (fullPosition - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(loop, EaseCurve.Evaluate(ease, t));
            if (!backwards && atEnd)
            {
                playing = false;
                TweenManager.Call(onComplete);
                if (autoKill) Kill();
            }
            else if (backwards && atStart) playing = false;
        }

        internal void PlayForward() { backwards = false; playing = active && !IsComplete; }
        internal void PlayBackwards() { backwards = true; playing = active && (!started || fullPosition > 0); }
        internal void Pause() { playing = false; }
        internal void Kill() { active = false; playing = false; TweenManager.Remove(this); }
    }

    /// <summary>
    /// Tweener here carries only Vector3 values read and written through a getter and setter,
    /// whereas DOTween's tweeners also animate floats, colours, strings and other value types.
    /// </summary>
    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        readonly RotateMode? rotateMode;
        internal bool snapping;
        Vector3 start, change, end;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, RotateMode? rotateMode)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.rotateMode = rotateMode;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            start = getter();
            end = isRelative ? start + endValue : endValue;
            if (rotateMode == RotateMode.Fast && !isRelative)
                change = new Vector3(Mathf.DeltaAngle(start.x, end.x), Mathf.DeltaAngle(start.y, end.y), Mathf.DeltaAngle(start.z, end.z));
            else if (rotateMode == RotateMode.WorldAxisAdd || rotateMode == RotateMode.LocalAxisAdd)
                change = endValue;
            else
                change = end - start;
            if (rotateMode != null) end = start + change;
        }

        internal override void Apply(int loop, float eased)
        {
            Vector3 from = loopType == LoopType.Incremental ? start + change * loop : start;
            Vector3 v = eased != 1 ? from + change * eased : loopType == LoopType.Incremental && loop > 0 ? from + change : end;
            if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            setter(v);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.started) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started) t.loopType = loopType;
            return t.SetLoops(loops);
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { if (!t.started) t.isRelative = true; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
