using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The AR screen layout and the recognition data are kept in the AR project's UI XML (UICreateXml).</summary>
public class ARLayoutTests : GameTest
{
    /// <summary>Starts the game and opens a new AR project as all_project does: the editor opens with the AR screen designer
    /// (SceenUIl.Init: the inspector, then AR_op) and loads the project's scene.</summary>
    void OpenARProject(bool create = true)
    {
        LoadScene("Login");
        Assert.True(Runtime.RunUntil(() => GetAssetBundle.Instance.isBo));
        // When false, the caller has already set btn_path and the scene path of an existing
        // project.
        if (create) OpenProject("AR");
        LoginUI.loginUI.SetScene("AR", all_project.btn_path);
        // Loading is finished only when the UI scene is active and xml_to_scene_op.cancall is back
        // to 0.
        Assert.True(Runtime.RunUntil(() => SceneManager.GetActiveScene().name == "UI" && cyderel.xml_to_scene_op.cancall == 0));
    }

    /// <summary>The model on the recognition image moved, as ARExportUI records it.</summary>
    static void ChooseRecognition()
    {
        // The model is moved before SetIdentify, so the recorded position is (0.5, 0, 2); a move
        // made after the call would not be in the record.
        ARCameraInit.Instance.Obj.transform.localPosition = new Vector3(0.5f, 0, 2);
        ARCameraInit.Instance.SetIdentify();
    }

    /// <summary>Adds a button through ARCompileUI's panel (shown again by a click on the background) and places it.</summary>
    GameObject AddButton(string toggle)
    {
        Player.Do("click Canvas/ARUI/BackImage");
        Transform panel = ARCompileUI.Instance.transform;
        EventSystem.Click(panel.Find(toggle).gameObject);   // the button types are one group: the others go off
        EventSystem.Click(panel.Find("AddButtonButton").gameObject);
        // One frame lets the new button appear under gridObj, where it is the last child.
        Runtime.Frame();
        GameObject button = ARUI.Instance.gridObj.transform.Cast<Transform>().Last().gameObject;
        // This place and the 120×40 size are the values the saved records are checked against.
        button.transform.localPosition = new Vector3(40, -20, 0);
        button.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(120, 40);
        return button;
    }

    [Fact]
    public void ButtonsAndRecognitionDataAreSavedWithTheSceneAndOpenAgain()
    {
        OpenARProject();
        Assert.Empty(Runtime.Errors);   // ARUI.Start shows the designer's panel with the background's art
        Assert.True(GameObject.Find("Canvas/AttributeUI/Mask/Grid/ARCompileUI/ARCompileUI").activeInHierarchy);
        ChooseRecognition();
        Player.Do("click Canvas/InspectorUI/Grid/HierarchyUI/SceneContent/Mask/ParentGrid/识别图");   // its panel
        Player.Do("type Canvas/AttributeUI/Mask/Grid/IdentifyTheFigureUI/IdentifyTheFigureUI/PathInputField");   // cleared: the path stays
        AddButton("LinkToggle");
        LinkUI.Instance.transform.Find("LinkInputField").GetComponent<InputField>().text = "http://example.com/lesson";
        AddButton("VideoToggle").transform.localPosition = new Vector3(-60, 10, 0);
        Transform videoPanel = AnimatorUI.Instance.transform;
        // Given as a full path with backslashes; it is saved relative to the project, as
        // "Avi\\示例视频.mp4".
        videoPanel.Find("VideoInputField").GetComponent<InputField>().text = all_project.btn_path.Replace("/", "\\") + "Avi\\示例视频.mp4";
        videoPanel.Find("VolumeSlider").GetComponent<Slider>().value = 0.4f;
        AddButton("MusicToggle");
        Runtime.Frame();
        Assert.Contains(GameObject.Find("Canvas/InspectorUI/Grid/HierarchyUI").GetComponentsInChildren<Transform>(), t => t.name == "音频按钮1");   // listed: the layout is on layer 5
        EventSystem.Click(GameObject.Find("Canvas/SceneUI/TitleImage/Mask/Grid/scene_to_xml_op"));   // 保存
        // The save has written the audio button's record to disk before the restart.
        Assert.Contains("<Type>audio</Type>", File.ReadAllText(all_project.btn_path + "UICreate.xml"));

        // The path is kept so that the same project is reopened: btn_path and the scene XML path
        // are set again before OpenARProject(false), which creates nothing.
        string project = all_project.btn_path;
        Restart();   // a new start opens the project (as the project window's recent list does)
        all_project.btn_path = project;
        cyderel.xml_to_scene_op.path = project + "project.xml";
        OpenARProject(false);
        var records = UICreateXml.CreateInstance().typeXmlDataList;
        // Single fails if saving left a second link or video record.
        UICreateXml.xmlData link = records.Single(r => r.Type == "link").XmlDa, video = records.Single(r => r.Type == "video").XmlDa;
        Assert.Equal(("http://example.com/lesson", new Vector3(40, -20, 0), new Vector2(120, 40)), (link.Path, link.Position, link.Size));
        Assert.Equal(("Avi\\示例视频.mp4", new Vector3(-60, 10, 0), new Vector2(120, 40), 0.4f), (video.Path, video.Position, video.Size, video.VolumeValue));
        UICreateXml.IdentifyData identify = ARCameraInit.Instance._identifyData;
        // The texture comes from the project's default, and the position from ChooseRecognition.
        Assert.Equal(("光环4.jpg", "Texture\\光环4.jpg", new Vector3(0.5f, 0, 2)), (identify.IdentifyTexture_name, identify.IdentifyTexture_path, identify.IdentifyObj_Pos));

        // the designer rebuilds the buttons from the records
        Assert.Equal("http://example.com/lesson", ARCompileUI.Instance.linkButDic.Values.Single().Path);
        Assert.Equal(0.4f, ARCompileUI.Instance.videoButDic.Values.Single().Volume);
        Assert.Single(ARCompileUI.Instance.musicButDic);
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>The recognition image is picked among the project's pictures but its .png ones, also after the picker has
    /// listed them all for a button's image.</summary>
    [Fact]
    public void RecognitionImagePickerLeavesOutPngPicturesListedForAButton()
    {
        OpenARProject();
        // A 2×2 PNG is put into the project's Texture folder; GetTexture lists it again.
        File.WriteAllBytes(all_project.btn_path + "Texture/logo.png", new Texture2D(2, 2).EncodeToPNG());
        ProjectUI.Instance.GetTexture();   // as an import does
        // Only active entries count: entries hidden by an earlier listing stay as children of the
        // grid.
        string[] Listed() { return SelectSpritetUI.Instance.transform.Find("Mask/Grid").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => Path.GetFileName(t.name)).ToArray(); }

        Player.Do("click Canvas/ARUI/ReturnButton");
        Player.Do("click Canvas/AttributeUI/Mask/Grid/ButtonEditorUI/ButtonEditorUI/AddTextureButton");
        // The button's picker must show the .png, so the recognition picker below reuses a grid
        // that already holds it.
        Assert.Contains("logo.png", Listed());
        Player.Do("click Canvas/SelectSpritetUI/CloseButton");
        Player.Do("click Canvas/InspectorUI/Grid/HierarchyUI/SceneContent/Mask/ParentGrid/识别图");
        Player.Do("click Canvas/AttributeUI/Mask/Grid/IdentifyTheFigureUI/IdentifyTheFigureUI/AddButton");
        Assert.Contains("光环4.jpg", Listed());
        Assert.DoesNotContain("logo.png", Listed());
    }

    [Fact]
    public void RecognitionImageAndModelPlaceChosenButTheSceneNotSavedAreShownAgainOnReopen()
    {
        OpenARProject();
        ChooseRecognition();
        Player.Do("click Canvas/InspectorUI/Grid/HierarchyUI/SceneContent/Mask/ParentGrid/识别图");
        // Two frames follow so that the typed path is taken up before the record is checked.
        Player.Do("type Canvas/AttributeUI/Mask/Grid/IdentifyTheFigureUI/IdentifyTheFigureUI/PathInputField Texture\\null.png");
        Runtime.Frame();
        Runtime.Frame();
        Assert.Equal("Texture\\null.png", UICreateXml.CreateInstance()._identifyData.IdentifyTexture_path);

        string project = all_project.btn_path;
        Restart();   // reopened with its scene as it was made: empty, so the recognition image and model are laid out again
        all_project.btn_path = project;
        cyderel.xml_to_scene_op.path = project + "project.xml";
        OpenARProject(false);
        // One second lets the reopened scene lay out the recognition image and the model again.
        Runtime.Run(1f);
        Assert.Equal(new Vector3(0.5f, 0, 2), ARCameraInit.Instance.Obj.transform.localPosition);
        Assert.Equal(new Vector3(0.5f, 0, 2), UICreateXml.CreateInstance()._identifyData.IdentifyObj_Pos);
        Texture image = GameObject.Find("ParentObj/识别图").GetComponent<MeshRenderer>().materials[0].mainTexture;
        // The texture is named after the file with "_textured" added: "null.png" gives
        // "null.png_textured".
        Assert.Equal("null.png_textured", image.name);
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>Adds a content page through ARCompileUI's panel.</summary>
    GameObject AddContent()
    {
        // Keys taken before the click, so Except yields just the new page, and Single fails unless
        // exactly one was added.
        GameObject[] before = ARCompileUI.Instance.textContentDic.Keys.ToArray();
        Player.Do("click Canvas/ARUI/BackImage");
        EventSystem.Click(ARCompileUI.Instance.transform.Find("AddTextAndTextureButton").gameObject);
        Runtime.Frame();
        return ARCompileUI.Instance.textContentDic.Keys.Except(before).Single();
    }

    [Fact]
    public void AContentPageAddedAfterADeletedOneHasANameOfItsOwnSoATextButtonKeepsItsPage()
    {
        OpenARProject();
        GameObject first = AddContent(), second = AddContent();
        GameObject text = AddButton("TextToggle");
        EventSystem.Click(TextUI.Instance.transform.Find("AddButtonTextButton").gameObject);   // the page list: the second page
        // Entries show the page's name through StartScript.SetModifyTheName, so the second page is
        // matched by that display form.
        Transform entry = SelectSpritetUI.Instance.transform.Find("Mask/Grid").Cast<Transform>()
            .Last(t => t.gameObject.activeSelf && t.Find("Text").GetComponent<Text>().text == StartScript.SetModifyTheName(second.name));
        EventSystem.Click(entry.Find("Button").gameObject);
        // After the first page is deleted, a page added next must still not take the second page's
        // name.
        ARCompileUI.Instance.Delete(first);

        GameObject third = AddContent();
        Assert.NotEqual(second.name, third.name);
        // The third page is deleted as well, so the text button has to point at the second page.
        ARCompileUI.Instance.Delete(third);
        Assert.Equal((second, second.name), (ARCompileUI.Instance.textButDic[text].ContentObj, ARCompileUI.Instance.textButDic[text].ContentName));
        Assert.Empty(Runtime.Errors);

        // saved and opened again: the page keeps its name, so the text button its page, and a page added then has its own
        string page = second.name, project = all_project.btn_path;
        EventSystem.Click(GameObject.Find("Canvas/SceneUI/TitleImage/Mask/Grid/scene_to_xml_op"));   // 保存
        Restart();
        all_project.btn_path = project;
        cyderel.xml_to_scene_op.path = project + "project.xml";
        OpenARProject(false);
        // The first and third pages were deleted, so only the second page remains after the
        // reopen.
        second = ARCompileUI.Instance.textContentDic.Keys.Single();
        Assert.Equal((page, second), (second.name, ARCompileUI.Instance.textButDic.Values.Single().ContentObj));
        // A page added after the reopen must also get a name of its own.
        Assert.NotEqual(page, AddContent().name);
    }

    [Fact]
    public void ALightSelectedInTheListCanBeSelectedThereAgainAfterAClickOnTheScreenDesigner()
    {
        OpenARProject();
        Player.Do("click Canvas/SceneUI/TitleImage/Mask/Grid/MainLight_op");
        Player.Do("click Canvas/SceneUI/TitleImage/Mask/Grid/MainLight_op/Image/Point");
        // The light's hierarchy entry is found by a name containing 灯光; it has a single button.
        Button entry = HierarchyUI.Instance.onObjList.Single(o => o.ButObj.name.Contains("灯光")).ButList.Single().GetComponent<Button>();
        EventSystem.Click(entry.gameObject);
        Assert.False(entry.interactable);   // the one selected
        Player.Do("click Canvas/ARUI/BackImage");
        // A click on the screen designer deselects the light, so its entry can be chosen again.
        Assert.True(entry.interactable);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void SavingAgainReplacesEachButtonsRecordAndDropsDeletedOnes()
    {
        OpenARProject();
        ChooseRecognition();
        GameObject link = AddButton("LinkToggle");
        AddButton("TextToggle");
        AddButton("TextToggle");
        // SetData is called twice, so repeated saving has to replace the button records rather
        // than add more.
        ARCompileUI.Instance.SetData();
        ARCompileUI.Instance.SetData();
        // The deleted link's record has to go at the next SetData.
        ARCompileUI.Instance.Delete(link);
        ARCompileUI.Instance.SetData();

        UICreateXml.CreateInstance().createXml();
        string[] types = UICreateXml.CreateInstance().typeXmlDataList.Select(r => r.Type).OrderBy(t => t).ToArray();
        // One "AR" record and two "text" records: nothing is left of the link, and nothing is
        // doubled.
        Assert.Equal(new[] { "AR", "text", "text" }, types);
    }

    /// <summary>Saved where the decimal separator is a comma, the layout reads back the same places and sizes.</summary>
    [Fact]
    public void LayoutSavedUnderACommaDecimalCultureReadsBack()
    {
        OpenARProject();
        GameObject link = AddButton("LinkToggle");
        // Halves and quarters are exact in float, so the check can use Equal; with a comma as the
        // decimal mark a culture-bound write or read would not give them back.
        link.transform.localPosition = new Vector3(40.5f, -20.25f, 0);
        link.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(120.5f, 40.5f);
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes decimals with a comma. The culture is put back in finally so that later
        // code keeps its own.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ARCompileUI.Instance.SetData();
            UICreateXml.CreateInstance().createXml();   // read again, as the next opening does
        }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
        UICreateXml.xmlData saved = UICreateXml.CreateInstance().typeXmlDataList.Single(r => r.Type == "link").XmlDa;
        Assert.Equal((new Vector3(40.5f, -20.25f, 0), new Vector2(120.5f, 40.5f)), (saved.Position, saved.Size));
    }

    /// <summary>A text in a text-and-picture page keeps the font size chosen for it when the project opens again.</summary>
    [Fact]
    public void TextContentKeepsItsFontSizeWhenOpenedAgain()
    {
        OpenARProject();
        Player.Do("click Canvas/ARUI/BackImage");
        Player.Do("click Canvas/AttributeUI/Mask/Grid/ARCompileUI/ARCompileUI/AddTextAndTextureButton");
        Player.Do("click Canvas/AttributeUI/Mask/Grid/TextAndTextureUI/TextAndTextureUI/InsertionTextButton");
        TextContainer page = TextEditManager.Instance.opTextContainer;
        page.containerSize = new Vector2(360, 640);   // the page prefab's size
        // The page's only text object is the one the font size applies to.
        page.operationObj = page.goList.Single();
        // The size is put in the Label's text before SelectFontSize is called, as a choice in the
        // list would show it.
        TextEditManager.Instance.dropdown_FontSize.transform.Find("Label").GetComponent<Text>().text = "24";
        TextEditManager.Instance.SelectFontSize();   // the font size list's choice
        EventSystem.Click(GameObject.Find("Canvas/SceneUI/TitleImage/Mask/Grid/scene_to_xml_op"));   // 保存

        string project = all_project.btn_path;
        Restart();
        all_project.btn_path = project;
        cyderel.xml_to_scene_op.path = project + "project.xml";
        OpenARProject(false);
        GameObject text = TextEditManager.Instance.opTextContainer.goList.Single();
        // The saved font size must come back after the restart, not the default.
        Assert.Equal(24, text.transform.Find("Text").GetComponent<Text>().fontSize);
    }
}
