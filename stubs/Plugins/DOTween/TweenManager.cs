// Stand-in for DOTween's tween manager, DOTween.Kill and its Transform shortcuts (the plug-in is not served here): every frame of the
// stand-in clock, before the scripts' Update, it moves all live tweens on; a tween whose target was destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Runtime.BeforeUpdate += Update;
                Runtime.Reset_ += tweens.Clear;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && !o) { t.Kill(); continue; }
                t.Advance(Time.deltaTime);
            }
        }

        internal static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Runtime.Errors.Add(e); Debug.LogException(e); }
        }

        internal static int Pause(object target)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (t.target == target && t.playing) { t.Pause(); n++; }
            return n;
        }

        internal static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.target == targetOrId || t.id == targetOrId) { t.Kill(); n++; }
            return n;
        }
    }

    /// <summary>
    /// DOTween's own Kill also takes an optional second argument, complete, which first sends the
    /// killed tweens to their end values; this stub has only the one argument, so tweens killed
    /// here always stop where they are.
    /// </summary>
    public static class DOTween
    {
        // Kills the live tweens of that target or id; gives how many.
        public static int Kill(object targetOrId) { return TweenManager.Kill(targetOrId); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration, null) { snapping = snapping };
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, null) { snapping = snapping };
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, mode);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, mode);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration, null);
        }
        public static int DOPause(this Component target) { return TweenManager.Pause(target); }
    }
}
