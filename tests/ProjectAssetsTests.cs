/*
 * Exercises the project panel of the UI scene against a freshly opened VR project. It covers
 * listing tiles per category, dragging tiles into the scene, deleting, filtering, and importing
 * through the WindowsTest dialog and the ProgressBar op. Each test calls Editor, which opens the
 * project, loads the scene and sets the panel field. One test writes extra model folders before
 * calling Editor so they appear in the first listing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The project panel in the UI scene's InspectorUI lists the project's pictures, sounds, videos and models,
/// drags a tile into the scene, and imports a file through the file dialog with a progress bar.
/// </summary>
public class ProjectAssetsTests : GameTest
{
    /// <summary>
    /// Set by Editor; it is null until Editor has run.
    /// </summary>
    ProjectUI panel;

    /// <summary>
    /// The UI scene with a new VR project (its folders copied from the templates as all_project.create_file does), the
    /// project panel where SceenUIl shows it, Hitinfo on ParentObj with lightCamera's cameras, the dialog and progress
    /// prefabs in GetAssetBundle's table.
    /// </summary>
    void Editor()
    {
        OpenProject("VR");
        PlayerPrefs.SetInt("Help", 1);   // the help was shown on an earlier start
        LoadScene("UI");
        panel = ProjectUI.Instance;
        Runtime.Frame();
    }

    Transform[] Tiles(string kind)
    {
        // A category's tiles are its children, excluding the title object named like the category,
        // PrefabButton and TitleButton.
        return panel.transform.Find("LocalImage/Mask/ParentGrid/" + kind).Cast<Transform>()
            .Where(t => t.name != kind && t.name != "PrefabButton" && t.name != "TitleButton").ToArray();
    }

    [Fact]
    public void ProjectFilesAreListedAndAModelTileDraggedOntoTheTerrainIsInsertedThere()
    {
        Editor();
        Assert.Equal(new[] { "光环4.jpg" }, Tiles("图片").Select(t => t.name));
        Assert.Equal(new[] { "示例音频.mp3" }, Tiles("音频").Select(t => t.name));
        Assert.Equal(new[] { "示例视频.mp4" }, Tiles("视频").Select(t => t.name));
        // Ordinal order puts upper case first, so BOX.obj and Plane.obj come before plane.obj; the
        // panel's own order is not asserted.
        Assert.Equal(new[] { "BOX.obj", "Plane.obj", "plane.obj", "qiu.obj", "sxj01.obj", "zhuzi.obj" }, Tiles("模型").Select(t => t.name).OrderBy(n => n, StringComparer.Ordinal));
        Transform box = Tiles("模型").Single(t => t.name == "BOX.obj");
        // Model tiles start hidden, and a click on the category title shows them.
        Assert.False(box.gameObject.activeSelf);
        EventSystem.Click(panel.transform.Find("LocalImage/Mask/ParentGrid/模型/模型").gameObject);
        Assert.True(box.gameObject.activeSelf);

        Camera view = lightCamera.fc.GetComponent<Camera>();
        // Drop converts a world point to screen coordinates and drags the tile there through
        // Player.Do. It then returns the single ParentObj child named after the tile, and Single
        // fails on none or on duplicates.
        GameObject Drop(string kind, string tile, Vector3 at)
        {
            Vector3 ground = view.WorldToScreenPoint(at);
            Player.Do($"drag Canvas/InspectorUI/Grid/ProjectUI/LocalImage/Mask/ParentGrid/{kind}/{tile} {ground.x} {ground.y}");
            return ParentObj.Instance.transform.Cast<Transform>().Select(t => t.gameObject).Single(g => g.name == tile);
        }

        GameObject made = Drop("模型", "BOX.obj", new Vector3(2, 0, 3));
        // Dropped at (2,0,3), the model must end 0.1 above the ground at (2,0.1,3), within 0.001.
        Assert.True(Vector3.Distance(new Vector3(2, 0.1f, 3), made.transform.position) < 0.001f);
        Assert.Equal("Obj", made.tag);
        Assert.Equal(8, made.layer);
        Assert.Equal(8, made.GetComponent<MeshFilter>().sharedMesh.vertexCount);   // the project's Model/BOX/BOX.obj
        // a sound tile makes a copy of the sound template that plays the project's file
        EventSystem.Click(panel.transform.Find("LocalImage/Mask/ParentGrid/音频/音频").gameObject);
        GameObject sound = Drop("音频", "示例音频.mp3", new Vector3(-2, 0, 3));
        Assert.Equal("mp3", sound.tag);
        Assert.Equal("示例音频.mp3", sound.GetComponent<MusicPlayer>().path);
    }

    [Fact]
    public void ACategoryStillOpensAndClosesAfterAModelInItIsDeleted()
    {
        Editor();
        GameObject title = panel.transform.Find("LocalImage/Mask/ParentGrid/模型/模型").gameObject;
        EventSystem.Click(title);
        EventSystem.Click(Tiles("模型").Single(t => t.name == "zhuzi.obj").gameObject);   // picks it for deleting
        EventSystem.Click(panel.transform.Find("LocalImage/DeleteButton").gameObject);
        EventSystem.Click(GameObject.Find("Canvas/DeleteHintUI/ConfirmButton"));
        Runtime.Frame();
        // Once zhuzi.obj is deleted, 5 of the 6 model tiles remain.
        Assert.Equal(5, Tiles("模型").Length);

        // The title toggles: the first click hides every tile and the second shows them all again.
        EventSystem.Click(title);
        Assert.All(Tiles("模型"), t => Assert.False(t.gameObject.activeSelf));
        EventSystem.Click(title);
        Assert.All(Tiles("模型"), t => Assert.True(t.gameObject.activeSelf));
    }

    [Fact]
    public void ImportedPictureIsCopiedIntoTheProjectThroughTheOpenDialogAndListed()
    {
        Editor();
        // The picture is written outside the project, so importing has to copy it in.
        string outside = Directory.CreateDirectory(Path.Combine(Work, "photos")).FullName;
        File.WriteAllBytes(Path.Combine(outside, "lamp.png"), new Texture2D(2, 2).EncodeToPNG());

        EventSystem.Click(panel.transform.Find("LocalImage/ImportButton").gameObject);
        Runtime.Frame();
        Transform dialog = WindowsTest.Instance.transform;
        InputField path = dialog.Find("PathInputField").GetComponent<InputField>();
        // Committing a folder path lists its files in the dialog's grid, and the active entry
        // labelled lamp.png is chosen.
        path.text = outside;
        path.EndEdit();
        Transform file = dialog.Find("Hierarchy/Mask/Grid").Cast<Transform>()
            .Single(t => t.gameObject.activeSelf && t.Find("Text").GetComponent<Text>().text == "lamp.png");
        EventSystem.Click(file.gameObject);
        EventSystem.Click(dialog.Find("OpenButton").gameObject);
        Runtime.Run(0.5f);

        Assert.True(File.Exists(all_project.btn_path + "Texture/lamp.png"));
        Assert.Contains("lamp.png", Tiles("图片").Select(t => t.name));
        // After the import, Open must leave ProgressBar_op.cancall at 0 and destroy the dialog.
        Assert.Equal(0, cyderel.ProgressBar_op.cancall);
        Assert.False(dialog);
    }

    /// <summary>The import's progress bar (OpenEvent's first step) slides a tenth every tenth of a second.</summary>
    [Fact]
    public void ImportProgressBarSlidesGraduallyTowardsItsTotal()
    {
        Editor();
        test_global._a("cyderel.ProgressBar_op", "active", null);
        // SetSlider(100) followed by 0.55 s allows five steps of a tenth, so the slider reads 0.5.
        ProgressBarUI_fileUI.Instance.SetSlider(100);
        Runtime.Run(0.55f);
        Assert.Equal(0.5f, GameObject.Find("Canvas/ProgressBarUI_file/BackImage/BackSlider").GetComponent<Slider>().value, 3);
        test_global._a("cyderel.ProgressBar_op", "inactive", null);
    }

    [Fact]
    public void OpenWithNoFileChosenImportsNothingAndLeavesNoProgressBar()
    {
        Editor();
        EventSystem.Click(panel.transform.Find("LocalImage/ImportButton").gameObject);
        Runtime.Frame();
        // Open is clicked with no file chosen.
        EventSystem.Click(WindowsTest.Instance.transform.Find("OpenButton").gameObject);
        Runtime.Run(0.5f);
        Assert.Equal(0, cyderel.ProgressBar_op.cancall);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void ModelFoldersGiveTheirDisplayNameAndIconLightFoldersAreLeftOutAndTheFilterHidesOthers()
    {
        // These folders are written before Editor so the first listing includes them. The path
        // uses forward slashes to match objTexture once its backslashes are replaced.
        string model = Path.Combine(Work, "project", "Model").Replace('\\', '/') + "/";
        Directory.CreateDirectory(model + "chair");
        File.WriteAllText(model + "chair/chair.obj", "v 0 0 0\n");
        File.WriteAllBytes(model + "chair/chair.png", new Texture2D(2, 2).EncodeToPNG());
        // Name.txt gives the tile its display name, which is why the tile is found under that name
        // rather than chair.obj.
        File.WriteAllText(model + "chair/Name.txt", "椅子\n");
        Directory.CreateDirectory(model + "Point");
        // The Point folder holds a valid obj but must be left out of the list.
        File.WriteAllText(model + "Point/Point.obj", "v 0 0 0\n");
        Editor();

        Transform chair = Tiles("模型").Single(t => t.name == "椅子");
        Assert.Equal(model + "chair/chair.png", chair.GetComponent<AssetsOnDrag>().objTexture.Replace('\\', '/'));
        Assert.DoesNotContain("Point.obj", Tiles("模型").Select(t => t.name));

        // The filter text BOX must leave BOX.obj as the only active tile among models and
        // pictures.
        panel.transform.Find("LocalImage/FindInputField").GetComponent<InputField>().text = "BOX";
        Assert.Equal(new[] { "BOX.obj" }, Tiles("模型").Concat(Tiles("图片")).Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void ImportedModelBringsItsMtlAndMapFolderIntoItsOwnModelFolder()
    {
        Editor();
        // This creates models/map and takes its parent, so outside is the models folder with a
        // trailing slash.
        string outside = Directory.CreateDirectory(Path.Combine(Work, "models", "map")).Parent.FullName + "/";
        File.WriteAllText(outside + "lamp.obj", "mtllib lamp.mtl\nv 0 0 0\n");
        File.WriteAllText(outside + "lamp.mtl", "newmtl a\nmap_Kd lamp.jpg\n");
        File.WriteAllText(outside + "map/lamp.jpg", "jpg");
        // WindowsTest's static type, name and path are set directly, and OpenEvent is then called
        // without opening the dialog.
        WindowsTest.typeStr = ".obj";
        WindowsTest.nameStr = "lamp.obj";
        WindowsTest.pathStr = outside + "lamp.obj";

        panel.OpenEvent();
        Runtime.Run(0.5f);

        string copy = all_project.btn_path + "Model/lamp/";
        // The obj, the mtl it names and the map folder with the mtl's texture must all be copied
        // under Model/lamp/.
        Assert.True(File.Exists(copy + "lamp.obj") && File.Exists(copy + "lamp.mtl") && File.Exists(copy + "map/lamp.jpg"));
        Assert.Contains("lamp.obj", Tiles("模型").Select(t => t.name));
        Assert.Equal(0, cyderel.ProgressBar_op.cancall);
    }
}
