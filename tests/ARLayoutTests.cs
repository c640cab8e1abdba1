using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 2 and 23: the AR screen layout and the recognition data are kept in the AR project's UI XML (UICreateXml).</summary>
public class ARLayoutTests : GameTest
{
    /// <summary>Starts the game and opens a new AR project as all_project does.</summary>
    void OpenARProject()
    {
        LoadScene("Login");
        Assert.True(Runtime.RunUntil(() => GetAssetBundle.Instance.isBo));
        OpenProject("AR");
        LoginUI.loginUI.SetScene("AR", all_project.btn_path);
        Assert.True(Runtime.RunUntil(() => SceneManager.GetActiveScene().name == "UI"));
    }

    /// <summary>The AR screen designer through its op; the test adds the components that sit on the panels' prefabs.</summary>
    void OpenDesigner(bool chooseRecognition)
    {
        GameObject.Placeholder("HierarchyUI", true).AddComponent<HierarchyUI>();
        test_global._a("cyderel.Attribute_op", "active");
        GameObject.Find("Canvas/AttributeUI").GetComponent<AttributeUI>();
        test_global._a("cyderel.AR_op", "active");
        GameObject.Find("Canvas/ARUI").GetComponent<ARUI>();
        if (chooseRecognition)
        {
            // the recognition image and model as IdentifyTheFigureUI and ARExportUI set them
            ARCameraInit.Instance.pathStr = "Texture\\mark.jpg";
            ARCameraInit.Instance.nameStr = "mark.jpg";
            ARCameraInit.Instance.Obj.transform.localPosition = new Vector3(0.5f, 0, 2);
            ARCameraInit.Instance.SetIdentify();
        }
        Runtime.Run(0.1f);
    }

    /// <summary>Adds a button through ARCompileUI's panel (shown again as a click on the background does) and places it.</summary>
    GameObject AddButton(string toggle)
    {
        ARUI.Instance.SetOnBack();
        Transform panel = ARCompileUI.Instance.transform;
        foreach (string t in new[] { "LinkToggle", "VideoToggle", "TextToggle", "MusicToggle" })
            panel.Find(t).GetComponent<Toggle>().isOn = t == toggle;
        EventSystem.Click(panel.Find("AddButtonButton").gameObject);
        Runtime.Frame();
        GameObject button = ARUI.Instance.gridObj.transform.Cast<Transform>().Last().gameObject;
        button.transform.localPosition = new Vector3(40, -20, 0);
        button.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(120, 40);
        return button;
    }

    [Fact]
    public void LinkAndVideoButtonsAndRecognitionDataSurviveSaveAndOpen()
    {
        OpenARProject();
        OpenDesigner(true);
        AddButton("LinkToggle");
        LinkUI.Instance.transform.Find("LinkInputField").GetComponent<InputField>().text = "http://example.com/lesson";
        AddButton("VideoToggle").transform.localPosition = new Vector3(-60, 10, 0);
        Transform videoPanel = AnimatorUI.Instance.transform;
        videoPanel.Find("VideoInputField").GetComponent<InputField>().text = all_project.btn_path.Replace("/", "\\") + "Avi\\示例视频.mp4";
        videoPanel.Find("VolumeSlider").GetComponent<Slider>().value = 0.4f;
        ARCompileUI.Instance.SetData();

        OpenARProject();
        var records = UICreateXml.CreateInstance().typeXmlDataList;
        UICreateXml.xmlData link = records.Single(r => r.Type == "link").XmlDa, video = records.Single(r => r.Type == "video").XmlDa;
        Assert.Equal(("http://example.com/lesson", new Vector3(40, -20, 0), new Vector2(120, 40)), (link.Path, link.Position, link.Size));
        Assert.Equal(("Avi\\示例视频.mp4", new Vector3(-60, 10, 0), new Vector2(120, 40), 0.4f), (video.Path, video.Position, video.Size, video.VolumeValue));
        UICreateXml.IdentifyData identify = ARCameraInit.Instance._identifyData;
        Assert.Equal(("mark.jpg", "Texture\\mark.jpg", new Vector3(0.5f, 0, 2)), (identify.IdentifyTexture_name, identify.IdentifyTexture_path, identify.IdentifyObj_Pos));

        // the designer rebuilds the buttons from the records
        OpenDesigner(false);
        Assert.Equal("http://example.com/lesson", ARCompileUI.Instance.linkButDic.Values.Single().Path);
        Assert.Equal(0.4f, ARCompileUI.Instance.videoButDic.Values.Single().Volume);
    }

    [Fact]
    public void SavingAgainReplacesEachButtonsRecordAndDropsDeletedOnes()
    {
        OpenARProject();
        OpenDesigner(true);
        GameObject link = AddButton("LinkToggle");
        AddButton("TextToggle");
        AddButton("TextToggle");
        ARCompileUI.Instance.SetData();
        ARCompileUI.Instance.SetData();
        ARCompileUI.Instance.Delete(link);
        ARCompileUI.Instance.SetData();

        UICreateXml.CreateInstance().createXml();
        string[] types = UICreateXml.CreateInstance().typeXmlDataList.Select(r => r.Type).OrderBy(t => t).ToArray();
        Assert.Equal(new[] { "AR", "text", "text" }, types);
    }
}
