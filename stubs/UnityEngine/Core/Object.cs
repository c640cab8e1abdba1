// Stand-in for Unity's UnityEngine.Object (the engine is not rebuilt here): names, identity, Unity's null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        #region Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Runtime.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            // The allowDestroyingAssets argument is ignored here, so any object is destroyed at
            // once, whereas Unity refuses to destroy an asset unless that argument is true.
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub marks the root of the given object's hierarchy to be kept across loads,
            // whereas Unity does this only for root GameObjects and components on them, and
            // otherwise only warns.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original) { return CloneOf(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return CloneOf(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return CloneOf(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneOf(original, null, true, (position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return CloneOf(original, parent, true, (position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneOf(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneOf(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)CloneOf(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)CloneOf(original, null, true, (position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)CloneOf(original, parent, true, (position, rotation)); }

        static Object CloneOf(Object original, Transform parent, bool worldSpace, (Vector3, Quaternion)? pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An original that is not a GameObject or component is copied field for field, so
                // its reference fields point at the same objects as the original's, whereas Unity
                // makes a serialized copy.
                Object copy = (Object)original.MemberwiseClone();
                typeof(Object).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++nextId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (pose.HasValue)
            {
                t.SetParent(parent, false);
                t.position = pose.Value.Item1;
                t.rotation = pose.Value.Item2;
            }
            else if (parent != null)
            {
                if (worldSpace)
                {
                    Transform st = source.transform;
                    t.SetParent(parent, false);
                    t.position = st.position; t.rotation = st.rotation;
                }
                else t.SetParent(parent, false);
            }
            foreach (var pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            clone.Enter();
            return original is GameObject ? clone : map[original];
        }

        static bool Serialized(FieldInfo f)
        {
            // Every field declared in this stub's own assembly counts as serialized here, private
            // and readonly ones included, whereas Unity copies only public or [SerializeField]
            // fields that are not readonly.
            if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly && f.DeclaringType.Assembly != typeof(Object).Assembly) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
            {
                if (t == typeof(Transform)) break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 8) return value;
            // A UnityEvent comes out empty in the clone, dropping its persistent listeners, which
            // Unity's Instantiate copies.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(t);
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (t.IsValueType) return value;
            if (!t.IsSerializable) return value;
            object clone = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
            return clone;
        }
        #endregion
    }

    /// <summary>
    /// Only some of Unity's HideFlags members are declared here, though DontSave and
    /// HideAndDontSave keep Unity's values.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
}
