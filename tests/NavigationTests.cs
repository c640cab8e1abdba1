using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Moving about the scene: the 3D view (forwardCamera) and its view cube, the 2D view (TopMouse) through the view
/// panel that Assist_op opens, and the start point of a new VR scene (CameraInit).
/// </summary>
public class NavigationTests : GameTest
{
    /// <summary>
    /// The middle of a 1920 × 1080 screen.
    /// </summary>
    static readonly Vector3 Middle = new Vector3(960f, 540f);

    /// <summary>The "UI" scene's 3D view about its orbit centre.</summary>
    forwardCamera View()
    {
        LoadScene("UI");
        forwardCamera view = lightCamera.fc.GetComponent<forwardCamera>();
        Input.SetMousePosition(Middle);
        Runtime.Frame();
        return view;
    }

    [Fact]
    public void ThreeDViewOrbitsWithTheRightButtonZoomsWithTheWheelAndWalksWithW()
    {
        forwardCamera view = View();
        Transform eye = view.transform, centre = view.target;
        Input.PressKey(KeyCode.LeftControl); Runtime.Frame();
        Input.ReleaseKey(KeyCode.LeftControl); Runtime.Frame();
        Assert.False(view.pattern);    // Ctrl turns orbiting about the centre on
        float distance = Vector3.Distance(eye.position, centre.position);

        Player.Do($"mouse {Middle.x} {Middle.y} 1 down");
        Player.Do($"mouse {Middle.x + 100f} {Middle.y}");
        // Three seconds let the turn settle before the button is released.
        Runtime.Run(3f);
        Player.Do($"mouse {Middle.x + 100f} {Middle.y} 1 up");
        Assert.Equal(50f, eye.eulerAngles.y, 0);    // 100 px turn it 50° about the centre, still facing it from as far
        Assert.Equal(distance, Vector3.Distance(eye.position, centre.position), 3);
        Assert.True(Vector3.Angle(eye.forward, centre.position - eye.position) < 0.1f);

        Player.Do("wheel 1");
        // One wheel step moves the eye in by 0.1 × 0.3 × 60 × 0.02 = 3.6% of the distance, e.g.
        // from 10 m to 9.64 m.
        Assert.Equal(distance * (1f - 0.1f * 0.3f * 60f * 0.02f), Vector3.Distance(eye.position, centre.position), 3);

        Vector3 before = eye.position, ahead = eye.forward;
        Input.PressKey(KeyCode.W); Runtime.Run(1f); Input.ReleaseKey(KeyCode.W); Runtime.Frame();
        Assert.Equal(5f, Vector3.Dot(eye.position - before, ahead), 1);    // 5 m a second, centre and all
        Assert.Empty(Runtime.Errors);
    }

    /// <summary>A click on the view cube snaps its turn to right angles; a click on a cone then turns it to view from that axis.</summary>
    [Theory]
    [InlineData("Box", 20f, 100f, 340f, 0f, 90f, 0f)]
    [InlineData("Box", 300f, 10f, 0f, 270f, 0f, 0f)]
    [InlineData("Cone_Y", 0f, 265f, 0f, 90f, 0f, 0f)]
    [InlineData("Cone_-Y", 0f, 265f, 0f, 270f, 0f, 0f)]
    public void ClickingTheViewCubeTurnsItByRightAngles(string part, float x, float y, float z, float endX, float endY, float endZ)
    {
        forwardCamera view = View();
        // The view cube starts at this turn. A cube named after the part is placed 3 units in
        // front of tempcamera so that the click ray hits it.
        view.tempModel.transform.localRotation = Quaternion.Euler(x, y, z);
        Transform eye = view.tempcamera.transform;
        GameObject box = GameObject.CreatePrimitive(PrimitiveType.Cube);
        box.name = part;
        box.transform.position = eye.position + eye.forward * 3f;
        Input.SetMousePosition(new Vector3(Screen.width * 0.95f, Screen.height * 0.95f));    // the view cube's corner of the view
        Input.PressMouse(0); Runtime.Frame();
        // Half a second lets the snapping turn finish.
        Runtime.Run(0.5f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(endX, endY, endZ), view.tempModel.transform.localRotation) < 0.01f);
    }

    [Fact]
    public void ViewPanelOpensThe2DViewWhoseWheelZoomsToItsLimitAndMiddleDragPans()
    {
        LoadScene("UI");
        test_global._a("cyderel.Assist_op", "active");
        Runtime.Frame();
        EventSystem.Click(GameObject.Find("Canvas/AssistUI").GetComponent<AssistUI>().button2D.gameObject);
        Runtime.Frame();
        Assert.True(lightCamera.IsTopCamera);
        Camera top = lightCamera.tc.GetComponent<Camera>();
        Assert.True(top.orthographic && Vector3.Angle(Vector3.down, top.transform.forward) < 0.01f);   // it looks straight down

        Input.SetMousePosition(Middle);
        Input.Scroll(1); Runtime.Run(1f);
        Assert.Equal(1f, top.orthographicSize);    // in as far as the limit
        Input.Scroll(-1); Runtime.Run(2f);
        Assert.Equal(21f, top.orthographicSize, 3);    // out by 200 × 0.1 × the size

        Vector3 before = top.transform.position;
        Input.PressMouse(2); Runtime.Frame();
        Input.SetMousePosition(Middle + new Vector3(100f, 0f)); Runtime.Frame();
        Input.ReleaseMouse(2); Runtime.Frame();
        // At size 21, a 100 px drag moves the camera by 10 × 171 × 0.02 × 21 / 130 ≈ 5.52 against
        // the mouse, and z stays put.
        Assert.Equal(-10f * 171f * 0.02f * 21f / 130f, top.transform.position.x - before.x, 2);    // the ground follows the hand
        Assert.Equal(before.z, top.transform.position.z, 4);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void NewVRSceneGetsItsStartPointAboveTheOrigin()
    {
        LoadScene("UI");
        // The start point lies under ParentObj with its marker children in this order.
        CameraInit.Instance.Init();    // as xml_to_scene does when the opened VR scene is empty

        Transform start = ParentObj.Instance.transform.Find("初始点");
        Assert.Equal(new Vector3(0f, 1.2f, 0f), start.position);
        Assert.True(start.CompareTag("Obj") && start.gameObject.layer == 8 && start.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new[] { "model:sxj01.obj", "needsave:true", "uuid:初始点", "synchro:false", "name:初始点" },
            start.Cast<Transform>().Select(t => t.name));
    }
}
