/*
 * Exercises several independent editor pieces, and each test starts from its own scene or its own
 * files under Work. Editor loads the UI scene, opens the inspector through Attribute_op and stores
 * it in inspector, so the media, save and move tests call Editor first. Zip writes a small archive
 * whose entries hold known text. The download and unzip tests compare the extracted files against
 * that text. The move test switches AttributeUI between two objects to show that each AddPos keeps
 * its own values and gets its first Test_ panel back.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The small parts: the media ops and Save_op reach their panels, the feedback form's phone check, the model
/// download's unzip, and the move animation handed back to AddPos when its object is selected again.
/// </summary>
public class SmallPartsTests : GameTest
{
    /// <summary>
    /// Set by Editor; it stays null in tests that do not call Editor.
    /// </summary>
    GameObject inspector;

    /// <summary>The editor scene (the prefabs in the loading screen's table) with the inspector opened by Attribute_op.</summary>
    void Editor()
    {
        LoadScene("UI");
        // Activating the op by its class name opens the AttributeUI panel that the Find below
        // relies on.
        test_global._a("cyderel.Attribute_op", "active");
        inspector = GameObject.Find("Canvas/AttributeUI");
        // One frame lets the opened panel run its setup before the test touches it.
        Runtime.Frame();
    }

    [Theory]
    [InlineData("Sound_op", "SoundUI")]
    [InlineData("Texture_op", "TextureUI")]
    [InlineData("TEXT_bianji_op", "Text3DUI")]
    public void MediaOpMakesAnObjectAndOpensItsPanelOnIt(string op, string panel)
    {
        Editor();
        test_global._a("cyderel." + op, "active");
        Runtime.Frame();

        // Single fails if the op made no object or more than one under ParentObj, so this line
        // also checks that exactly one was made.
        Transform made = ParentObj.Instance.transform.Cast<Transform>().Single();
        // Each panel sits in a section of the same name under Mask/Grid, and that section holds a
        // child whose component also has that name.
        Transform section = inspector.transform.Find("Mask/Grid/" + panel);
        Assert.True(section.gameObject.activeInHierarchy);
        Assert.NotNull(section.Find(panel).GetComponent(panel));
        // The created object carries a child named "uuid:" followed by its id; the five-character
        // prefix is cut off before the id is compared with the inspector's ID field.
        string uuid = made.Cast<Transform>().Single(c => c.name.StartsWith("uuid:")).name.Substring(5);
        Assert.Equal(uuid, inspector.transform.Find("IDInputField").GetComponent<InputField>().text);
    }

    [Fact]
    public void SaveOpOpensTheFileWindowForSaving()
    {
        Editor();
        test_global._a("cyderel.Save_op", "active");

        Transform window = GameObject.Find("Canvas/SaveUI").transform;
        // The same window serves both opening and saving, and Save_op shows only the save button
        // in it.
        Assert.True(window.Find("SaveButton").gameObject.activeSelf);
        Assert.False(window.Find("OpenButton").gameObject.activeSelf);
        Assert.Equal("存储为", window.Find("NameText").GetComponent<Text>().text);
    }

    [Fact]
    public void MoveAnimationSetInTheMovePanelReachesAddPosWhenItsObjectIsSelectedAgain()
    {
        Editor();
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube), ball = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        AttributeUI.Instance.SetObject(cube);
        Runtime.Frame();
        // Opens the add-module list, then the arrow entries, then picks Move, which gives the
        // selected cube an AddPos and shows its Test_ panel.
        foreach (string button in new[] { "Button", "Input/Grid/arrowsleft", "Input/Grid/arrowsleftImage/Move" })
            EventSystem.Click(inspector.transform.Find("Mask/Grid/Addmodule/" + button).gameObject);
        Test_ panel = inspector.transform.Find("Mask/Grid/Move/Move").GetComponent<Test_>();
        Runtime.Frame();
        // A value typed into the distance field reaches AddPos.distanceFlo after one frame.
        panel.input_distance.text = "5";
        Runtime.Frame();
        AddPos move = cube.GetComponent<AddPos>();
        Assert.Equal(5f, move.distanceFlo);

        AttributeUI.Instance.SetObject(ball);   // the ball gets a move animation of its own
        Runtime.Frame();
        foreach (string button in new[] { "Button", "Input/Grid/arrowsleftImage/Move" })
            EventSystem.Click(inspector.transform.Find("Mask/Grid/Addmodule/" + button).gameObject);
        Runtime.Frame();
        ball.GetComponent<AddPos>().Pos.input_distance.text = "7";
        // Overwriting the panel's field shows that reselecting the cube restores the value from
        // AddPos, not whatever the panel last showed.
        panel.input_distance.text = "0"; // the panel shows something else meanwhile
        AttributeUI.Instance.SetObject(cube);
        // Reselecting the cube gives its AddPos back the same Test_ instance it had first, and the
        // ball's panel leaves the inspector.
        Assert.Same(panel, move.Pos);
        Assert.Equal(new[] { panel }, inspector.GetComponentsInChildren<Test_>());   // its own panel only
        Assert.Equal("5", panel.input_distance.text);
        panel.input_times.text = "3";
        Runtime.Frame();
        // Edits made after reselection still reach the cube's AddPos, while the ball keeps the 7
        // typed into its own panel.
        Assert.Equal(3f, move.timeFlo);
        Assert.Equal(7f, ball.GetComponent<AddPos>().distanceFlo);
    }

    /// <summary>
    /// An 11-digit number starting 139 is sent; a number of the same length starting 129 is
    /// refused, and so is a 12-digit number.
    /// </summary>
    [Theory]
    [InlineData("13912345678", true)]
    [InlineData("12912345678", false)]
    [InlineData("139123456789", false)]
    public void FeedbackIsSentOnlyWithAMobileNumber(string phone, bool sent)
    {
        all_project.nickName = "tester";
        var form = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("yijian"));   // the feedback form's prefab
        yijian feedback = form.GetComponent<yijian>();
        // The hint is hidden first, so its state after the click comes only from the phone check.
        form.transform.Find("HintImage").gameObject.SetActive(false);
        Runtime.Frame();
        form.transform.Find("yijian/lianxi_InputField").GetComponent<InputField>().text = phone;
        EventSystem.Click(form.transform.Find("yijian/SaveButton").gameObject);

        // yijian.fk is static and counts the feedback that was sent; a refused number leaves it
        // empty and shows the error hint instead.
        Assert.Equal(sent ? 1 : 0, yijian.fk.Count);
        Assert.Equal(!sent, form.transform.Find("HintImage").gameObject.activeSelf && form.transform.Find("HintImage/ErrorText").gameObject.activeSelf);
    }

    /// <summary>A zip holding each entry with the text "data of ENTRY".</summary>
    string Zip(params string[] entries)
    {
        // Each call overwrites the same chair.zip under Work.
        string zip = Path.Combine(Work, "chair.zip");
        using (var stream = new ZipOutputStream(File.Create(zip)))
            foreach (string entry in entries)
            {
                // Entry names keep their folder parts, so the paths inside the archive decide
                // where UnZipDirectory writes.
                stream.PutNextEntry(new ZipEntry(entry));
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes("data of " + entry);
                stream.Write(bytes, 0, bytes.Length);
            }
        return zip;
    }

    [Fact]
    public void DownloadedModelZipUnpacksIntoTheModelFolder()
    {
        // btn_path ends with a slash because Model/ and the file names are appended to it
        // directly.
        all_project.btn_path = Work.Replace('\\', '/') + "/project/";
        Directory.CreateDirectory(all_project.btn_path + "Model");
        Transform goods = GameObject.Placeholder("goods", true).transform;
        DownLoad download = goods.gameObject.AddComponent<DownLoad>();
        download.file_name = "chair.zip";
        // A file URL lets the download read the local zip in place of a remote model.
        download.model_path = "file://" + Zip("chair/chair.obj", "chair/maps/wood.png");
        download.ch_name = "椅子";

        download.GetDownLoad(goods.Find("CompleteImage").gameObject, goods.Find("SliderBackImage").gameObject, goods.Find("DownLoadButton").gameObject);
        string model = all_project.btn_path + "Model/chair/";
        // The download runs over several frames. The test waits up to five seconds for Name.txt,
        // which holds ch_name.
        Assert.True(Runtime.RunUntil(() => File.Exists(model + "Name.txt"), 5f));

        Assert.Equal("data of chair/chair.obj", File.ReadAllText(model + "chair.obj"));
        // Nested folders inside the zip are recreated under the model's folder.
        Assert.Equal("data of chair/maps/wood.png", File.ReadAllText(model + "maps/wood.png"));
        Assert.Equal("椅子", File.ReadAllText(model + "Name.txt"));
        // The downloaded archive is not left behind in the Model folder after unpacking.
        Assert.False(File.Exists(all_project.btn_path + "Model/chair.zip"));
    }

    [Fact]
    public void ZipEntryOutsideTheTargetFolderIsRefused()
    {
        string model = Path.Combine(Work, "project", "Model");
        Directory.CreateDirectory(model);
        // An entry whose path climbs out with ".." must make UnZipDirectory throw, and no file may
        // be written next to the Model folder.
        Assert.ThrowsAny<Exception>(() => new UnZipClass().UnZipDirectory(Zip("../evil.txt"), model + "/"));
        Assert.False(File.Exists(Path.Combine(Work, "project", "evil.txt")));
    }
}
