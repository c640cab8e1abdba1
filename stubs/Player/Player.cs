// Stand-in for the Unity player (the engine is not rebuilt here): it loads the game assembly and the scenes listed in
// scenes/, runs frames on the stand-in clock, and plays the user's part from standard input, one command a line:
//   click PATH | type PATH TEXT | set PATH VALUE | key NAME | mouse X Y [BUTTON] | wait SECONDS | show [PATH] | quit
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

    /// <summary>The game writes into its Assets folder: it gets a fresh copy, so the checkout is never changed.</summary>
    static string PrepareData(string assets, string work)
    {
        string copy = Path.Combine(work, "Assets");
        if (Directory.Exists(work)) Directory.Delete(work, true);
        foreach (string dir in Directory.GetDirectories(assets, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(assets, copy));
        Directory.CreateDirectory(copy);
        foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
            if (!file.EndsWith(".cs")) File.Copy(file, file.Replace(assets, copy));
        return copy.Replace('\\', '/');
    }

    #region Scenes
    /// <summary>The scenes of the build, in order: the start scene "Login", then "UI".</summary>
    public static void RegisterScenes()
    {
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
    /// A scene file: one object a line, "path [tag=T] [layer=N] [inactive] [complete]: Component, Component" (a component
    /// written "-Component" is added unticked, disabled). The objects are placeholders for what the Unity editor laid out: they
    /// hold the listed components and grow what the scripts ask of them; a "complete" object is laid out in full by its lines
    /// (its children and components are only those listed), so it grows nothing, as in Unity.
    /// </summary>
    static void Build(string file)
    {
        var roots = new List<GameObject>();
        var inactive = new List<GameObject>();
        var complete = new List<GameObject>();
        foreach (string raw in File.ReadAllLines(file))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] halves = line.Split(new[] { ':' }, 2);
            string[] head = halves[0].Trim().Split(' ');
            string path = head[0].Replace('+', ' ');
            string[] parts = path.Split('/');
            GameObject go = roots.FirstOrDefault(r => r.name == parts[0]);
            if (go == null)
            {
                go = GameObject.Placeholder(parts[0], true);
                go.SetActive(false);
                roots.Add(go);
            }
            if (parts.Length > 1) go = go.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
            foreach (string option in head.Skip(1))
            {
                if (option.StartsWith("tag=")) go.tag = option.Substring(4);
                else if (option.StartsWith("layer=")) go.layer = int.Parse(option.Substring(6));
                else if (option == "inactive") inactive.Add(go);
                else if (option == "complete") complete.Add(go);
            }
            if (halves.Length > 1)
                foreach (string c in halves[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    Type type = Find(c.TrimStart('-'));
                    Component added = go.GetComponent(type) ?? go.AddComponent(type);
                    if (c.StartsWith("-")) ((Behaviour)added).enabled = false;
                }
        }
        foreach (GameObject go in complete) go.isPlaceholder = false;
        foreach (GameObject go in inactive) go.SetActive(false);
        foreach (GameObject root in roots) if (!inactive.Contains(root)) root.SetActive(true);
    }
    #endregion

    #region Commands
    static GameObject Target(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("nothing active at " + path);
        return go;
    }

    static void Do(string line)
    {
        string[] w = line.Split(new[] { ' ' }, 2);
        string rest = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "click":
                EventSystem.Click(Target(rest));
                break;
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
                GameObject go = Target(rest.Substring(0, cut));
                string value = rest.Substring(cut + 1);
                if (go.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(value);
                else if (go.GetComponent<Slider>() is Slider s) s.value = float.Parse(value);
                else if (go.GetComponent<Dropdown>() is Dropdown d) d.value = int.Parse(value);
                else if (go.GetComponent<Scrollbar>() is Scrollbar b) b.value = float.Parse(value);
                break;
            }
            case "key":
            {
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
                Input.PressKey(key);
                Runtime.Frame();
                Input.ReleaseKey(key);
                break;
            }
            case "mouse":
            {
                string[] a = rest.Split(' ');
                Input.SetMousePosition(new Vector3(float.Parse(a[0]), float.Parse(a[1]), 0));
                if (a.Length > 2)
                {
                    int button = int.Parse(a[2]);
                    Input.PressMouse(button);
                    Runtime.Frame();
                    Input.ReleaseMouse(button);
                }
                break;
            }
            case "wait":
                Runtime.Run(float.Parse(rest));
                return;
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
                if (under.Length > 0 && !path.StartsWith(under)) continue;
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
