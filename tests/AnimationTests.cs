using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Object animations: the Move, Rotate and Zoom panels that AttributeUI adds to a selected object preview their
/// animation through DOTween on the stand-in clock, pause it and put the object back.
/// </summary>
public class AnimationTests : GameTest
{
    /// <summary>
    /// Set by Panel: the inspector and the cube it was opened on, which each test then animates.
    /// </summary>
    GameObject inspector;
    GameObject cube;

    /// <summary>
    /// The editor with the inspector open on a cube, and the panel of the given animation ("Move", "Rotate" or "Scale")
    /// added to it through the inspector's "add module" buttons.
    /// </summary>
    T Panel<T>(string module) where T : Component
    {
        // The scene comes first because it fills the prefab table that the options are added to.
        // Dropdown clamps its value to the last option, so setting value = 1 (once) needs the
        // second option.
        LoadScene("UI");
        // The loop dropdowns of the Move and Rotate panels: loop for ever, or once.
        foreach (string prefab in new[] { "Move", "Rotate" })
            ((GameObject)GetAssetBundle.Instance.assetBundleObjDic[prefab]).transform.Find("cycle/Dropdown").GetComponent<Dropdown>().AddOptions(new List<string> { "循环", "单次" });
        // Opens the inspector through its op, as the toolbar does.
        test_global._a("cyderel.Attribute_op", "active");
        inspector = GameObject.Find("Canvas/AttributeUI");
        Runtime.Frame();
        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The cube starts at the origin with no rotation and a scale of one. The restore checks
        // compare against these values.
        AttributeUI.Instance.SetObject(cube);
        Runtime.Frame();
        foreach (string button in new[] { "Button", "Input/Grid/arrowsleft", "Input/Grid/arrowsleftImage/" + module })
            EventSystem.Click(inspector.transform.Find("Mask/Grid/Addmodule/" + button).gameObject);
        // The panel is the one the last click added under the module's name.
        T panel = inspector.transform.Find("Mask/Grid/" + module).GetComponentInChildren<T>();
        Runtime.Frame();
        return panel;
    }

    /// <summary>
    /// Presses a button found by its path under the panel.
    /// </summary>
    static void Click(Component panel, string button) { EventSystem.Click(panel.transform.Find(button).gameObject); }

    [Fact]
    public void MovePreviewRunsOnTheClockPausesAndRestores()
    {
        Test_ move = Panel<Test_>("Move");
        cube.transform.position = new Vector3(1, 0, 0);
        // Along X (the empty axis) by 4 in 2 seconds, evenly, once.
        move.input_y.text = "0";
        move.input_z.text = "0";
        move.input_distance.text = "4";
        move.input_times.text = "2";
        move.cycle.GetComponent<Dropdown>().value = 1;

        Click(move, "PreviewButton");
        Runtime.Run(1f);
        // The move runs at an even 4 / 2 s = 2 per second, so one second from x = 1 gives 3.
        Assert.Equal(3f, cube.transform.position.x, 2);
        Click(move, "PauseButton");
        Runtime.Run(1f);
        // While paused, a further second leaves it at 3.
        Assert.Equal(3f, cube.transform.position.x, 2);
        Click(move, "RestoreButton");
        // Restore puts back the position from before the preview, not the paused one.
        Assert.Equal(new Vector3(1, 0, 0), cube.transform.position);

        Click(move, "PreviewButton");
        // Three seconds outlast the two-second move, so a move played once stops at 1 + 4 = 5.
        Runtime.Run(3f);
        Assert.Equal(new Vector3(5, 0, 0), cube.transform.position);
        Click(move, "RestoreButton");
        Assert.Equal(new Vector3(1, 0, 0), cube.transform.position);

        // Every axis given: no free axis to move along, so the preview does nothing.
        move.input_x.text = "0";
        Click(move, "PreviewButton");
        Runtime.Run(1f);
        Assert.Equal(new Vector3(1, 0, 0), cube.transform.position);
    }

    /// <summary>A looping move pressed again starts over from where it started; restore stops it there; an axis field cleared
    /// since the last preview is no longer turned by.</summary>
    [Fact]
    public void MovePreviewPressedAgainStartsOverRestoreStopsItAndAClearedAxisIsNotTurnedBy()
    {
        Test_ move = Panel<Test_>("Move");
        cube.transform.position = new Vector3(1, 0, 0);
        move.input_y.text = "0";
        move.input_z.text = "0";
        move.input_distance.text = "4";
        move.input_times.text = "2";   // loops for ever

        // Looping, so pressing again must start over: after 1 s, a second press and 1 s more give
        // 3 again, not 5.
        Click(move, "PreviewButton");
        Runtime.Run(1f);
        Click(move, "PreviewButton");
        Runtime.Run(1f);
        Assert.Equal(3f, cube.transform.position.x, 2);
        Click(move, "RestoreButton");
        // A second more after restore leaves it at the start, so the loop is stopped and not only
        // reset.
        Runtime.Run(1f);
        Assert.Equal(new Vector3(1, 0, 0), cube.transform.position);

        // 60° given for x while y is the free axis, then x cleared and y given: along x by the whole distance again.
        move.cycle.GetComponent<Dropdown>().value = 1;
        move.input_x.text = "60";
        move.input_y.text = "";
        Click(move, "PreviewButton");
        // Its result is not checked; this run only must leave nothing behind for the next preview.
        Runtime.Run(3f);
        Click(move, "RestoreButton");
        move.input_x.text = "";
        move.input_y.text = "0";
        Click(move, "PreviewButton");
        Runtime.Run(3f);
        // 1 + 4 along x: the 60 given before no longer counts once that field is empty.
        Assert.Equal(new Vector3(5, 0, 0), cube.transform.position);
    }

    /// <summary>A looping turn pressed again starts over from the angle it started at; restore stops it there.</summary>
    [Fact]
    public void RotatePreviewPressedAgainStartsOverAndRestoreStopsIt()
    {
        ui_rotate rotate = Panel<ui_rotate>("Rotate");
        rotate.input_x.text = "0";
        rotate.input_z.text = "0";
        rotate.input_du.text = "90";
        rotate.input_times.text = "2";   // loops for ever

        // 90° in 2 s is 45° a second. The second press at 1 s starts over from 0°, so one more
        // second gives 45°.
        Click(rotate, "PreviewButton");
        Runtime.Run(1f);
        Click(rotate, "PreviewButton");
        Runtime.Run(1f);
        Assert.Equal(45f, cube.transform.eulerAngles.y, 1);
        Click(rotate, "RestoreButton");
        Runtime.Run(1f);
        Assert.Equal(Quaternion.identity, cube.transform.localRotation);
    }

    [Fact]
    public void RotatePreviewTurnsWholeTurnsAndDegreesAboutTheFreeAxis()
    {
        ui_rotate rotate = Panel<ui_rotate>("Rotate");
        rotate.input_x.text = "0";
        rotate.input_z.text = "0";
        rotate.input_quan.text = "1";
        rotate.input_du.text = "90";
        rotate.input_times.text = "4";
        rotate.cycle.GetComponent<Dropdown>().value = 1;

        Click(rotate, "PreviewButton");
        // One whole turn and 90°: 360 + 90 = 450.
        Assert.Equal(450f, rotate.theangle);
        Runtime.Run(2f);
        // Half of the 4 s gives half of 450, which is 225.
        Assert.Equal(225f, cube.transform.eulerAngles.y, 1);
        Runtime.Run(3f);
        // After 5 s the 4 s turn is done at 450°, which eulerAngles reads as 90.
        Assert.Equal(90f, cube.transform.eulerAngles.y, 1);
        Click(rotate, "RestoreButton");
        Assert.Equal(Quaternion.identity, cube.transform.localRotation);
    }

    [Theory]
    [InlineData(0f, 2, 1, 1, 0.5f)]   // along +X: grows that way only, so its centre moves half the growth
    [InlineData(0.5f, 2, 1, 1, -0.5f)] // along -X
    [InlineData(1f, 2, 2, 2, 0f)]     // the last notch: evenly about the centre
    public void ZoomPreviewGrowsTheWayTheDirectionSliderPointsAndStartsOverWhenPressedAgain(float slider, float sx, float sy, float sz, float x)
    {
        ui_zoom zoom = Panel<ui_zoom>("Scale");
        // The slider picks the direction: 0 is +X, 0.5 is -X, 1 is evenly about the centre.
        zoom.transform.Find("TheAngle/Slider_TheAngle").GetComponent<Slider>().value = slider;
        zoom.input_zooming.text = "2";
        zoom.input_times.text = "1";

        Click(zoom, "PreviewButton");
        // 1.5 s outlasts the 1 s zoom, so the full size is reached.
        Runtime.Run(1.5f);
        Assert.Equal(new Vector3(sx, sy, sz), cube.transform.localScale);
        Assert.Equal(new Vector3(x, 0, 0), cube.transform.position);
        Click(zoom, "RestoreButton");
        Assert.Equal(Vector3.one, cube.transform.localScale);
        Assert.Equal(Vector3.zero, cube.transform.position);

        // pressed again halfway: it starts over from the first size, and restore goes back to it
        Click(zoom, "PreviewButton");
        Runtime.Run(0.5f);
        Click(zoom, "PreviewButton");
        // The second press at 0.5 s starts over from a scale of one, so 1.5 s more again ends at
        // the full size.
        Runtime.Run(1.5f);
        Assert.Equal(new Vector3(sx, sy, sz), cube.transform.localScale);
        Assert.Equal(new Vector3(x, 0, 0), cube.transform.position);
        Click(zoom, "RestoreButton");
        Assert.Equal(Vector3.one, cube.transform.localScale);
    }
}
