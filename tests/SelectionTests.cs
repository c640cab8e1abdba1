using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The editor of a new VR project as the player finds it: the "UI" scene with the toolbar that SceenUIl has SceneUI build
/// from Create.config, the prefabs that the loading screen put in GetAssetBundle's table (here each with its own
/// component), and the inspector opened from the panel bar's 属性 button.
/// </summary>
public abstract class EditorTest : GameTest
{
    /// <summary>
    /// Opens the VR project and reads its menu from Create.config before the UI scene loads, so the
    /// toolbar that scene builds already has the VR buttons.
    /// </summary>
    protected EditorTest()
    {
        OpenProject("VR");
        CreateXml.CreateInstance().GetCreateXml(all_project.btn_path, "vr");
        LoadScene("UI");   // the editor opens with the inspector (Attribute_op)
        // One frame lets the loaded scene run its first update before any test touches it.
        Runtime.Frame();
    }

    protected static Transform Canvas(string path) { return GameObject.Find("Canvas").transform.Find(path); }
    protected static Transform Toolbar(string op) { return Canvas("SceneUI/TitleImage/Mask/Grid/" + op); }
    protected static Transform Inspector(string path) { return Canvas("AttributeUI/Mask/Grid/" + path); }

    /// <summary>A left click at a point of the 3D view.</summary>
    protected static void ClickAt(Vector3 screen)
    {
        // Press and release fall in separate frames, so code that polls the mouse each frame sees
        // both the down and the up.
        Input.SetMousePosition(screen);
        Input.PressMouse(0);
        Runtime.Frame();
        Input.ReleaseMouse(0);
        Runtime.Frame();
    }

    /// <summary>
    /// The screen point comes from the camera on lightCamera.fc, so the clicks land where that
    /// camera draws the world point.
    /// </summary>
    protected static Vector3 ScreenOf(Vector3 world) { return lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(world); }

    /// <summary>The toolbar's 立方体 button: the project's box under ParentObj.</summary>
    protected static GameObject InsertCube()
    {
        EventSystem.Click(Toolbar("NewCube_op").gameObject);
        // After 0.1 s the new box is taken as the last entry of parentObjList, so nothing else may
        // be appended in between.
        Runtime.Run(0.1f);
        return ParentObj.parentObjList.Last();
    }
}

/// <summary>Selecting an object by a click in the 3D view opens its inspector section; a click on nothing deselects.</summary>
public class SelectionTests : EditorTest
{
    /// <summary>Then its move handle (Move_op) dragged with the mouse moves it along x as the pointer goes, and Esc puts it back.</summary>
    [Fact]
    public void ClickingAModelSelectsItAndOpensItsSectionsItsMoveHandleDragsItAndClickingNothingDeselects()
    {
        GameObject cube = InsertCube();
        // With x at 1.5, the inspector's X field must read "1.5" once the box is selected.
        cube.transform.localPosition = new Vector3(1.5f, 0, 0);
        GameObject gizmo = GameObject.Find("transform");

        ClickAt(ScreenOf(cube.transform.position));
        Assert.Same(cube, HierarchyUI.Instance.lockObj);
        Assert.Same(cube, gizmo.GetComponent<PosControl>().target_obj);
        Assert.True(Inspector("CompileUI").gameObject.activeSelf && Inspector("TransformUI").gameObject.activeSelf);
        Assert.Equal("1.5", TransformUI.Instance.transform.Find("PositionText/XInputField").GetComponent<InputField>().text);

        EventSystem.Click(Toolbar("Move_op").gameObject);
        Runtime.Frame();
        // Start is captured before the drag, and the drag begins on the x handle's own screen
        // point, not on the box.
        Vector3 start = cube.transform.position, at = ScreenOf(gizmo.transform.Find("position/position_x").position);
        Player.Do($"mouse {at.x} {at.y} 0 down");
        // The pointer goes 80 px right and 30 px up, but only x may follow: y and z must stay at
        // start.
        Player.Do($"mouse {at.x + 80f} {at.y + 30f}");
        Player.Do($"mouse {at.x + 80f} {at.y + 30f} 0 up");
        Assert.Equal(start.y, cube.transform.position.y, 4);
        Assert.Equal(start.z, cube.transform.position.z, 4);
        // Precision 1 rounds to one decimal, so the box's screen x must move 80 px, within 0.05 of
        // it.
        Assert.Equal(80f, ScreenOf(cube.transform.position).x - ScreenOf(start).x, 1);   // it follows the mouse along x
        Assert.True(gizmo.transform.position == cube.transform.position);
        Player.Do("key Escape");
        Assert.True(cube.transform.position == start);

        // A point 3 units left of the box hits nothing; deselecting hides the gizmo by zero scale
        // while its target stays the box.
        ClickAt(ScreenOf(cube.transform.position + new Vector3(-3, 0, 0)));
        Assert.Equal(Vector3.zero, gizmo.transform.localScale);
        Assert.Equal("Cube", gizmo.GetComponent<PosControl>().target_obj.name);
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>Esc after another model was selected by a click undoes the drag of the one dragged, and leaves the other where it is.</summary>
    [Fact]
    public void EscAfterSelectingAnotherModelUndoesTheDragOfTheOneDragged()
    {
        // The two boxes sit at x 1.5 and -1.5, so a click on either screen point hits only that
        // one.
        GameObject cube = InsertCube(), other = InsertCube();
        cube.transform.localPosition = new Vector3(1.5f, 0, 0);
        other.transform.localPosition = new Vector3(-1.5f, 0, 0);
        GameObject gizmo = GameObject.Find("transform");
        ClickAt(ScreenOf(cube.transform.position));
        EventSystem.Click(Toolbar("Move_op").gameObject);
        Runtime.Frame();
        Vector3 start = cube.transform.position, at = ScreenOf(gizmo.transform.Find("position/position_x").position);
        Player.Do($"mouse {at.x} {at.y} 0 down");
        Player.Do($"mouse {at.x + 80f} {at.y}");
        Player.Do($"mouse {at.x + 80f} {at.y} 0 up");
        Assert.False(cube.transform.position == start);

        // Selecting the other box comes between the drag and Esc, so the undo must not depend on
        // what is selected.
        ClickAt(ScreenOf(other.transform.position));
        Assert.Same(other, gizmo.GetComponent<PosControl>().target_obj);
        Player.Do("key Escape");
        Assert.True(cube.transform.position == start);
        Assert.True(other.transform.localPosition == new Vector3(-1.5f, 0, 0));
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>The inspector's sync switch turned on for one model stays on when a model not synchronised is selected next.</summary>
    [Fact]
    public void SyncSwitchOfAModelStaysWhenAnotherModelIsSelected()
    {
        GameObject cube = InsertCube(), other = InsertCube();
        other.transform.localPosition = new Vector3(3f, 0, 0);
        ClickAt(ScreenOf(cube.transform.position));
        // Turning the toggle on is recorded as a "synchro:true" child under the selected model.
        EventSystem.Click(Canvas("AttributeUI/Toggle").gameObject);
        Assert.NotNull(cube.transform.Find("synchro:true"));

        ClickAt(ScreenOf(other.transform.position));
        Assert.Same(other, HierarchyUI.Instance.lockObj);
        // The switch shows the newly selected model's state, while the first model keeps its own
        // marker child.
        Assert.False(Canvas("AttributeUI/Toggle").GetComponent<Toggle>().isOn);
        Assert.NotNull(cube.transform.Find("synchro:true"));
        Assert.NotNull(other.transform.Find("synchro:false"));
    }

    /// <summary>A sound and a picture from the toolbar (their templates under ParentObjcopy): listed in the hierarchy and selected by a click.</summary>
    [Fact]
    public void SoundAndPictureInsertedFromTheToolbarAreListedAndSelectedByAClick()
    {
        foreach (string op in new[] { "Sound_op", "Texture_op" })
        {
            EventSystem.Click(Toolbar(op).gameObject);
            Runtime.Frame();
            GameObject made = ParentObj.parentObjList.Last();
            // The new object must appear in the ButObjList of some hierarchy entry, not
            // necessarily the last one.
            Assert.Contains(HierarchyUI.Instance.onObjList, o => o.ButObjList.Contains(made));
            ClickAt(ScreenOf(made.transform.position));
            Assert.Same(made, HierarchyUI.Instance.lockObj);
            Assert.True(Inspector(op == "Sound_op" ? "SoundUI" : "TextureUI").gameObject.activeSelf);
        }
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>An AR project's screen: ARHitinfo (put on the AR overlay by AR_op) selects the overlay's button under the click.</summary>
    [Fact]
    public void ClickingAnARScreenButtonSelectsItAndOpensItsSection()
    {
        // AR_op is run directly through test_global, not from a toolbar button.
        test_global._a("cyderel.AR_op", "active");
        RectTransform button = Canvas("ARUI/ReturnButton").GetComponent<Image>().rectTransform;
        button.GetComponent<Button>();
        Runtime.Frame();

        Player.Do("click Canvas/ARUI/ReturnButton");
        Assert.True(Inspector("ButtonEditorUI").gameObject.activeSelf);
        Assert.Equal(new Vector2(61.5f, 61.5f), Canvas("ARUI/GridlinesImage").GetComponent<RectTransform>().sizeDelta);
    }
}
