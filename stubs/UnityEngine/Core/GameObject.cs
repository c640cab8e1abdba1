// Stand-in for Unity's UnityEngine.GameObject (the engine is not rebuilt here): the scene's objects, their components,
// activation, tags and layers, and the blank placeholders that stand for prefabs and art made in the Unity editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder, asset, keepOnLoad, entered;
        bool activeSelfValue = true;
        Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool placeholder, bool asset)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.asset = asset;
            transformValue = new Transform();
            Attach(transformValue);
            if (!asset) { all.Add(this); entered = true; }
        }

        /// <summary>A blank object standing for art or a prefab made in the editor (an asset, or an object of a scene):
        /// it grows the children and components asked of it.</summary>
        public static GameObject Placeholder(string name, bool inScene = false) { return new GameObject(name, true, !inScene); }
        public bool isPlaceholder { get { return placeholder; } }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// A tag that is not defined simply gives false in this stub, whereas Unity raises an error
        /// for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }
        /// <summary>
        /// Every object reports the active scene here, whereas Unity returns the scene the object
        /// actually belongs to.
        /// </summary>
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

        #region Scene
        internal static IEnumerable<GameObject> SceneObjects() { return all.Where(g => !g.destroyed).ToArray(); }
        internal static void ClearScene(bool everything)
        {
            foreach (GameObject go in all.ToArray())
                if (!go.destroyed && go.transform.parent == null && (everything || !go.keepOnLoad)) go.DestroyNow();
            all.RemoveAll(g => g.destroyed);
        }

        static GameObject FindPath(IEnumerable<GameObject> roots, string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject root in roots)
            {
                if (root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            var live = SceneObjects().Where(g => g.activeInHierarchy).ToList();
            if (name.Contains("/"))
            {
                var roots = name.StartsWith("/") ? live.Where(g => g.transform.parent == null) : live;
                return FindPath(roots, name);
            }
            return live.FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// An undefined tag yields an empty array in this stub instead of the error Unity raises.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
        #endregion

        #region Activation
        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Propagate(activeInHierarchy);
        }

        /// <summary>Calls Awake/OnEnable (or OnDisable) down the tree for objects whose activeInHierarchy changed.</summary>
        internal void Propagate(bool nowActive)
        {
            if (!activeSelfValue) return;
            foreach (Component c in components.ToArray()) Runtime.ActiveChanged(c, nowActive);
            foreach (Transform child in transform.Children()) child.gameObject.Propagate(nowActive);
        }

        /// <summary>A new tree (made by Instantiate or taken into the scene) wakes up.</summary>
        internal void Enter()
        {
            foreach (GameObject go in Tree()) if (!go.entered && !go.asset) { go.entered = true; all.Add(go); }
            if (activeInHierarchy) Propagate(true);
        }
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.Children()) foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }
        #endregion

        #region Components
        void Attach(Component c)
        {
            c.gameObjectValue = this;
            c.name = name;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && GetComponentStrict(need) == null) AddComponent(need);
            Component c;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transformValue)) return transformValue;
                c = (Component)Activator.CreateInstance(type, true);
                ((Transform)c).TakeOver(transformValue);
                components.Remove(transformValue);
                transformValue.destroyed = true;
                transformValue = (Transform)c;
                c.gameObjectValue = this;
                components.Insert(0, c);
                if (placeholder && c is RectTransform rt) rt.sizeDelta = Vector2.zero;   // its layout is not known: it takes no room
                return c;
            }
            c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            InitSerialized(c);
            if (placeholder) FillPlaceholderFields(c, 0);
            if (activeInHierarchy) Runtime.ActiveChanged(c, true);
            return c;
        }

        internal Component GetComponentStrict(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = GetComponentStrict(type);
            // On a placeholder a missing component is added and returned, where Unity's
            // GetComponent gives null.
            if (c == null && placeholder && !type.IsInterface)
            {
                Type make = Runtime.ConcreteFor(type);
                if (make != null) c = AddComponent(make);
            }
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);
        }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToArray();
        }
        /// <summary>
        /// Inactive parents are searched too in this stub, while Unity's GetComponentInParent skips
        /// inactive objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }
        /// <summary>
        /// As above, inactive objects are included here, unlike Unity's default for
        /// GetComponentsInParent.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.components.OfType<T>());
            return found.ToArray();
        }

        /// <summary>As Unity's serializer does, a new component's serialized lists, arrays and strings start empty rather than null.</summary>
        internal static void InitSerialized(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        /// <summary>A component added to a placeholder gets placeholder children for its empty public object fields.</summary>
        internal static void FillPlaceholderFields(Component c, int depth)
        {
            if (depth > 3) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) as Object) continue;
                Type ft = f.FieldType;
                if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                Transform child = c.transform.Find(f.Name);
                if (child == null)
                {
                    child = new GameObject(f.Name, true, c.gameObject.asset) { layer = c.gameObject.layer }.transform;
                    child.SetParent(c.transform, false);
                }
                if (ft == typeof(GameObject)) f.SetValue(c, child.gameObject);
                else if (ft == typeof(Transform)) f.SetValue(c, child);
                else
                {
                    Type make = Runtime.ConcreteFor(ft);
                    if (make == null) continue;
                    Component inner = child.gameObject.GetComponentStrict(make);
                    if (inner == null)
                    {
                        inner = (Component)Activator.CreateInstance(make, true);
                        child.gameObject.Attach(inner);
                        InitSerialized(inner);
                        FillPlaceholderFields(inner, depth + 1);
                        if (child.gameObject.activeInHierarchy) Runtime.ActiveChanged(inner, true);
                    }
                    f.SetValue(c, inner);
                }
            }
        }

        internal void RemoveComponent(Component c) { components.Remove(c); }
        #endregion

        #region Copy and destroy
        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.placeholder, false) { tag = source.tag, layer = source.layer };
            copy.entered = false;
            all.Remove(copy);
            copy.activeSelfValue = source.activeSelfValue;
            if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
            copy.transform.CopyLocal(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).enabledValue = b.enabledValue;
                map[c] = n;
            }
            foreach (Transform child in source.transform.Children())
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Propagate(false);
            foreach (Transform child in transform.Children().ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) Runtime.Destroyed(c);
            transform.SetParent(null, false);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            all.Remove(this);
        }
        #endregion

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        /// <summary>
        /// A method name that no component has is silently ignored in this stub, while Unity's
        /// default RequireReceiver option logs an error for it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject CreatePrimitive(PrimitiveType type) { return Runtime.CreatePrimitive(type); }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
