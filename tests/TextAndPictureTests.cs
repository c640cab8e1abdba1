using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 3D text, 2D labels, pictures, weather and object hints: each made through the op or panel that the game joins
/// it to, and what it made checked on the object.
/// </summary>
public class TextAndPictureTests : GameTest
{
    /// <summary>The editor scene with the loading screen's prefabs (each with the game's component) and the inspector open.</summary>
    void Editor()
    {
        LoadScene("UI");
        // One frame for the scene's start-up.
        Runtime.Frame();
    }

    // The object just made: the last under ParentObj.
    static Transform Made { get { return ParentObj.Instance.transform.GetChild(ParentObj.Instance.transform.childCount - 1); } }

    [Fact]
    public void Text3DFromTheInsertMenuShowsTheTypedTextInThePickedColour()
    {
        Editor();
        // The insert menu's "3D文字" button, as SceneUI wires it.
        test_global._a("cyderel.Text_op", "active");
        test_global._a("cyderel.Text_op", "create");
        Runtime.Frame();
        Transform panel = GameObject.Find("Canvas/Text3DUI").transform;
        panel.Find("ContentInputField").GetComponent<InputField>().text = "欢迎光临";
        panel.Find("SizeInputField").GetComponent<InputField>().text = "";
        EventSystem.Click(panel.Find("ColorButton").gameObject);
        Runtime.Frame();
        Palette palette = GameObject.Find("Canvas/ColorUI/Palette").GetComponent<Palette>();
        palette.input_R.text = "200";
        palette.input_G.text = "30";
        palette.input_B.text = "40";

        TextMesh text = Made.GetComponent<TextMesh>();
        // The first 3D text in a fresh scene gets the suffix 1.
        Assert.Equal(GetExml.GetAttribute("3dtext") + "1", text.name);
        Assert.True(text.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(Made.Cast<Transform>(), c => c.name.StartsWith("uuid:"));
        Assert.Equal("欢迎光临", text.text);
        Assert.Equal(1, text.fontSize); // an emptied size goes back to 1
        // Compared as Color32 so the bytes match exactly; 200/255 as a float would not.
        Assert.Equal(new Color32(200, 30, 40, 255), (Color32)text.color);
        // The colour button shows the picked colour too.
        Assert.Equal(new Color32(200, 30, 40, 255), (Color32)panel.Find("ColorButton").GetComponent<Image>().color);
    }

    [Fact]
    public void PictureTakesTheTextureChosenAmongTheProjectsPictures()
    {
        // Forward slashes and a trailing slash, because btn_path is joined to "Texture/..." and
        // "Source/" by plain concatenation.
        string project = Path.Combine(Work, "project").Replace('\\', '/') + "/";
        foreach (string dir in new[] { "Texture", "Source", "Avi", "Model" }) Directory.CreateDirectory(project + dir);
        // A 4×2 picture; its width 4 is checked on the object's material.
        File.WriteAllBytes(project + "Texture/wood.png", new Texture2D(4, 2).EncodeToPNG());
        // Set before the scene loads, so the editor starts on this project.
        all_project.btn_path = project;
        Editor();
        test_global._a("cyderel.Texture_op", "active");
        Runtime.Frame();
        Transform panel = TextureUI.Instance.transform;
        // Before any choice the field shows "null.png".
        Assert.Equal("null.png", panel.Find("NameInputField").GetComponent<InputField>().text);

        EventSystem.Click(panel.Find("SelectButton").gameObject);
        Transform picker = GameObject.Find("Canvas/SelectSpritetUI").transform;
        Player.Do($"click Canvas/SelectSpritetUI/Mask/Grid/{project}Texture/wood.png/Button");   // a tile named by the picture's full path

        Texture texture = Made.GetComponent<MeshRenderer>().materials[0].mainTexture;
        Assert.Equal("Texture", Made.tag);
        Assert.Equal(4, texture.width);
        // The material's texture is named after the file plus "_textured".
        Assert.Equal("wood.png_textured", texture.name);
        Assert.Equal("wood.png", panel.Find("NameInputField").GetComponent<InputField>().text);
        // The picker hides once a picture is chosen.
        Assert.False(picker.gameObject.activeSelf);

        // the same picture chosen next for an image with its path field, as the AR panels ask
        Image image = new GameObject("image").AddComponent<Image>();
        InputField path = new GameObject("path").AddComponent<InputField>();
        new GameObject("Placeholder").AddComponent<Text>().transform.SetParent(path.transform);
        SelectSpritetUI.Instance.SetTexture(null, string.Empty, image, path, true);
        Runtime.Frame();
        Player.Do($"click Canvas/SelectSpritetUI/Mask/Grid/{project}Texture/wood.png/Button");
        // Same, not equal: the texture made for the object is reused, not loaded again.
        Assert.Same(texture, image.sprite.texture);
        Assert.Equal("wood.png", path.text);
    }

    [Fact]
    public void Label2DIsMadeAtTheMouseAndItsBackgroundsAreTheListedResources()
    {
        LoadScene("UI");
        wenzi_bianji labels = GameObject.Find("Canvas/model2D").GetComponent<wenzi_bianji>();
        Input.SetMousePosition(new Vector3(300, 200));
        // A frame after moving the mouse, so the add button's handler reads 300, 200 as the
        // position.
        Runtime.Frame();
        EventSystem.Click(labels.transform.Find("create_Button").gameObject);   // the module's add button

        Assert.Equal("3dtext.txt", Made.name); // a copy of the 3D text template
        Assert.NotNull(Made.GetComponent<TextMesh>());
        // Screen point 300, 200 becomes the label's world position unchanged.
        Assert.Equal(new Vector3(300, 200), Made.position);
        // The label's children come in a fixed order: index 1 is this marker, index 2 the uuid.
        Assert.Equal("needsave:true", Made.GetChild(1).name);
        Assert.StartsWith("uuid:", Made.GetChild(2).name); // the save's key, as the other objects write it

        // The background picker: a button for each picture listed in Resources/ziyuan/ziyuan.txt.
        labels.show_back();
        Runtime.Frame();
        // Single: the listed picture appears exactly once among the background buttons.
        Transform listed = labels.image_back.transform.Cast<Transform>().Single(t => t.name == "biaoqian");
        Assert.True(listed.gameObject.activeSelf);
        Assert.Equal("biaoqian", listed.Find("Button").GetComponent<Image>().sprite.texture.name);
        Assert.Equal(Resources.Load<Texture2D>("ziyuan/biaoqian").width, listed.Find("Button").GetComponent<Image>().sprite.texture.width);

        // The button held down for over a second on a panel's plain image, where nothing is selected: no label to delete.
        EventSystem.PointAt(GameObject.Find("Canvas/InspectorUI"));
        Runtime.Frame();
        Input.PressMouse(0);
        // 1.5 s is over the one-second hold.
        Runtime.Run(1.5f);
        Input.ReleaseMouse(0);
        Runtime.Frame();
        Assert.False(labels.tupian_del.activeSelf);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void Text3DFromTheTextModuleFollowsThePointerOnTheGroundUntilAClickPutsItDown()
    {
        LoadScene("UI");
        Player.Do("click Canvas/wenzi3D/create3D_Button");   // the module's add button
        Transform text = Made;
        Assert.Equal("3dtext.txt", text.name);

        Player.Do("mouse 400 300");
        Runtime.Run(0.5f);
        Vector3 there = text.position;
        Assert.Equal(0f, there.y, 4);   // on the ground under the pointer, the text's own box not in the way
        Runtime.Run(0.5f);
        // With the pointer still, another half second moves nothing.
        Assert.Equal(there, text.position);
        Player.Do("mouse 400 300 0");   // a click puts it down
        Player.Do("mouse 600 200");
        Runtime.Run(0.5f);
        // Once put down, moving the pointer leaves it where it is.
        Assert.Equal(there, text.position);
        // Put down, its box collider is enabled.
        Assert.True(text.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void WeatherButtonShowsTheWeatherPanelAndWaterFlowsWithTheClock()
    {
        LoadScene("UI");
        RectTransform weather = GameObject.Find("Canvas/weather").GetComponent<RectTransform>();
        // Hidden by a zero scale, not by deactivating, so GameObject.Find still finds it.
        Assert.Equal(Vector3.zero, weather.localScale); // hidden until asked for
        test_global._a("cyderel.Weather_op", "active");
        Assert.Equal(Vector3.one, weather.localScale);

        GameObject water = GameObject.CreatePrimitive(PrimitiveType.Plane);
        water.AddComponent<WaterFlow>().m_SpeedU = 0.5f;
        Runtime.Run(2f);
        Vector2 offset = water.GetComponent<Renderer>().material.mainTextureOffset;
        // The offset is Time.time times the rate: at Time.time 2, x is 1.
        Assert.Equal(Time.time * 0.5f, offset.x, 4);
        // The V rate, not set here, is -10 a second: at Time.time 2, y is -20.
        Assert.Equal(Time.time * -10f, offset.y, 4);
    }

    [Fact]
    public void ObjectHintOverlaysAPulsingCopyUntilReleased()
    {
        LoadScene("UI");
        GameObject target = GameObject.CreatePrimitive(PrimitiveType.Cube);
        GameObject.CreatePrimitive(PrimitiveType.Sphere).transform.SetParent(target.transform);
        WuPinTiShi hint = GameObject.Find("WuPinTiShi").GetComponent<WuPinTiShi>();
        Material glow = hint.GetComponent<MeshRenderer>().material;
        // Alpha starts at 0.5; at 0.5 a second, 0.4 s take it to 0.5 − 0.2 = 0.3.
        glow.color = new Color(1, 1, 0, 0.5f);
        hint.Speed = 0.5f; // the inspector's speed

        hint.anxia(target);
        GameObject copy = GameObject.FindGameObjectsWithTag("copyTarget").Single();
        // The copy is a child of its target, tagged copyTarget so it can be found and removed.
        Assert.Same(target.transform, copy.transform.parent);
        Assert.All(copy.GetComponentsInChildren<MeshRenderer>(), r => Assert.Same(glow, r.sharedMaterial));
        Runtime.Run(0.4f);
        Assert.Equal(0.3f, glow.color.a, 1); // fading by Speed a second
        Runtime.Run(1f);
        // Falling at 0.5 a second it would pass 0.1 within another 0.4 s; still above 0.1 after a
        // full second shows it turned back up.
        Assert.True(glow.color.a > 0.1f);    // and back up from 0.1

        hint.qilai();
        // Destroy takes effect at the end of the frame, so one frame runs before the check.
        Runtime.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("copyTarget"));
        // Only the sphere is left under the target.
        Assert.Single(target.transform.Cast<Transform>());

        // a group whose meshes are only on its children: the copy's children glow
        GameObject group = new GameObject("group");
        GameObject.CreatePrimitive(PrimitiveType.Cube).transform.SetParent(group.transform);
        hint.anxia(group);
        copy = GameObject.FindGameObjectsWithTag("copyTarget").Single();
        Assert.Same(glow, copy.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial);
    }
}
