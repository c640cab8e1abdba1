// Stand-in for Unity's Resources, AssetBundle and TextAsset (the engine is not rebuilt here). Data files are read from the
// project's Resources folders; prefabs and art made in the Unity editor are not there, so they load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static void Clear() { loaded.Clear(); }

        static string FindFile(string path)
        {
            if (!Directory.Exists(Application.dataPath)) return null;
            foreach (string dir in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
            {
                string folder = Path.GetDirectoryName(Path.Combine(dir, path));
                if (!Directory.Exists(folder)) continue;
                string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta"));
                if (file != null) return file;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (loaded.TryGetValue(key, out Object o) && o) return o;
            string file = FindFile(path);
            string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object) && (ext == ".txt" || ext == ".xml" || ext == ".json" || ext == ".bytes"))
                o = file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            else if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Object) && (ext == ".png" || ext == ".jpg"))
            {
                // A missing image file still gives a blank 2x2 texture here, whereas Unity's
                // Resources.Load returns null.
                var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                if (file != null) tex.LoadImage(File.ReadAllBytes(file));
                o = tex;
            }
            else o = AssetBundle.Blank(Path.GetFileName(path), systemTypeInstance);
            loaded[key] = o;
            return o;
        }
        /// <summary>
        /// LoadAll always returns an empty array here, whereas Unity loads every matching asset
        /// under the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        /// <summary>
        /// This does nothing and returns nothing, whereas Unity unloads unreferenced assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's knowledge of the prefabs: the game's components that sit on the one of this name.</summary>
        public static Action<GameObject> PrefabMade;

        /// <summary>A blank placeholder asset of the asked type, for art made in the Unity editor.</summary>
        internal static Object Blank(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.Placeholder(name);
                PrefabMade?.Invoke(go);
                return typeof(Component).IsAssignableFrom(type) ? (Object)go.GetComponent(type) : go;
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) }; }
        /// <summary>
        /// The bytes are ignored here, so the bundle starts empty and unnamed.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }
        public Object mainAsset { get { return LoadAsset(name); } }
        /// <summary>The project's bundles of textures are named "..._asset", its bundles of prefabs "..._prefab".</summary>
        public Object LoadAsset(string name) { return LoadAsset(name, this.name.Contains("_asset") ? typeof(Texture2D) : typeof(GameObject)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            string key = name + "|" + type.FullName;
            if (!assets.TryGetValue(key, out Object o) || !o) assets[key] = o = Blank(name, type);
            return o;
        }
        public T[] LoadAllAssets<T>() where T : Object { return assets.Values.OfType<T>().ToArray(); }
        public string[] GetAllAssetNames() { return assets.Keys.Select(k => k.Split('|')[0]).ToArray(); }
        /// <summary>
        /// Unloading does nothing here, so cached assets stay in the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
