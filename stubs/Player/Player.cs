// Stand-in for the Unity player (the engine is not rebuilt here): it loads the game assembly and the scenes listed in
// scenes/, runs frames on the stand-in clock, and plays the user's part from standard input, one command a line:
//   click PATH | hover PATH | drag PATH X Y | type PATH TEXT | set PATH VALUE | key NAME[+NAME...] |
//   mouse X Y [BUTTON [down|up]] | wheel DELTA | wait SECONDS | show [PATH] | quit
// A PATH names active objects from a root down; a segment "NAME#N" is the N-th child of that name, "NAME@TEXT" the one
// that shows TEXT in its Text or a child's, and a name that holds '/' is written as it is. click, hover and drag put the
// pointer on the object as a hand on the mouse does; mouse moves it over a few frames, a button held between down and up.
// After each command it prints the texts on screen that changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    static readonly Assembly[] assemblies =
    {
        Assembly.Load("Assembly-CSharp"), typeof(GameObject).Assembly, Assembly.Load("Plugins")
    };
    static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static int Main(string[] args)
    {
        string work = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "cyderel-player");
        Application.dataPath = PrepareData(Application.dataPath, work);
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(work, "persistent")).FullName;
        RegisterScenes();
        SceneManager.LoadNow(0);
        Runtime.Run(0.1f);
        Print(false);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Do(line); }
            catch (Exception ex) { Console.WriteLine("! " + ex.Message); }
            Print(false);
        }
        return 0;
    }

    /// <summary>The game writes into its Assets folder: it works on a copy, so the checkout is never changed. The copy is
    /// made only when the work folder has none: a later start there finds what the earlier ones left (the recent list).</summary>
    static string PrepareData(string assets, string work)
    {
        string copy = Path.Combine(work, "Assets");
        if (Directory.Exists(copy)) return copy.Replace('\\', '/');
        foreach (string dir in Directory.GetDirectories(assets, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(assets, copy));
        Directory.CreateDirectory(copy);
        foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
            if (!file.EndsWith(".cs")) File.Copy(file, file.Replace(assets, copy));
        return copy.Replace('\\', '/');
    }

    #region Scenes
    /// <summary>The scenes of the build, in order: the start scene "Login", then "UI". A prefab made from a bundle or
    /// Resources gets what prefabs.txt lays out on it (the lines of its name and of its children), as a scene line does.</summary>
    public static void RegisterScenes()
    {
        string[] prefabs = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scenes", "prefabs.txt"))
            .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        AssetBundle.PrefabMade = prefab =>
        {
            string[] mine = prefabs.Where(l => (l.Split(':', ' ')[0] + "/").StartsWith(prefab.name + "/")).ToArray();
            Lay(mine, (path, strict) =>
            {
                if (!path.Contains("/")) return prefab;
                string[] parts = path.Replace('+', ' ').Split('/');
                Transform parent = parts.Length > 2 ? prefab.transform.Find(string.Join("/", parts.Skip(1).Take(parts.Length - 2))) : prefab.transform;
                Transform child = parent.Cast<Transform>().FirstOrDefault(c => c.name == parts.Last());
                if (child == null)
                {
                    child = (strict ? new GameObject(parts.Last()) : GameObject.Placeholder(parts.Last())).transform;
                    child.gameObject.layer = parent.gameObject.layer;   // on its parent's layer, as a grown child is
                    child.SetParent(parent, false);
                }
                return child.gameObject;
            });
        };
        SceneManager.Scenes.Clear();
        foreach (string name in new[] { "Login", "UI" })
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scenes", name + ".scene");
            SceneManager.Scenes.Add((name, () => Build(path)));
        }
    }

    static Type Find(string name)
    {
        foreach (Assembly a in assemblies)
        {
            Type t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name);
            if (t != null) return t;
        }
        throw new ArgumentException("no component type " + name);
    }

    /// <summary>
    /// A scene file: one object a line, "path [option ...]: Component, Component" (a component written "-Component" is added
    /// unticked, disabled; "+" in a path or value stands for a space). The objects are placeholders for what the Unity editor
    /// laid out: they hold the listed components and grow what the scripts ask of them (children grown on a placeholder take
    /// its layer). The options, the values the editor set:
    ///   tag=T  layer=N  inactive  strict (Find and GetComponent give null for what is not listed)
    ///   position=x,y,z  rotation=x,y,z (Euler angles)  scale=x,y,z (local)  size=w,h (its RectTransform's sizeDelta)
    ///   ortho=S (its Camera orthographic, of size S)  options=A|B|C (its Dropdown's options)
    ///   texture=PATH (a picture under Assets on its renderer's material)  sprite=NAME (its Image's art: a blank sprite of that name)
    /// A MeshFilter named on a line holds a stand-in mesh, a unit cube (the art is not here), so colliders fit it.
    /// A component written "Component(field=path field=path)" has those fields set to the objects at those paths (or their
    /// component of the field's type), as the editor links one scene object to another; a property stands for the
    /// serialized field behind it (Toggle.group).
    /// As Unity loads a scene, every object is active (GameObject.Find sees it) before the first Awake runs: the roots wake
    /// up together under an inactive holder that is then taken away.
    /// </summary>
    static void Build(string file)
    {
        var roots = new List<GameObject>();
        var holder = new GameObject("scene loading");
        holder.SetActive(false);
        GameObject At(string path, bool strict)
        {
            string[] parts = path.Replace('+', ' ').Split('/');
            GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
            if (root == null)
            {
                root = strict ? new GameObject(parts[0]) : GameObject.Placeholder(parts[0], true);
                root.transform.SetParent(holder.transform, false);
                roots.Add(root);
            }
            Transform t = root.transform;
            foreach (string part in parts.Skip(1))
            {
                Transform next = t.Cast<Transform>().FirstOrDefault(c => c.name == part) ?? (strict ? new GameObject(part) : GameObject.Placeholder(part, true)).transform;
                next.SetParent(t, false);
                t = next;
            }
            return t.gameObject;
        }
        Lay(File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")), At);
        holder.SetActive(true);
        foreach (GameObject root in roots) root.transform.SetParent(null, false);
        UnityEngine.Object.DestroyImmediate(holder);
    }

    /// <summary>Lays out the lines of a scene or prefab on the objects that At gives for their paths.</summary>
    static void Lay(IEnumerable<string> lines, Func<string, bool, GameObject> At)
    {
        var inactive = new List<GameObject>();
        var links = new List<(Component c, string field, string path)>();
        foreach (string line in lines)
        {
            string[] halves = line.Split(new[] { ':' }, 2);
            string[] head = halves[0].Trim().Split(' ');
            GameObject go = At(head[0], head.Contains("strict"));
            foreach (string option in head.Where(o => o.StartsWith("tag=") || o.StartsWith("layer=")))
                if (option.StartsWith("tag=")) go.tag = option.Substring(4);
                else go.layer = int.Parse(option.Substring(6));
            if (halves.Length > 1)
                foreach (string c in halves[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    string[] named = c.TrimEnd(')').Split('(');
                    Type type = Find(named[0].TrimStart('-'));
                    Component added = go.GetComponent(type) ?? go.AddComponent(type);
                    if (added is Renderer drawn && drawn.sharedMaterial == null)   // the editor's renderers have their material
                        drawn.sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
                    if (added is MeshFilter filter && filter.sharedMesh == null)
                    {
                        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        filter.sharedMesh = cube.GetComponent<MeshFilter>().sharedMesh;
                        UnityEngine.Object.DestroyImmediate(cube);
                    }
                    if (c.StartsWith("-"))
                        if (added is Renderer r) r.enabled = false;    // renderers and colliders have the tick box too
                        else if (added is Collider col) col.enabled = false;
                        else ((Behaviour)added).enabled = false;
                    if (named.Length > 1)
                        foreach (string link in named[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            links.Add((added, link.Split('=')[0], link.Split('=')[1]));
                }
            foreach (string option in head.Skip(1))
            {
                string value = option.Substring(option.IndexOf('=') + 1).Replace('+', ' ');
                float[] v = option.Contains(",") ? value.Split(',').Select(float.Parse).ToArray() : null;
                if (option == "inactive") inactive.Add(go);
                else if (option.StartsWith("position=")) go.transform.localPosition = new Vector3(v[0], v[1], v[2]);
                else if (option.StartsWith("rotation=")) go.transform.localEulerAngles = new Vector3(v[0], v[1], v[2]);
                else if (option.StartsWith("scale=")) go.transform.localScale = new Vector3(v[0], v[1], v[2]);
                else if (option.StartsWith("size=")) (go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>()).sizeDelta = new Vector2(v[0], v[1]);
                else if (option.StartsWith("ortho="))
                {
                    go.GetComponent<Camera>().orthographic = true;
                    go.GetComponent<Camera>().orthographicSize = float.Parse(value);
                }
                else if (option.StartsWith("options=")) go.GetComponent<Dropdown>().AddOptions(value.Split('|').ToList());
                else if (option.StartsWith("texture="))
                {
                    var picture = new Texture2D(2, 2) { name = Path.GetFileName(value) };
                    picture.LoadImage(File.ReadAllBytes(Path.Combine(Application.dataPath, value)));
                    go.GetComponent<Renderer>().sharedMaterial.mainTexture = picture;
                }
                else if (option.StartsWith("sprite="))
                {
                    Sprite art = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                    art.name = value;
                    go.GetComponent<Image>().sprite = art;
                }
            }
        }
        foreach (var (c, field, path) in links)
        {
            FieldInfo f = c.GetType().GetField(field);
            PropertyInfo p = f == null ? c.GetType().GetProperty(field) : null;
            Type type = f?.FieldType ?? p.PropertyType;
            GameObject target = At(path, false);
            object value = type == typeof(GameObject) ? (object)target : target.GetComponent(type);
            if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
            Transform blank = c.transform.Cast<Transform>().FirstOrDefault(t => t.name == field);
            if (blank != null && blank.gameObject != target) UnityEngine.Object.DestroyImmediate(blank.gameObject);
        }
        foreach (GameObject go in inactive) go.SetActive(false);
    }
    #endregion

    #region Commands
    /// <summary>The active object at the path (see the header); a path that names nothing laid out is looked up as
    /// GameObject.Find does, so a placeholder grows it.</summary>
    static GameObject Target(string path)
    {
        GameObject go = Walk(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null), path)
            ?? (path.IndexOfAny(new[] { '#', '@' }) < 0 ? GameObject.Find(path) : null);
        if (go == null) throw new ArgumentException("nothing active at " + path);
        return go;
    }

    static GameObject Walk(IEnumerable<Transform> children, string path)
    {
        List<Transform> live = children.Where(c => c.gameObject.activeInHierarchy).ToList();
        foreach (Transform c in live)
        {
            if (path == c.name) return c.gameObject;
            if (path.StartsWith(c.name + "/") && Walk(c.Cast<Transform>(), path.Substring(c.name.Length + 1)) is GameObject found) return found;
        }
        string part = path.Split('/')[0];
        int at = part.IndexOf('@'), nth = part.LastIndexOf('#');
        Transform pick = null;
        if (at > 0)
            pick = live.FirstOrDefault(c => c.name == part.Substring(0, at) && c.GetComponentsInChildren<Text>().Any(t => t.text == part.Substring(at + 1)));
        else if (nth > 0 && int.TryParse(part.Substring(nth + 1), out int n))
            pick = live.Where(c => c.name == part.Substring(0, nth)).ElementAtOrDefault(n - 1);
        if (pick == null) return null;
        return part == path ? pick.gameObject : Walk(pick.Cast<Transform>(), path.Substring(part.Length + 1));
    }

    /// <summary>The hand on the mouse moves the pointer to the point over a few frames; a button held stays held.</summary>
    static void MoveMouse(float x, float y)
    {
        Vector3 from = Input.mousePosition, to = new Vector3(x, y, 0);
        for (int i = 1; i <= 5; i++) { Input.SetMousePosition(Vector3.Lerp(from, to, i / 5f)); Runtime.Frame(); }
    }

    /// <summary>A mouse button pressed ("down", held), let go ("up"), or clicked (anything else: down, a frame, up).</summary>
    static void Press(int button, string how)
    {
        if (how != "up") { Input.PressMouse(button); Runtime.Frame(); }
        if (how != "down") Input.ReleaseMouse(button);
    }

    /// <summary>Does one command of the user's (see the header), then runs the frames that follow it.</summary>
    public static void Do(string line)
    {
        string[] w = line.Split(new[] { ' ' }, 2);
        string rest = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "click":
                EventSystem.PointAt(Target(rest));
                Press(0, "");
                break;
            case "hover":
                EventSystem.PointAt(Target(rest));
                break;
            case "drag":
            {
                string[] a = rest.Split(' ');
                EventSystem.PointAt(Target(string.Join(" ", a.Take(a.Length - 2))));
                Runtime.Frame();    // the pointer is on the object before the button goes down
                Press(0, "down");
                MoveMouse(float.Parse(a[a.Length - 2]), float.Parse(a[a.Length - 1]));
                Press(0, "up");
                break;
            }
            case "type":
            {
                int cut = rest.IndexOf(' ');
                string path = cut < 0 ? rest : rest.Substring(0, cut), text = cut < 0 ? "" : rest.Substring(cut + 1);
                InputField field = Target(path).GetComponent<InputField>();
                field.text = text;
                field.onEndEdit.Invoke(text);
                break;
            }
            case "set":
            {
                int cut = rest.LastIndexOf(' ');
                string path = rest.Substring(0, cut), value = rest.Substring(cut + 1);
                switch (Target(path).GetComponents<Selectable>().FirstOrDefault())   // the control that is there: none is grown
                {
                    case Toggle t: t.isOn = bool.Parse(value); break;
                    case Slider s: s.value = float.Parse(value); break;
                    case Dropdown d: d.value = int.Parse(value); break;
                    case Scrollbar b: b.value = float.Parse(value); break;
                    default: throw new ArgumentException("no toggle, slider, drop-down or scroll bar at " + path);
                }
                break;
            }
            case "key":
            {
                KeyCode[] keys = rest.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
                foreach (KeyCode key in keys) Input.PressKey(key);
                Runtime.Frame();
                foreach (KeyCode key in keys) Input.ReleaseKey(key);
                break;
            }
            case "mouse":
            {
                string[] a = rest.Split(' ');
                MoveMouse(float.Parse(a[0]), float.Parse(a[1]));
                if (a.Length > 2) Press(int.Parse(a[2]), a.Length > 3 ? a[3] : "");
                break;
            }
            case "wheel":
                Input.Scroll(float.Parse(rest));
                break;
            case "wait":
            {
                float end = Time.time + float.Parse(rest);
                while (Time.time < end - Runtime.FrameTime / 2) { Runtime.Frame(); Print(false); }
                return;
            }
            case "show":
                Print(true, rest);
                return;
            case "quit":
                Application.Quit();
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
        Runtime.Run(0.2f);
    }
    #endregion

    #region Screen
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static Dictionary<string, string> Screen(string under)
    {
        var state = new Dictionary<string, string>();
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                string path = PathOf(t);
                if (under.Length > 0 && path != under && !path.StartsWith(under + "/")) continue;
                InputField field = t.GetComponents<InputField>().FirstOrDefault();
                string text = field != null ? "[" + field.text + "]" : t.GetComponents<Text>().FirstOrDefault()?.text;
                if (under.Length > 0 || !string.IsNullOrEmpty(text)) state[path] = text ?? "";
            }
        return state;
    }

    /// <summary>Prints the texts on screen: all of them (show), or those that changed since the last print.</summary>
    static void Print(bool all, string under = "")
    {
        Dictionary<string, string> now = Screen(under);
        foreach (var pair in now.OrderBy(p => p.Key, StringComparer.Ordinal))
            if (all || !shown.TryGetValue(pair.Key, out string before) || before != pair.Value)
                Console.WriteLine("  " + pair.Key + (pair.Value.Length > 0 ? ": " + pair.Value.Replace("\n", " | ") : ""));
        if (!all)
        {
            foreach (string gone in shown.Keys.Where(k => !now.ContainsKey(k)).OrderBy(k => k, StringComparer.Ordinal))
                Console.WriteLine("  - " + gone);
            shown = now;
        }
    }
    #endregion
}
