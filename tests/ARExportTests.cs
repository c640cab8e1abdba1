using System.IO;
using System.Linq;
using System.Xml.Linq;
using cyderel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The toolbar's 导出发布 panel (ARExportUI) picks the model shown on the recognition image and writes it to the
/// AR project's UICreate.xml; its 发布 button runs ar_post_op.</summary>
public class ARExportTests : GameTest
{
    /// <summary>Opens a new AR project whose saved scene is sceneXml, as all_project.create_file (or the project
    /// list) opens it, puts the sample model at sampleAt and presses the toolbar's ARExport_op button.</summary>
    Transform OpenExport(string sceneXml, Vector3 sampleAt = default(Vector3))
    {
        LoadScene("Login");
        Assert.True(Runtime.RunUntil(() => GetAssetBundle.Instance.isBo, 20));
        OpenProject("AR");
        // The scene XML must be written before SetScene loads the project; an empty sceneXml gives
        // a root with no nodes, as a new project has.
        File.WriteAllText(xml_to_scene_op.path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" + sceneXml + "</root>");
        LoginUI.loginUI.SetScene("AR", all_project.btn_path);
        Assert.True(Runtime.RunUntil(() => SceneManager.GetActiveScene().name == "UI"));
        // 示例模型 is looked up only after loading has reached end_setting.
        Assert.True(Runtime.RunUntil(() => xml_to_scene.now_status == xml_to_scene.download_status.end_setting, 10));
        // Placed before ARExport_op is pressed, because the export records where the model stands
        // at that moment (see IdentifyObj_Pos).
        GameObject.Find("ParentObj/示例模型").transform.localPosition = sampleAt;
        EventSystem.Click(GameObject.Find("Canvas/SceneUI/TitleImage/Mask/Grid/ARExport_op"));
        // One frame lets the panel appear under the Canvas before it is looked up.
        Runtime.Frame();
        return GameObject.Find("Canvas/ARExportUI").transform;
    }

    /// <summary>
    /// Reads UICreate.xml from disk on every call, so each assert sees what the export actually
    /// wrote, not a cached copy.
    /// </summary>
    static string Identify(string field)
    {
        return XDocument.Load(all_project.btn_path + "UICreate.xml").Root.Element("Identify").Element(field).Value;
    }

    [Fact]
    public void ExportOfANewProjectRecordsTheSampleModelWhereItStandsAndReleaseRunsThePublish()
    {
        Transform panel = OpenExport("", new Vector3(0.5f, 0, 0.25f));
        Dropdown objects = panel.Find("ObjectDropdown").GetComponent<Dropdown>();
        // Index 0 is always "空", so the models start at index 1; a value of 1 means the sample
        // model is chosen by default.
        Assert.Equal(new[] { "空", "示例模型" }, objects.options.Select(o => o.text));
        Assert.Equal(1, objects.value);
        Assert.Same(GameObject.Find("ParentObj/示例模型"), ARCameraInit.Instance.Obj);
        Assert.Equal("Model/IdentifyCube/IdentifyCube.obj", Identify("IdentifyObj_path"));
        Assert.Equal("示例模型", Identify("IdentifyObj_name"));
        // Written as "x,y,z" with a point as the decimal mark: (0.5, 0, 0.25) gives "0.5,0,0.25".
        Assert.Equal("0.5,0,0.25", Identify("IdentifyObj_Pos"));
        Assert.Equal("Texture\\光环4.jpg", Identify("IdentifyTexture_path"));

        EventSystem.Click(panel.Find("Release").gameObject);
        Assert.Equal(1, ar_post_op.cancall);
        Assert.NotNull(GameObject.Find("Canvas/ProgressBarUI_ar"));
    }

    /// <summary>A reopened project with two boxes: the list numbers the second; a model loaded from the project's Model
    /// folder (OBJ) is exported by its path in the project, the sample model (no OBJ) by the IdentifyCube default.</summary>
    [Fact]
    public void ModelsOfOneNameAreListedNumberedAndAnImportedOneIsExportedByItsPathInTheProject()
    {
        // {0} is the node's name and showname, {1} is its model file.
        const string model = "<node name=\"{0}\" tag=\"Obj\" layer=\"8\" active=\"True\" model=\"{1}\" showname=\"{0}\" />";
        Transform panel = OpenExport("<modellist name=\"Plane.obj\" /><modellist name=\"IdentifyCube.obj\" /><modellist name=\"BOX.obj\" />"
            + string.Format(model, "识别图", "Plane.obj") + string.Format(model, "示例模型", "IdentifyCube.obj")
            + string.Format(model, "BOX.obj", "BOX.obj") + string.Format(model, "BOX.obj", "BOX.obj"));
        Dropdown objects = panel.Find("ObjectDropdown").GetComponent<Dropdown>();
        // A repeated name gets its count appended: the second "BOX.obj" is listed as "BOX.obj1",
        // at index 3.
        Assert.Equal(new[] { "空", "示例模型", "BOX.obj", "BOX.obj1" }, objects.options.Select(o => o.text));

        Player.Do("set Canvas/ARExportUI/ObjectDropdown 3");
        // Option 3 stands for the last of the same-named children of ParentObj, in child order.
        GameObject second = GameObject.Find("ParentObj").transform.Cast<Transform>().Where(t => t.name == "BOX.obj").Last().gameObject;
        Assert.Same(second, ARCameraInit.Instance.Obj);
        // The path is the project's Model folder named after the file without its extension:
        // BOX.obj gives "Model/BOX/BOX.obj".
        Assert.Equal("Model/BOX/BOX.obj", Identify("IdentifyObj_path"));
        Assert.Equal("BOX.obj", Identify("IdentifyObj_name"));
    }
}
