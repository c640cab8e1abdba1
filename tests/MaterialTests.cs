/*
 * Drives the inspector's CompileUI section and the materials panel with simulated clicks and typed
 * text, then checks the selected model's Material objects and the buttons that show them. Each
 * test first selects a model, either by clicking its screen point or through
 * AttributeUI.SetObject, and reads the materials from that model's renderer. Runtime.Errors is
 * checked empty to catch exceptions thrown by the UI handlers along the way.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The selected model's material edited in the inspector's CompileUI section.</summary>
public class MaterialTests : EditorTest
{
    [Fact]
    public void ColourAndPictureChosenInTheMaterialSectionReachTheSelectedModelsMaterial()
    {
        Canvas("InspectorUI/Grid/ProjectUI").gameObject.GetComponent<ProjectUI>();
        GameObject cube = InsertCube();
        ClickAt(ScreenOf(cube.transform.position));
        Transform compile = CompileUI.Instance.transform;
        Material material = cube.GetComponent<MeshRenderer>().materials[0];

        // A frame is run before the palette is looked up. Typing 51, 102 and 153 into its R, G and
        // B fields must reach both the material and the button's image, with alpha kept at 255.
        EventSystem.Click(compile.Find("ColorButton").gameObject);
        Runtime.Frame();
        Palette palette = Canvas("ColorUI/Palette").GetComponent<Palette>();
        palette.input_R.text = "51";
        palette.input_G.text = "102";
        palette.input_B.text = "153";
        Assert.Equal(new Color32(51, 102, 153, 255), (Color32)material.color);
        Assert.Equal(new Color32(51, 102, 153, 255), (Color32)compile.Find("ColorButton").GetComponent<Image>().color);

        EventSystem.Click(compile.Find("MaterialButton").gameObject);
        // The picture tile is chosen by its label text, and Single fails if none or more than one
        // tile matches.
        Transform picture = Canvas("SelectSpritetUI/Mask/Grid").Cast<Transform>().Single(t => t.Find("Text").GetComponent<Text>().text == "光环4.jpg");
        EventSystem.Click(picture.Find("Button").gameObject);
        // The applied texture is named after the picture with a _textured suffix. The button's
        // RawImage must hold the same Texture instance, and the picture panel is deactivated
        // afterwards.
        Assert.Equal("光环4.jpg_textured", material.mainTexture.name);
        Assert.Same(material.mainTexture, compile.Find("MaterialButton/Image").GetComponent<RawImage>().texture);
        Assert.False(Canvas("SelectSpritetUI").gameObject.activeSelf);
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>A model whose part holds its mesh in a single child of its own: that mesh's material is listed for editing.</summary>
    [Fact]
    public void MaterialSectionListsTheMaterialOfAPartsOnlyMesh()
    {
        // The mesh sits two levels down: chair holds seat, and seat holds the cube primitive.
        GameObject model = new GameObject("chair"), part = new GameObject("seat");
        part.transform.SetParent(model.transform);
        GameObject.CreatePrimitive(PrimitiveType.Cube).transform.SetParent(part.transform);
        AttributeUI.Instance.SetObject(model);
        // Only the grid rows named 1 and 2 are read, and exactly one label is expected, so the
        // single mesh's material is listed once.
        Assert.Equal(new[] { "元素1" }, CompileUI.Instance.transform.Find("Mask/Grid").Cast<Transform>()
            .Where(t => t.name == "1" || t.name == "2").Select(t => t.Find("Label").GetComponent<Text>().text));
    }

    /// <summary>A model of two materials: each material's section sets its own material's tiling and offset.</summary>
    [Fact]
    public void MaterialsPanelListsTheSelectedModelsMaterialsAndItsCloseButtonClosesIt()
    {
        GameObject cube = InsertCube();
        MeshRenderer renderer = cube.GetComponent<MeshRenderer>();
        // The second material is a copy of the first renamed glass, which gives the panel two
        // distinct names to list in order.
        renderer.materials = new[] { renderer.materials[0], new Material(renderer.materials[0]) { name = "glass" } };
        ClickAt(ScreenOf(cube.transform.position));
        EventSystem.Click(Canvas("SceneUI/ToolbarImage/Mask2/Grid/Materials_op").gameObject);
        Runtime.Frame();
        GameObject panel = Canvas("MaterialsUI").gameObject;
        Assert.True(panel.activeSelf);
        Material[] materials = renderer.materials;
        Transform[] listed = Canvas("MaterialsUI/Grid/Panel").Cast<Transform>().Where(t => t.name == "IconButton(Clone)").ToArray();
        Assert.Equal(materials.Select(m => m.name), listed.Select(t => t.Find("IconMaterialNameText").GetComponent<Text>().text));
        Transform[] sections = Canvas("MaterialsUI/Grid/Panel").Cast<Transform>().Where(t => t.name == "Image(Clone)").ToArray();
        // Setting tiling X to 2 in the first section leaves tiling Y at 1, giving scale (2,1).
        // Setting offset Y to 0.5 in the second section gives offset (0,0.5). Each edit must
        // change only its own material.
        sections[0].Find("TilingXInputField/InputField").GetComponent<InputField>().text = "2";
        sections[1].Find("OffsetYInputField/InputField").GetComponent<InputField>().text = "0.5";
        Assert.Equal((new Vector2(2, 1), Vector2.zero), (materials[0].mainTextureScale, materials[0].mainTextureOffset));
        Assert.Equal((Vector2.one, new Vector2(0, 0.5f)), (materials[1].mainTextureScale, materials[1].mainTextureOffset));
        Assert.Empty(Runtime.Errors);

        EventSystem.Click(Canvas("MaterialsUI/CloseButton").gameObject);
        Runtime.Frame();
        // Unity's bool conversion is false for a destroyed object, so the close button must
        // destroy the panel and Materials_op.cancall must return to 0.
        Assert.False(panel);
        Assert.Equal(0, cyderel.Materials_op.cancall);
    }
}
