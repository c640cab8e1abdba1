using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The editor's 2D and 3D cameras and the move, rotate and scale gizmo.</summary>
public class CameraAndGizmoTests : GameTest
{
    /// <summary>
    /// gizmo is the scene's "transform" object, which carries the three controllers and their
    /// handles.
    /// </summary>
    GameObject gizmo, cube;

    /// <summary>The "UI" scene with a cube selected, as Hitinfo's selection hands it to the gizmo.</summary>
    void SelectCube()
    {
        LoadScene("UI");
        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // This start position, (0, 1, 0), is what the last Esc puts back in
        // EscUndoesTheDragsOfEachToolInTurn.
        cube.transform.position = new Vector3(0f, 1f, 0f);
        gizmo = GameObject.Find("transform");
        // The gizmo sits on the object and each controller is given it as target. No controller is
        // enabled until a tool op picks it.
        gizmo.transform.position = cube.transform.position;
        gizmo.GetComponent<scaleControl>().target_obj = cube;
        gizmo.GetComponent<PosControl>().target_obj = cube;
        gizmo.GetComponent<rotationControl>().target_obj = cube;
    }

    /// <summary>
    /// Screen points are taken through the 3D camera fc, which is the active camera after
    /// LoadScene("UI").
    /// </summary>
    Vector3 ScreenOf(string handle) { return lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(gizmo.transform.Find(handle).position); }
    Vector3 ScreenOf(Vector3 world) { return lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(world); }

    /// <summary>The player's hand on the mouse: button 0 pressed at one point, moved with it held, let go at the other.</summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Player.Do($"mouse {from.x} {from.y} 0 down");
        // No button is given here, so this is a move with button 0 still held.
        Player.Do($"mouse {to.x} {to.y}");
        Player.Do($"mouse {to.x} {to.y} 0 up");
    }

    static void Esc() { Player.Do("key Escape"); }

    [Fact]
    public void TheViewPanelSwitchesBetweenThe2DAnd3DCameras()
    {
        LoadScene("UI");
        Assert.True(lightCamera.fc.activeSelf);
        // At start only the 3D camera is on.
        Assert.False(lightCamera.tc.activeSelf || lightCamera.IsTopCamera);
        var panel = GameObject.Placeholder("AssistUI", true);
        panel.AddComponent<Camera_qiehuan>();
        AssistUI view = panel.AddComponent<AssistUI>();
        // One frame lets the panel's components start before its buttons are pressed.
        Runtime.Frame();
        // Read before the switch, to compare with where the 2D camera lands.
        Vector3 centre = lightCamera.fc.GetComponent<forwardCamera>().target.position;

        EventSystem.Click(view.button2D.gameObject);
        Runtime.Frame();
        Assert.True(lightCamera.IsTopCamera && lightCamera.tc.activeSelf);
        Assert.False(lightCamera.fc.activeSelf || lightCamera.FPSc.activeSelf);
        Assert.Equal(centre.x, lightCamera.tc.transform.position.x, 3);    // the 2D camera is over the 3D camera's centre
        Assert.Equal(centre.z, lightCamera.tc.transform.position.z, 3);

        EventSystem.Click(view.button3D.gameObject);
        Runtime.Frame();
        Assert.False(lightCamera.IsTopCamera || lightCamera.tc.activeSelf);
        // Back in 3D, both fc and FPSc are on again.
        Assert.True(lightCamera.fc.activeSelf && lightCamera.FPSc.activeSelf);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void TurningTheRotateRingTurnsAboutItsAxisAndEscPutsItBack()
    {
        SelectCube();
        test_global._a("cyderel.Rotation_op", "active");
        Runtime.Frame();
        Vector3 centre = ScreenOf(cube.transform.position), at = ScreenOf("rotation/rotation_z");

        // a quarter turn anticlockwise on the screen about the z ring, whose axis points away from the camera
        Drag(at, centre + Quaternion.Euler(0f, 0f, 90f) * (at - centre));
        // Half a degree allows for the turn being measured from points on the screen.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, 90f), cube.transform.rotation) < 0.5f);
        // The rings turn with the cube.
        Assert.True(Quaternion.Angle(gizmo.transform.rotation, cube.transform.rotation) < 0.01f);

        Esc();
        // Esc undoes the turn, back to no rotation.
        Assert.True(Quaternion.Angle(Quaternion.identity, cube.transform.rotation) < 0.01f);
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>Each drag is one step of Esc's undo: a drag let go over the panels too, and Esc held down for some frames undoes one step only.</summary>
    [Theory]
    [InlineData("Move_op", "position/position_x")]
    [InlineData("Rotation_op", "rotation/rotation_z")]
    [InlineData("Scale_op", "scale/scale_x")]
    public void EachDragIsOneStepOfEscsUndo(string op, string handle)
    {
        SelectCube();
        test_global._a("cyderel." + op, "active");
        Runtime.Frame();
        Transform c = cube.transform;
        Vector3 at = ScreenOf(handle);
        // A first drag, whose result is what the single undo below must return to.
        Drag(at, at + new Vector3(60f, 30f, 0f));
        Vector3 position = c.position, scale = c.localScale;
        Quaternion rotation = c.rotation;

        at = ScreenOf(handle);
        Player.Do($"mouse {at.x} {at.y} 0 down");
        Player.Do($"mouse {at.x + 60f} {at.y + 30f}");
        // The button is let go through Input with the pointer over the panels, not through Player.
        EventSystem.PointAt(GameObject.Find("Canvas"));   // let go over the panels
        Input.ReleaseMouse(0);
        Runtime.Frame();
        Player.Do($"mouse {at.x} {at.y}");
        // The second drag changed the object.
        Assert.False(c.position == position && c.localScale == scale && Quaternion.Angle(c.rotation, rotation) < 0.01f);

        Input.PressKey(KeyCode.Escape);
        // Esc is held for 0.1 s of frames but still undoes only once, back to the state after the
        // first drag.
        Runtime.Run(0.1f);
        Input.ReleaseKey(KeyCode.Escape);
        Runtime.Frame();
        Assert.True(c.position == position && c.localScale == scale && Quaternion.Angle(c.rotation, rotation) < 0.01f);
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>A move, then a turn with the rotate tool picked after the move tool: Esc undoes the turn, then the move, also once the scale tool is picked.</summary>
    [Fact]
    public void EscUndoesTheDragsOfEachToolInTurn()
    {
        SelectCube();
        test_global._a("cyderel.Move_op", "active");
        Runtime.Frame();
        Vector3 at = ScreenOf("position/position_x");
        // A drag of 60 pixels to the right from the x handle.
        Drag(at, at + new Vector3(60f, 0f, 0f));
        Vector3 moved = cube.transform.position;
        test_global._a("cyderel.Rotation_op", "active");
        Runtime.Frame();
        Vector3 centre = ScreenOf(cube.transform.position);
        at = ScreenOf("rotation/rotation_z");
        Drag(at, centre + Quaternion.Euler(0f, 0f, 90f) * (at - centre));
        // More than 45°, so the turn clearly happened before it is undone.
        Assert.True(Quaternion.Angle(Quaternion.identity, cube.transform.rotation) > 45f);

        Esc();
        Assert.True(Quaternion.Angle(Quaternion.identity, cube.transform.rotation) < 0.01f);
        // Undoing the turn leaves the move in place.
        Assert.True(cube.transform.position == moved);
        test_global._a("cyderel.Scale_op", "active");
        Runtime.Frame();
        // Even with the scale tool picked in between, Esc still undoes the move, back to (0, 1,
        // 0).
        Esc();
        Assert.True(cube.transform.position == new Vector3(0f, 1f, 0f));
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void TheToolOpsShowTheirHandlesAndTurnOnTheirController()
    {
        SelectCube();
        // The cube is turned 30° so the gizmo's rotation shows which tools align it with the
        // object.
        cube.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        string Shown() => (gizmo.transform.Find("position").gameObject.activeSelf ? "p" : "") + (gizmo.transform.Find("rotation").gameObject.activeSelf ? "r" : "") + (gizmo.transform.Find("scale").gameObject.activeSelf ? "s" : "");
        Assert.Equal("", Shown());
        // With nothing picked there are no handles and no controller is enabled.
        Assert.False(gizmo.GetComponent<PosControl>().enabled || gizmo.GetComponent<rotationControl>().enabled || gizmo.GetComponent<scaleControl>().enabled);

        test_global._a("cyderel.Move_op", "active");
        Assert.Equal("p", Shown());
        Assert.True(gizmo.GetComponent<PosControl>().enabled && Hitinfo.is_move);

        test_global._a("cyderel.Rotation_op", "active");
        Assert.Equal("r", Shown());
        Assert.True(gizmo.GetComponent<rotationControl>().enabled && Hitinfo.is_rotation && !Hitinfo.is_move);
        Assert.True(Quaternion.Angle(cube.transform.rotation, gizmo.transform.rotation) < 0.01f);    // the rings turn with the object

        test_global._a("cyderel.Scale_op", "active");
        Assert.Equal("s", Shown());
        Assert.True(gizmo.GetComponent<scaleControl>().enabled && Hitinfo.is_scale);
        // The scale handles stay unturned although the cube is turned 30°.
        Assert.True(gizmo.transform.rotation == Quaternion.identity);

        test_global._a("cyderel.NoMove_op", "active");
        Assert.False(Hitinfo.is_move || Hitinfo.is_rotation || Hitinfo.is_scale);
        // NoMove_op clears the flags but leaves the last handles shown.
        Assert.Equal("s", Shown());
        Runtime.Frame();
        Assert.Empty(Runtime.Errors);
    }
}
