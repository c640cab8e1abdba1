/*
 * Opens individual panels much as the game does and checks their effect on the scene objects and
 * data models they edit. The constructor loads the UI scene before each test. Panels are obtained
 * through GetAssetBundle.Instance.GetObjName, through a singleton, or by activating an op with
 * test_global._a. They are then driven by clicks, typed text, drop-down values and simulated mouse
 * input.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The panels that ops and other panels open: each driven from its caller as the game does. Their prefabs
/// come from the start screen's prefab table, each with the game's component that the editor put there.
/// </summary>
public class PanelTests : GameTest
{
    public PanelTests()
    {
        LoadScene("UI");
        new GameObject("transform");
    }

    /// <summary>
    /// The path is relative to the scene's Canvas object; Transform.Find returns null when nothing
    /// matches.
    /// </summary>
    static Transform Canvas(string path) { return GameObject.Find("Canvas").transform.Find(path); }

    [Fact]
    public void LightColourIsPickedFromThePaletteThroughMainLightUIAndColorUI()
    {
        // Hitinfo is added disabled, so it sits on ParentObj without receiving updates.
        new GameObject("ParentObj").AddComponent<Hitinfo>().enabled = false;
        var lamp = new GameObject("Directional");
        var lightObj = new GameObject("LightObj");
        lightObj.transform.SetParent(lamp.transform);
        Light light = lightObj.AddComponent<Light>();
        light.type = LightType.Directional;
        // Besides LightObj, the lamp gets four children named Icon0 to Icon3.
        for (int i = 0; i < 4; i++) new GameObject("Icon" + i).transform.SetParent(lamp.transform);
        var panel = GetAssetBundle.Instance.GetObjName("MainLightUI").GetComponent<MainLightUI>();
        panel.SetOBJ(lamp);
        Runtime.Frame();
        Transform colorButton = panel.transform.Find("Panel/Grid/ColorText/ColorButton");
        EventSystem.Click(colorButton.gameObject);

        // The palette's art: one colour all over, laid out from its corner.
        var picked = new Color32(51, 102, 153, 255);
        var texture = new Texture2D(256, 256);
        // Every palette pixel is the picked colour, so any pixel the click maps to yields
        // (51,102,153).
        texture.SetPixels(Enumerable.Repeat((Color)picked, 256 * 256).ToArray());
        Palette palette = Canvas("ColorUI/Palette").GetComponent<Palette>();
        palette.image_palette.sprite = Sprite.Create(texture, new Rect(0, 0, 256, 256), Vector2.zero);
        RectTransform area = palette.GetComponent<Image>().rectTransform;
        // With the pivot at zero and a size of 256×256, the image's position is its lower-left
        // corner, so a click 200,200 above it lands inside.
        area.pivot = Vector2.zero;
        area.sizeDelta = new Vector2(256, 256);
        Input.SetMousePosition(area.position + new Vector3(200, 200));
        Input.PressMouse(0);
        Runtime.Frame();
        Input.ReleaseMouse(0);
        Runtime.Frame();

        Assert.Equal(picked, (Color32)light.color);
        Assert.Equal(picked, (Color32)colorButton.GetComponent<Image>().color);
    }

    [Fact]
    public void ARTextColourAndFontAreSetThroughItsPanelAndKeptInItsDataModel()
    {
        // The op is activated before the panel is created and its colour button clicked.
        test_global._a("cyderel.ColorWindow_op", "active");
        var item = new GameObject("EditObj_Text(Clone)", typeof(RectTransform));
        item.AddComponent<EditObj>().enabled = false;
        var text = new GameObject("Text", typeof(RectTransform)).AddComponent<Text>();
        text.transform.SetParent(item.transform);
        var panel = GetAssetBundle.Instance.GetObjName("ARTextUI").GetComponent<ARTextUI>();
        panel.SetOBJ(item);
        Runtime.Frame();
        EventSystem.Click(panel.transform.Find("ColorButton").gameObject);
        Runtime.Frame();

        Palette palette = Canvas("ColorWindow/Palette").GetComponent<Palette>();
        // Before editing, the palette shows 255 in its G field.
        Assert.Equal("255", palette.input_G.text);
        palette.input_R.text = "51";
        palette.input_G.text = "102";
        palette.input_B.text = "153";

        Assert.Equal(new Color32(51, 102, 153, 255), (Color32)text.color);
        DataModel data = item.GetComponent<EditObj>().dataModel;
        // DataModel keeps the colour as three bytes, which must match the typed 51, 102 and 153.
        Assert.Equal(new byte[] { 51, 102, 153 }, new[] { data.color_r, data.color_g, data.color_b });

        panel.fontStr = new[] { new Font("Arial"), new Font("SimHei") };   // the prefab's fonts, as its drop-down lists them
        Dropdown fonts = panel.transform.Find("FontDropdown").GetComponent<Dropdown>();
        fonts.AddOptions(new List<string> { "Arial", "SimHei" });
        // Setting the Dropdown value fires onValueChanged. The text must then take fontStr[1], and
        // the data model must record a font type starting with SimHei.
        fonts.value = 1;
        Assert.Equal(panel.fontStr[1], text.font);
        Assert.StartsWith("SimHei", data.fontType);
    }

    [Fact]
    public void PositionTypedIntoTransformUIMovesTheSelectedObject()
    {
        var start = new GameObject("初始点");
        start.transform.localPosition = new Vector3(1, 2, 3);
        // The selection goes through AttributeUI, which fills the TransformUI fields shown below.
        AttributeUI.Instance.SetObject(start);
        Runtime.Frame();

        Transform panel = TransformUI.Instance.transform;
        Assert.Equal("2", panel.Find("PositionText/YInputField").GetComponent<InputField>().text);
        InputField x = panel.Find("PositionText/XInputField").GetComponent<InputField>();
        x.text = "5";
        // Committing with EndEdit moves X to 5, while Y and Z stay at 2 and 3.
        x.EndEdit();
        Assert.Equal(new Vector3(5, 2, 3), start.transform.localPosition);

        start.transform.localScale = new Vector3(2, 2, 2);
        // After the scale is changed directly, a frame is run and the scale fields must show the
        // new value.
        Runtime.Frame();
        Assert.Equal("2", panel.Find("ScaleText/ZInputField").GetComponent<InputField>().text);
        // Clearing the selection empties the fields.
        AttributeUI.Instance.SetObject(null);
        Assert.Equal("", x.text);
    }

    [Fact]
    public void ProjectDeleteButtonDeletesThePictureOnceTheHintIsConfirmed()
    {
        string picture = all_project.btn_path + "Texture/sky.png";
        // A 2×2 png is written into the project's Texture folder, and GetTexture then lists it.
        File.WriteAllBytes(picture, new Texture2D(2, 2).EncodeToPNG());
        ProjectUI projectUI = Canvas("InspectorUI/Grid/ProjectUI").GetComponent<ProjectUI>();
        projectUI.GetTexture();
        Runtime.Frame();

        projectUI.SetDeleteObj(Canvas("InspectorUI/Grid/ProjectUI/LocalImage/Mask/ParentGrid/图片/sky.png").gameObject);
        EventSystem.Click(projectUI.transform.Find("LocalImage/DeleteButton").gameObject);
        // Clicking delete only shows the hint, so the file must still exist until Confirm is
        // clicked.
        Assert.Equal("确定删除图片“sky.png”吗？", Canvas("DeleteHintUI/HintText").GetComponent<Text>().text);
        Assert.True(File.Exists(picture));
        EventSystem.Click(Canvas("DeleteHintUI/ConfirmButton").gameObject);
        Runtime.Frame();

        Assert.False(File.Exists(picture));
        Assert.Empty(projectUI.textureDic);
        // After confirming, the hint is hidden by shrinking its scale to zero.
        Assert.Equal(Vector3.zero, Canvas("DeleteHintUI").localScale);
    }

    [Fact]
    public void HelpUICloseButtonClosesTheHelp()
    {
        test_global._a("cyderel.Help_op", "active");
        Runtime.Frame();
        EventSystem.Click(Canvas("HelpUI/CloseButton1").gameObject);
        Runtime.Frame();

        // The close button must destroy HelpUI and bring Help_op.cancall back to 0.
        Assert.False(HelpUI.Instance);
        Assert.Equal(0, cyderel.Help_op.cancall);
    }

    [Fact]
    public void GridlinesImageFramesTheSelectedARElementAndFollowsIt()
    {
        test_global._a("cyderel.AR_op", "active");
        RectTransform music = Canvas("ARUI/MusicButton").GetComponent<Image>().rectTransform;
        RectTransform frame = Canvas("ARUI/GridlinesImage").GetComponent<RectTransform>();

        GridlinesImage.Instance.SetObj(music.gameObject);
        // The frame is 1.5 larger than the button in each dimension.
        Assert.Equal(new Vector2(121.5f, 41.5f), frame.sizeDelta);   // the 120 × 40 button and a margin
        Assert.Equal(music.position, frame.position);
        music.position += new Vector3(40, 10);
        Runtime.Frame();
        // After the button moves and a frame runs, the frame follows it to the same position.
        Assert.Equal(music.position, frame.position);

        GridlinesImage.Instance.SetObj(null);
        // With no selection, the frame is moved away to local position (1000,1000,0).
        Assert.Equal(new Vector3(1000, 1000, 0), frame.localPosition);
    }

    [Fact]
    public void DraggedARButtonStaysInsideTheBackImage()
    {
        test_global._a("cyderel.AR_op", "active");
        RectTransform music = Canvas("ARUI/MusicButton").GetComponent<Image>().rectTransform;
        Runtime.Frame();

        Vector3 from = music.position;
        Input.SetMousePosition(from);
        Input.PressMouse(0);
        Runtime.Frame();
        Input.SetMousePosition(from + new Vector3(50, 30));
        Runtime.Frame();
        // While inside the bounds, the button follows the mouse exactly.
        Assert.Equal(from + new Vector3(50, 30), music.position);
        // The button's centre can go at most 400 − 60 = 340 right of the back image's centre.
        // Starting from −240, that allows a move of 580 in x, while y follows the mouse to −10.
        Input.SetMousePosition(from + new Vector3(1000, -10));
        Runtime.Frame();
        Input.ReleaseMouse(0);
        Runtime.Frame();

        // The 800 wide back image reaches 400 right of its centre, the button 240 left of it; the button is 120 wide.
        Assert.Equal(from + new Vector3(580, -10), music.position);
    }

    [Fact]
    public void SubCategoryButtonShowsItsLabelsAndAsksForItsGoods()
    {
        var db = new GameObject("DataBase").AddComponent<DataBase>();
        db.enabled = false;
        // DataBase is added disabled and its category table filled by hand with two subcategories,
        // 11 and 12.
        db.typeStrDic["家具"] = new List<DataBase.LableContent>
        {
            new DataBase.LableContent { CategoryName = "桌子", CategoryId = "11", LableList = new List<string> { "木", "铁" } },
            new DataBase.LableContent { CategoryName = "椅子", CategoryId = "12", LableList = new List<string> { "布" } },
        };
        all_project.url_ip = GetExml.Get("url_ip");
        new GameObject("Scene").AddComponent<update_viewport>();
        lightCamera.fc = new GameObject("ForwardCamera", typeof(Camera));
        GetAssetBundle.Instance.GetName("EnvironmentObjUI");
        Runtime.Run(0.2f);
        // The panel opens with the first subcategory, 11, selected.
        Assert.Equal("11", EnvironmentObjUI.Instance.categoryId);

        Transform grid = Canvas("EnvironmentObjUI/Mask/Grid");
        // Clicking the second subcategory must select 12, show its name in the location path and
        // disable only its own button.
        EventSystem.Click(grid.Find("TypeContentGrid/TypeBGrid/椅子/Text").gameObject);

        Assert.Equal("12", EnvironmentObjUI.Instance.categoryId);
        Assert.Equal("椅子", grid.Find("LocationPathGrid/Location3/Text").GetComponent<Text>().text);
        Assert.True(grid.Find("TypeContentGrid/TypeBGrid/桌子/Text").GetComponent<Button>().interactable);
        Assert.False(grid.Find("TypeContentGrid/TypeBGrid/椅子/Text").GetComponent<Button>().interactable);
        // The tag labels are the active children other than TagButton; the second subcategory has
        // exactly one.
        var labels = grid.Find("TypeContentGrid/TagGrid").Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name != "TagButton");
        Assert.Equal(new[] { "布" }, labels.Select(t => t.Find("Text").GetComponent<Text>().text));
    }
}
