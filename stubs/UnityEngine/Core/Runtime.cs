// Stand-in for the Unity player loop (the engine is not rebuilt here): runs frames on a stand-in clock, calls the
// components' Awake, OnEnable, Start, OnMouseDown, Update, LateUpdate, OnGUI, OnDisable and OnDestroy, steps coroutines and Invoke,
// and carries out Destroy and scene loads. The player stand-in and the tests drive it with Frame and Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Runtime
    {
        /// <summary>The length of one frame on the stand-in clock.</summary>
        public static float FrameTime = 0.02f;
        /// <summary>Exceptions the components threw (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action BeforeUpdate, AfterFrame;

        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            { typeof(Renderer), typeof(MeshRenderer) }, { typeof(Collider), typeof(BoxCollider) },
            { typeof(UI.Graphic), typeof(UI.Image) }, { typeof(UI.MaskableGraphic), typeof(UI.Image) },
            { typeof(UI.Selectable), typeof(UI.Button) }
        };

        public sealed class Invocation
        {
            internal readonly string method;
            internal float at;
            internal readonly float repeat;
            internal Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
        }

        #region Life cycle
        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                for (Type s = t; s != null && m == null && s != typeof(MonoBehaviour); s = s.BaseType)
                    m = s.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(t, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message such as "Update" on a component, as Unity does: an IEnumerator result runs as a coroutine, an exception is logged.</summary>
        public static void Send(Component c, string message)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, null);
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
        }

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        internal static void ActiveChanged(Component c, bool nowActive)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (nowActive)
            {
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
            }
            else if (mb.awoken)
            {
                if (mb.enabledValue) Send(mb, "OnDisable");
                mb.StopAllCoroutines();
            }
        }

        internal static void EnabledChanged(Behaviour b, bool now)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (!mb.awoken) { ActiveChanged(mb, true); return; }
            Send(mb, now ? "OnEnable" : "OnDisable");
        }

        internal static void Destroyed(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken) { mb.StopAllCoroutines(); mb.CancelInvoke(); Send(mb, "OnDestroy"); }
        }

        internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add((obj, at)); }
        #endregion

        #region Frames
        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in GameObject.SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.isActiveAndEnabled) yield return mb;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            BeforeUpdate?.Invoke();
            foreach (MonoBehaviour mb in Live().ToArray())
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
            SendMouseEvents();
            foreach (MonoBehaviour mb in Live().ToArray()) if (mb.isActiveAndEnabled && mb.started) Send(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Live().ToArray()) if (mb.isActiveAndEnabled && mb.started) Send(mb, "Update");
            foreach (GameObject go in GameObject.SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) StepTimers(mb, false);
            foreach (MonoBehaviour mb in Live().ToArray()) if (mb.isActiveAndEnabled && mb.started) Send(mb, "LateUpdate");
            foreach (MonoBehaviour mb in Live().ToArray()) if (mb.isActiveAndEnabled && mb.started) Send(mb, "OnGUI");
            foreach (GameObject go in GameObject.SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) StepTimers(mb, true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); if (d.obj) d.obj.DestroyNow(); }
            SceneManagement.SceneManager.FinishLoad();
            AfterFrame?.Invoke();
        }

        static void StepTimers(MonoBehaviour mb, bool endOfFrame)
        {
            foreach (Coroutine co in mb.coroutines.ToArray())
                if (!co.done && co.Ready(endOfFrame)) co.Step();
            mb.coroutines.RemoveAll(c => c.done);
            if (endOfFrame) return;
            foreach (Invocation inv in mb.invocations.ToArray())
            {
                if (inv.at > Time.time || !mb.invocations.Contains(inv)) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else mb.invocations.Remove(inv);
                MethodInfo m = mb.GetType().GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                try { m?.Invoke(mb, null); }
                catch (TargetInvocationException ex) { Report(ex.InnerException); }
            }
        }

        /// <summary>Runs frames until the stand-in clock has moved on by the given seconds.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do Frame(); while (Time.time < end);
        }

        /// <summary>Runs frames until the condition holds, at most the given seconds of the stand-in clock; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        /// <summary>Empties the scene and the engine's own state, for a fresh start.</summary>
        public static void Reset()
        {
            GameObject.ClearScene(true);
            destroyQueue.Clear();
            Errors.Clear();
            Time.Reset();
            Resources.Clear();
            Reset_?.Invoke();
        }
        /// <summary>Other parts of the stand-in clear their state here.</summary>
        public static event Action Reset_;
        #endregion

        #region Placeholders
        /// <summary>The concrete type a placeholder gives when asked for this type.</summary>
        internal static Type ConcreteFor(Type type)
        {
            if (!type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return type;
            concrete.TryGetValue(type, out Type t);
            return t;
        }
        #endregion
    }

    public partial class MonoBehaviour
    {
        internal bool awoken, started;
    }
}
