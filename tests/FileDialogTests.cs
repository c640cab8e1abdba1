/*
 * Drives the in-app file dialog through its grids, buttons and input fields, then checks the
 * folders on disk and the path or name that the dialog hands to OpenEvent or OnEvent. OpenDialog
 * builds a Canvas and puts a "SaveUI" entry in the prefab table, so that Save_op can place the
 * dialog under the Canvas. Labels and Click find grid entries by the text of their "Text" child
 * and skip inactive entries. The desktop variable, which one test changes, is captured when the
 * test object is built and put back in Dispose, so later tests see the old value.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The in-app file dialog (WindowsTest on the "SaveUI" prefab, opened by Save_op): drives, desktop, browse, back and forward, new folder, open and save.</summary>
public class FileDialogTests : GameTest
{
    readonly string desktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
        base.Dispose();
    }

    /// <summary>The Canvas and the "SaveUI" prefab in GetAssetBundle's table; Save_op opens it (for opening a file of the types given, as all_project.open_path does).</summary>
    static Transform OpenDialog(string types = null)
    {
        new GameObject("Canvas").AddComponent<Canvas>();
        var loader = new GameObject("GetAssetBundle");
        loader.SetActive(false);
        GetAssetBundle.Instance = loader.AddComponent<GetAssetBundle>();
        GameObject prefab = GameObject.Placeholder("SaveUI");
        prefab.AddComponent<WindowsTest>();
        // Save_op looks the dialog up under this key. The dialog is later found as
        // "Canvas/SaveUI".
        GetAssetBundle.Instance.assetBundleObjDic["SaveUI"] = prefab;
        test_global._a("cyderel.Save_op", "active");
        // The type filter has the form "label|extension|", as in "All Files|.xml|".
        if (types != null) WindowsTest.Instance.SetOpenPath(null, types);
        Runtime.Frame();
        return GameObject.Find("Canvas/SaveUI").transform;
    }

    static string[] Labels(Transform grid)
    {
        // Blank labels from empty slots are dropped. Ordinal sorting compares by code unit, so the
        // Chinese names and the mixed-case names come out in a fixed order; for example, "Assets"
        // comes before "lessons" because uppercase letters sort first.
        return grid.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => b.Find("Text").GetComponent<Text>().text)
            .Where(t => t != "").OrderBy(t => t, StringComparer.Ordinal).ToArray();
    }

    static void Click(Transform grid, string label)
    {
        // Single throws if no active entry, or more than one, shows the label.
        EventSystem.Click(grid.Cast<Transform>().Single(b => b.gameObject.activeSelf && b.Find("Text").GetComponent<Text>().text == label).gameObject);
    }

    static void Type(Transform window, string field, string text)
    {
        InputField input = window.Find(field).GetComponent<InputField>();
        input.text = text;
        // Setting the text alone does not raise onEndEdit, so the handler is invoked by hand, as
        // when the user finishes typing.
        input.onEndEdit.Invoke(text);
    }

    [Fact]
    public void FromTheDesktopIntoFoldersBackAndForwardAndNewFolders()
    {
        string lesson = Directory.CreateDirectory(Path.Combine(Work, "课程", "模型")).Parent.FullName, model = Path.Combine(lesson, "模型");
        // With this variable set, the "桌面" entry in the drive list opens Work.
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Work);   // Mono's desktop folder
        Transform window = OpenDialog(), grid = window.Find("Hierarchy/Mask/Grid");
        InputField path = window.Find("PathInputField").GetComponent<InputField>();

        Click(window.Find("Project/Mask/Grid"), "桌面");
        Click(grid, "课程");
        Click(grid, "模型");
        // Back goes from 模型 to 课程, whose only child is 模型.
        EventSystem.Click(window.Find("UndoButton").gameObject);
        Assert.Equal(lesson, path.text);
        Assert.Equal(new[] { "模型" }, Labels(grid));
        EventSystem.Click(window.Find("RedoButton").gameObject);
        // After Forward returns to 模型, two clicks make two folders there, and the second one gets
        // the suffix "(1)".
        EventSystem.Click(window.Find("NewButton").gameObject);
        EventSystem.Click(window.Find("NewButton").gameObject);

        Assert.Equal(model, path.text);
        Assert.Equal(new[] { "新建文件夹", "新建文件夹(1)" }, Labels(grid));
        Assert.Equal(2, Directory.GetDirectories(model).Length);
    }

    [Fact]
    public void OpeningAFileFoundFromTheDriveHandsItsPathToTheCaller()
    {
        File.WriteAllText(Path.Combine(Work, "scene.xml"), "<root/>");
        File.WriteAllText(Path.Combine(Work, "notes.txt"), "");
        // The folder is read-only, yet it is still expected in the listing.
        Directory.CreateDirectory(Path.Combine(Work, "lessons")).Attributes = FileAttributes.Directory | FileAttributes.ReadOnly;   // a folder shared read-only
        Transform window = OpenDialog("All Files|.xml|"), grid = window.Find("Hierarchy/Mask/Grid");
        string opened = null;
        WindowsTest.OpenEvent += () => opened = WindowsTest.pathStr;

        Click(window.Find("Project/Mask/Grid"), "/");
        // The root listing holds Work's first path segment; for example, "/tmp/cyderel-test-…"
        // gives "tmp".
        Assert.Contains(Work.Split('/')[1], Labels(grid));
        Type(window, "PathInputField", Work);
        // With the ".xml" filter, notes.txt is hidden while every folder is still shown. "Assets"
        // and "persistent" are the folders that GameTest creates in Work.
        Assert.Equal(new[] { "Assets", "lessons", "persistent", "scene.xml" }, Labels(grid));   // only the type asked for
        Click(grid, "scene.xml");
        EventSystem.Click(window.Find("OpenButton").gameObject);
        Runtime.Frame();

        Assert.Equal(Path.Combine(Work, "scene.xml"), opened);
        // Opening the file also removes the dialog from the Canvas.
        Assert.Null(GameObject.Find("Canvas/SaveUI"));
    }

    [Fact]
    public void SavingWithANameGivesTheCallerTheFolderAndName()
    {
        Transform window = OpenDialog();
        string saved = null;
        WindowsTest.OnEvent += () => saved = WindowsTest.pathStr + "|" + WindowsTest.nameStr;

        Type(window, "PathInputField", Work);
        Type(window, "SaveNameInputField", "场景1");
        EventSystem.Click(window.Find("SaveButton").gameObject);

        // The path handed over is the folder, then the name, then a trailing "/"; the name is also
        // handed over on its own.
        Assert.Equal(Work + "/场景1/|场景1", saved);
    }

    [Fact]
    public void AFolderThatIsNotThereIsLeftOutOfTheHistoryAndSavingAfterGoingBackUsesTheFolderShown()
    {
        string lesson = Directory.CreateDirectory(Path.Combine(Work, "课程", "模型")).Parent.FullName;
        Transform window = OpenDialog();
        Type(window, "PathInputField", lesson);
        Click(window.Find("Hierarchy/Mask/Grid"), "模型");
        // This folder does not exist, so it is not recorded in the history. One Undo therefore
        // steps from 模型 back to lesson.
        Type(window, "PathInputField", Path.Combine(Work, "没有"));
        EventSystem.Click(window.Find("UndoButton").gameObject);

        Assert.Equal(lesson, window.Find("PathInputField").GetComponent<InputField>().text);
        Type(window, "SaveNameInputField", "场景1");
        EventSystem.Click(window.Find("SaveButton").gameObject);
        // Saving after going back uses the folder shown, with the scene name appended.
        Assert.Equal(lesson + "/场景1/", WindowsTest.pathStr);
    }
}
