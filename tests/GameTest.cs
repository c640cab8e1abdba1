using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh: an empty scene, the clock at zero, the game's static state as at start-up, and a
/// fresh copy of src/Assets as Application.dataPath (the game writes into it), so the checkout is never changed; the web
/// service stand-in on a free port, where the settings point (the editor scene's DataBase asks it for the catalogue).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Work;
    protected readonly Server server;

    protected GameTest()
    {
        // Runtime and statics are reset before anything else is set, since ResetStatics would
        // clear fields set earlier.
        Runtime.Reset();
        ResetStatics();
        Work = Path.Combine(Path.GetTempPath(), "cyderel-test-" + Guid.NewGuid().ToString("N"));
        string assets = FindAssets();
        // Scripts are left out; every other file keeps its relative path under Work/Assets.
        foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".cs")))
        {
            string copy = Path.Combine(Work, "Assets", file.Substring(assets.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // Forward slashes, matching the "/" the game joins paths with.
        Application.dataPath = Path.Combine(Work, "Assets").Replace('\\', '/');
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Work, "persistent")).FullName;
        Application.quitRequested = false;
        Player.RegisterScenes();
        // Port 0 takes a free port; the settings can only be rewritten once that port is known.
        server = Server.Start(0, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
        string settings = Path.Combine(Application.streamingAssetsPath, "Exml.xml");
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("127.0.0.1:8360", "127.0.0.1:" + server.Port));
    }

    static string FindAssets()
    {
        // Walks up from the build folder until one holds src/Assets.
        for (string dir = AppDomain.CurrentDomain.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            if (Directory.Exists(Path.Combine(dir, "src", "Assets"))) return Path.Combine(dir, "src", "Assets");
        throw new DirectoryNotFoundException("src/Assets");
    }

    /// <summary>Quits and starts the game again on the same files (Assets, projects, settings): no objects, the clock at zero.</summary>
    protected static void Restart()
    {
        Runtime.Reset();
        ResetStatics();
    }

    /// <summary>The game keeps much in static fields: put them back as a new start would find them.</summary>
    static void ResetStatics()
    {
        // Open generic types are skipped, since their static fields cannot be set.
        foreach (Type t in typeof(test_global).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // The static constructor then runs again, putting field initializers back over the
            // defaults, so this must come after the clearing.
            t.TypeInitializer?.Invoke(null, null);
        }
    }

    /// <summary>Loads a scene of the player ("Login" or "UI") as the player does, and runs its first frame. The editor ("UI")
    /// opens on a project: unless the test chose one, an empty project folder with its empty scene file, as the project window leaves a new one.</summary>
    protected void LoadScene(string name)
    {
        // A test that set btn_path itself, as OpenProject does, keeps its own project.
        if (name == "UI" && all_project.btn_path == null)
        {
            all_project.btn_path = Path.Combine(Work, "project").Replace('\\', '/') + "/";
            foreach (string dir in new[] { "Texture", "Source", "Model", "Avi" }) Directory.CreateDirectory(all_project.btn_path + dir);
            cyderel.xml_to_scene_op.path = all_project.btn_path + "project.xml";   // its empty scene, which the editor opens
            File.WriteAllText(cyderel.xml_to_scene_op.path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>");
        }
        if (name == "UI" && GetAssetBundle.Instance == null)
        {
            // The editor's ops need GetAssetBundle's prefab table, which the Login scene fills;
            // this waits up to 20 for isBo.
            LoadScene("Login");   // the start screen loads the prefab table that the editor's ops use
            Assert.True(Runtime.RunUntil(() => GetAssetBundle.Instance.isBo, 20));
        }
        if (all_project.url_ip == null) all_project.url_ip = GetExml.Get("url_ip");   // as the project window sets it
        SceneManager.LoadNow(SceneManager.Scenes.FindIndex(s => s.name == name));
        Runtime.Frame();
    }

    /// <summary>Opens a new project of the type given ("AR" or "VR") made from the template folders, as all_project.create_file
    /// makes it: its folders copied from src/Assets/LightPrefabs and its empty scene file.</summary>
    protected void OpenProject(string type)
    {
        all_project.btn_path = Path.Combine(Work, "project").Replace('\\', '/') + "/";
        // Each pair is a template folder under LightPrefabs and the project folder it is copied
        // into.
        foreach (string[] dir in new[] { new[] { "ImagePrefabs", "Texture" }, new[] { "Mp4Prefabs", "Source" }, new[] { "ModelPrefabs", "Model" }, new[] { "AVIPrefabs", "Avi" } })
        {
            Directory.CreateDirectory(all_project.btn_path + dir[1]);
            StartScript.SetCopy(Application.dataPath + "/LightPrefabs/" + dir[0], all_project.btn_path + dir[1], type);
        }
        LoginUI.value = type;
        cyderel.xml_to_scene_op.path = all_project.btn_path + "project.xml";
        File.WriteAllText(cyderel.xml_to_scene_op.path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>");
    }

    public virtual void Dispose()
    {
        Runtime.Reset();
        server.Dispose();
        // A temp folder that cannot be deleted does not fail the test.
        try { Directory.Delete(Work, true); } catch (IOException) { }
    }
}
