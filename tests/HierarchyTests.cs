/*
 * Runs the editor scene on a fresh VR project and drives the hierarchy panel through its entry
 * buttons, search field, keyboard shortcuts and delete button. Each test then checks both the
 * scene objects and the panel's group lists. Entry maps an object to its button through a group's
 * two index-aligned lists, where the i-th button in ButList stands for the i-th object in
 * ButObjList. The last test supplies the InspectorUI prefab itself and checks that Inspector_op
 * places the panel on the Canvas and removes it when made inactive.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The hierarchy panel in the UI scene's InspectorUI lists what ParentObj holds, grouped by kind, and selects,
/// renames, hides, locks, filters and deletes objects from its list.
/// </summary>
public class HierarchyTests : GameTest
{
    /// <summary>
    /// Set by Editor, which each test that uses the panel calls first.
    /// </summary>
    HierarchyUI panel;

    /// <summary>
    /// The UI scene with an open VR project: the hierarchy panel where SceenUIl shows it, Hitinfo on ParentObj with
    /// lightCamera's cameras, and the inspector (AttributeUI) that a selection fills.
    /// </summary>
    void Editor()
    {
        OpenProject("VR");
        PlayerPrefs.SetInt("Help", 1);   // the help was shown on an earlier start
        LoadScene("UI");   // with the inspector (Attribute_op) open
        panel = HierarchyUI.Instance;
        Runtime.Frame();
    }

    Transform Entry(GameObject obj)
    {
        // Single throws unless exactly one group lists the object.
        HierarchyUI.OnObj group = panel.onObjList.Single(g => g.ButObjList.Contains(obj));
        return group.ButList[group.ButObjList.IndexOf(obj)].transform;
    }

    static void Click(Transform entry, string button) { EventSystem.Click(entry.Find(button).gameObject); }

    [Fact]
    public void InsertedCubeIsListedAndRenamedHiddenLockedFilteredAndDeletedFromTheList()
    {
        Editor();
        test_global._a("cyderel.NewCube_op", "active");
        // The inserted cube is expected after 0.1 s of frames.
        Runtime.Run(0.1f);
        GameObject cube = ParentObj.Instance.transform.Cast<Transform>().Single(t => t.name == "BOX").gameObject;

        Transform list = panel.transform.Find("SceneContent/Mask/ParentGrid");
        Transform entry = Entry(cube);
        // Cubes are listed in the group whose header object is named "物体".
        Assert.Equal("物体", panel.onObjList.Single(g => g.ButObjList.Contains(cube)).PareObj.name);
        // The entry sits in a group's grid, which is a child of ParentGrid.
        Assert.Same(list, entry.parent.parent);
        Assert.True(entry.gameObject.activeInHierarchy);
        Assert.Equal("BOX", entry.Find("Text").GetComponent<Text>().text);   // the entry shows the object's name

        InputField find = panel.transform.Find("SceneContent/FindInputField").GetComponent<InputField>();
        // "chair" hides the entry and "bo" shows it again, so the filter is expected to match part
        // of "BOX" regardless of case.
        find.text = "chair";
        Assert.False(entry.gameObject.activeSelf);
        find.text = "bo";
        Assert.True(entry.gameObject.activeSelf);

        Click(entry, "RenameButton");
        // Setting the text renames both the object and the entry's label, without onEndEdit being
        // raised.
        entry.Find("InputField").GetComponent<InputField>().text = "Table";
        Assert.Equal("Table", cube.name);
        Assert.Equal("Table", entry.Find("Text").GetComponent<Text>().text);

        Click(entry, "ExamineButton");
        Assert.False(cube.activeSelf);
        Click(entry, "ExamineButton");
        Assert.True(cube.activeSelf);

        // Locking moves the object from layer 8 to layer 12 and turns off its collider. A second
        // click restores both.
        Click(entry, "LockButton");
        Assert.Equal(12, cube.layer);
        Assert.False(cube.GetComponent<BoxCollider>().enabled);
        Click(entry, "LockButton");
        Assert.Equal(8, cube.layer);
        Assert.True(cube.GetComponent<BoxCollider>().enabled);

        // Clicking the entry makes the cube panel.lockObj, which is the object DeleteButton acts
        // on.
        EventSystem.Click(entry.gameObject);
        Assert.Same(cube, panel.lockObj);
        EventSystem.Click(panel.transform.Find("SceneContent/DeleteButton").gameObject);
        Runtime.Frame();
        Assert.False(cube.activeSelf);
        // A deleted object is deactivated and moved under "TemporaryDeleteObj", not destroyed.
        Assert.Equal("TemporaryDeleteObj", cube.transform.parent.name);
        Assert.DoesNotContain(panel.onObjList, g => g.ButObjList.Contains(cube));
    }

    [Fact]
    public void ObjectsOfOneKindShareAGroupAndEachIsListedOnce()
    {
        Editor();
        test_global._a("cyderel.NewCube_op", "active");
        test_global._a("cyderel.NewCube_op", "active");
        Runtime.Run(0.1f);

        // The groups come in this order: objects first, then weather, which holds "晴天".
        Assert.Equal(new[] { "物体", "天气" }, panel.onObjList.Select(g => g.PareObj.name));
        HierarchyUI.OnObj objects = panel.onObjList[0];
        // Both cubes share the name "BOX", yet each appears once.
        Assert.Equal(2, objects.ButObjList.Distinct().Count());
        Assert.All(objects.ButObjList, o => Assert.Equal("BOX", o.name));
        Assert.Equal(new[] { "晴天" }, panel.onObjList[1].ButList.Select(b => b.name));
        // one list under the group button a group (besides the template grid)
        Assert.Equal(3, panel.transform.Find("SceneContent/Mask/ParentGrid").Cast<Transform>().Count(t => t.name == "Grid"));
    }

    [Fact]
    public void CtrlLLocksAndDeleteKeyDeletesTheObjectSelectedInTheList()
    {
        Editor();
        test_global._a("cyderel.NewCube_op", "active");
        Runtime.Run(0.1f);
        GameObject cube = ParentObj.Instance.transform.Cast<Transform>().Single(t => t.name == "BOX").gameObject;
        // Selecting the cube through its entry makes it the object the shortcuts act on.
        EventSystem.Click(Entry(cube).gameObject);

        Player.Do("key LeftControl+L");
        Assert.Equal(12, cube.layer);
        Player.Do("key Delete");

        Assert.False(cube.activeSelf);
        // The first group is the objects group, so deleting its only cube empties it.
        Assert.Empty(panel.onObjList[0].ButObjList);
    }

    [Fact]
    public void InspectorOpOpensTheInspectorPanelOnceOnTheCanvasWithItsHierarchyShown()
    {
        LoadScene("UI");
        GameObject prefab = GameObject.Placeholder("InspectorUI");
        prefab.AddComponent<InspectorUI>();
        prefab.transform.Find("Grid/HierarchyUI").gameObject.AddComponent<HierarchyUI>();
        GetAssetBundle.Instance.assetBundleObjDic["InspectorUI"] = prefab;

        test_global._a("cyderel.Inspector_op", "active");
        // Activating the op twice still adds only one copy next to the scene's own panel.
        test_global._a("cyderel.Inspector_op", "active");
        Runtime.Frame();
        Transform canvas = GameObject.Find("Canvas").transform;
        // The op's copy is expected as the Canvas's third child.
        Transform opened = canvas.GetChild(2);
        Assert.Equal(2, canvas.Cast<Transform>().Count(t => t.name == "InspectorUI"));   // the scene's and the op's one
        Assert.Equal("InspectorUI", opened.name);
        Assert.Equal(new Vector2(0, 1), opened.GetComponent<RectTransform>().anchorMax);
        Assert.True(HierarchyUI.Instance.gameObject.activeInHierarchy);
        Assert.True(HierarchyUI.Instance.transform.IsChildOf(opened));

        test_global._a("cyderel.Inspector_op", "inactive");
        Runtime.Frame();
        // A destroyed Unity object compares as false, so making the op inactive destroys the copy.
        Assert.False(opened);
    }
}
