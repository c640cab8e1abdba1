using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 12: the hierarchy panel in the UI scene's InspectorUI lists what ParentObj holds, grouped by kind, and selects,
/// renames, hides, locks, filters and deletes objects from its list.
/// </summary>
public class HierarchyTests : GameTest
{
    HierarchyUI panel;

    /// <summary>
    /// The UI scene with an open VR project: the hierarchy panel where SceenUIl shows it, Hitinfo on ParentObj with
    /// lightCamera's cameras, and the inspector (AttributeUI) that a selection fills.
    /// </summary>
    void Editor()
    {
        all_project.btn_path = Path.Combine(Work, "proj").Replace('\\', '/') + "/";
        Directory.CreateDirectory(all_project.btn_path + "Model");
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ModelPrefabs", all_project.btn_path + "Model", "VR");
        LoginUI.value = "VR";
        LoadScene("UI");
        var hit = GameObject.Find("ParentObj").GetComponent<Hitinfo>();
        Transform cameras = GameObject.Find("Cameras").transform;
        hit.mainCamera = cameras.Find("TopCamera").gameObject;
        hit.forwardCamera = cameras.Find("ForwardCamera").gameObject;
        var loader = new GameObject("GetAssetBundle");
        loader.SetActive(false);
        GetAssetBundle.Instance = loader.AddComponent<GetAssetBundle>();
        foreach (Type t in new[] { typeof(AttributeUI), typeof(TransformUI), typeof(CompileUI) })
            GetAssetBundle.Instance.assetBundleObjDic[t.Name] = GameObject.Placeholder(t.Name).AddComponent(t).gameObject;
        test_global._a("cyderel.Attribute_op", "active");
        Transform inspector = GameObject.Find("Canvas").transform.Find("InspectorUI");
        panel = inspector.Find("Grid/HierarchyUI").GetComponent<HierarchyUI>();
        inspector.GetComponent<InspectorUI>();
        Runtime.Frame();
    }

    Transform Entry(GameObject obj)
    {
        HierarchyUI.OnObj group = panel.onObjList.Single(g => g.ButObjList.Contains(obj));
        return group.ButList[group.ButObjList.IndexOf(obj)].transform;
    }

    static void Click(Transform entry, string button) { EventSystem.Click(entry.Find(button).gameObject); }

    [Fact]
    public void InsertedCubeIsListedAndRenamedHiddenLockedFilteredAndDeletedFromTheList()
    {
        Editor();
        test_global._a("cyderel.NewCube_op", "active");
        Runtime.Run(0.1f);
        GameObject cube = ParentObj.Instance.transform.Find("BOX").gameObject;

        Transform list = panel.transform.Find("SceneContent/Mask/ParentGrid");
        Transform entry = Entry(cube);
        Assert.Equal("物体", panel.onObjList.Single(g => g.ButObjList.Contains(cube)).PareObj.name);
        Assert.Same(list, entry.parent.parent);
        Assert.True(entry.gameObject.activeInHierarchy);

        InputField find = panel.transform.Find("SceneContent/FindInputField").GetComponent<InputField>();
        find.text = "chair";
        Assert.False(entry.gameObject.activeSelf);
        find.text = "bo";
        Assert.True(entry.gameObject.activeSelf);

        Click(entry, "RenameButton");
        entry.Find("InputField").GetComponent<InputField>().text = "Table";
        Assert.Equal("Table", cube.name);

        Click(entry, "ExamineButton");
        Assert.False(cube.activeSelf);
        Click(entry, "ExamineButton");
        Assert.True(cube.activeSelf);

        Click(entry, "LockButton");
        Assert.Equal(12, cube.layer);
        Assert.False(cube.GetComponent<BoxCollider>().enabled);
        Click(entry, "LockButton");
        Assert.Equal(8, cube.layer);
        Assert.True(cube.GetComponent<BoxCollider>().enabled);

        EventSystem.Click(entry.gameObject);
        Assert.Same(cube, panel.lockObj);
        EventSystem.Click(panel.transform.Find("SceneContent/DeleteButton").gameObject);
        Runtime.Frame();
        Assert.False(cube.activeSelf);
        Assert.Equal("TemporaryDeleteObj", cube.transform.parent.name);
        Assert.DoesNotContain(panel.onObjList, g => g.ButObjList.Contains(cube));
        Assert.Empty(Runtime.Errors);
    }
}
