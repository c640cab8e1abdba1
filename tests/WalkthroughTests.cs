using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Walkthrough paths: laid out by clicks on the ground, edited in their panel, previewed by the walkthrough camera.</summary>
public class WalkthroughTests : GameTest
{
    /// <summary>
    /// A to B is 10 m along x and B to C 10 m along z: a 20 m path.
    /// </summary>
    static readonly Vector3 A = new Vector3(-5f, 0f, -5f), B = new Vector3(5f, 0f, -5f), C = new Vector3(5f, 0f, 5f);

    /// <summary>The "UI" scene with the 3D view turned to look down on its ground; the path editor's prefab.</summary>
    GameObject Editor(string prefabPath)
    {
        LoadScene("UI");
        // Thirty metres up, looking straight down, so the ground around A, B and C is in view.
        lightCamera.fc.transform.position = new Vector3(0f, 30f, 0f);
        lightCamera.fc.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        // Only loaded, not instantiated.
        return (GameObject)Resources.Load(prefabPath);
    }

    static void Click(Vector3 world)
    {
        // World points are turned into screen points through the same camera the clicks go
        // through.
        Input.SetMousePosition(lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(world));
        Input.PressMouse(0); Runtime.Frame();
        Input.ReleaseMouse(0); Runtime.Frame();
    }

    /// <summary>A click with the view turned up to the sky, where no ground is hit; the view turned down again.</summary>
    static void ClickTheSky()
    {
        // Pitched -90° the view faces up; a click at a point above the camera hits no ground.
        lightCamera.fc.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
        Click(lightCamera.fc.transform.position + Vector3.up);
        // Turned back so later clicks land on the ground again.
        lightCamera.fc.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
    }

    static void Key(KeyCode key) { Input.PressKey(key); Runtime.Frame(); Input.ReleaseKey(key); Runtime.Frame(); }

    /// <summary>Posts at A, B and C, the path ended with Esc, then a double click on a post opens its edit panel.</summary>
    static void LayOutAndOpen(Vector3 post)
    {
        foreach (Vector3 p in new[] { A, B, C }) Click(p);
        Key(KeyCode.Escape);
        Runtime.Run(1f);
        // Posts stand 0.4 m above the clicked ground; two clicks on one make the double click.
        Click(post + new Vector3(0f, 0.4f, 0f));
        Click(post + new Vector3(0f, 0.4f, 0f));
    }

    static Vector3 Over(Vector3 p, float height) { return p + new Vector3(0f, height, 0f); }

    /// <summary>The walkthrough op closed and opened again, twice.</summary>
    static void CloseAndOpenTwice(string op)
    {
        // Twice, so a panel or camera made on each open would show up as a duplicate.
        for (int i = 0; i < 2; i++) { test_global._a(op, "inactive"); test_global._a(op, "active"); }
        Runtime.Frame();
    }

    class Close : System.Collections.Generic.IEqualityComparer<Vector3>
    {
        /// <summary>
        /// Within 1 cm counts as the same point.
        /// </summary>
        public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }
        /// <summary>
        /// A constant hash sends every pair to Equals; distinct hashes would split points that are
        /// within tolerance.
        /// </summary>
        public int GetHashCode(Vector3 v) { return 0; }
    }
    static readonly Close Near = new Close();

    [Fact]
    public void VRPathIsLaidOutNamedItsTimeEditedPreviewedAlongItInThatTimeAndAPostDeleted()
    {
        Editor("Ar_Manyou/VRmanyou");
        test_global._a("cyderel.manyou_op", "active");
        Runtime.Frame();
        LayOutAndOpen(A);

        Assert.Single(manyou.all_x_d);
        GameObject[] posts = manyou.all_x_d[0].xd.Select(d => d.obj_name).ToArray();
        Assert.Equal(new[] { A, B, C }.Select(p => Over(p, 0.4f)), posts.Select(p => p.transform.position), Near);
        // Three posts, two arrows.
        Assert.Equal(2, posts[0].transform.parent.Cast<Transform>().Count(t => t.name.Contains("jiantou")));    // the two arrows between them
        manyou panel = GameObject.Find("manyou").GetComponent<manyou>();
        Assert.True(panel.manyou_edit.activeSelf && manyou.obj == posts[0]);
        InputField time = panel.time_InputField.GetComponent<InputField>();
        // A new path's time starts at 30.
        Assert.Equal("30", time.text);
        time.text = "4";
        time.EndEdit();
        Assert.Equal(4, manyou.all_x_d[0].tm);
        InputField name = panel.path_name_InputField.GetComponent<InputField>();
        name.text = "参观路线";
        name.EndEdit();
        // The path's object takes the typed name plus "xian".
        Assert.Equal("参观路线xian", posts[0].transform.parent.name);

        EventSystem.Click(panel.manyou_edit.transform.Find("yulan_Button").gameObject);
        Assert.False(lightCamera.fc.activeSelf);
        Transform flier = panel.m_c.transform;
        // The preview starts 10 m above the first post: 0.4 + 10 = 10.4.
        Assert.True(Near.Equals(Over(A, 10.4f), flier.position));
        // 20 m in 4 s is 5 m a second: after 1 s the flier is at x = -5 + 5 = 0.
        Runtime.Run(1f);
        Assert.Equal(0f, flier.position.x, 0);    // half way to B after a quarter of the 4 s over the 20 m
        Runtime.Run(3.5f);
        // 4.5 s in all is past the 4 s, so it has stopped over C.
        Assert.True(Near.Equals(Over(C, 10.4f), flier.position));

        EventSystem.Click(panel.manyou_edit.transform.Find("quxiaoyulan_Button").gameObject);
        Assert.True(lightCamera.fc.activeSelf && !panel.m_c.activeSelf);

        EventSystem.Click(panel.manyou_edit.transform.Find("del_xian_Button").gameObject);   // the first post
        Runtime.Frame();
        Assert.True(posts[0] == null && !panel.manyou_edit.activeSelf);
        // The remaining posts keep their order.
        Assert.Equal(posts.Skip(1), manyou.all_x_d[0].xd.Select(d => d.obj_name));
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void VRPathKeepsWorkingAfterItsMiddlePostOrItsOnlyPostIsDeletedAndThePanelReopens()
    {
        Editor("Ar_Manyou/VRmanyou");
        test_global._a("cyderel.manyou_op", "active");
        Runtime.Frame();
        LayOutAndOpen(B);
        manyou panel = GameObject.Find("manyou").GetComponent<manyou>();
        EventSystem.Click(panel.manyou_edit.transform.Find("del_xian_Button").gameObject);   // B: an arrow now leads from A to C
        Runtime.Frame();
        Assert.Equal(1, manyou.all_x_d[0].xd[0].xian.transform.Cast<Transform>().Count(t => t.name.Contains("jiantou")));   // marked as an arrow, as clicks find it

        panel.create();   // a path of one post (a click off the ground adds none), which is then deleted
        ClickTheSky();
        // A moved 8 m along z: (-5, 0, 3), away from the first path's posts.
        Click(A + new Vector3(0f, 0f, 8f));
        Key(KeyCode.Escape);
        Runtime.Run(1f);
        GameObject post = manyou.all_x_d[1].xd.Single().obj_name;
        // The post's own position, already 0.4 m up, takes the double click.
        Click(post.transform.position);
        Click(post.transform.position);
        EventSystem.Click(panel.manyou_edit.transform.Find("del_xian_Button").gameObject);
        Runtime.Frame();
        Assert.True(post == null);
        // The path's entry stays at index 1 with no posts left.
        Assert.Empty(manyou.all_x_d[1].xd);

        CloseAndOpenTwice("cyderel.manyou_op");
        Assert.Single(GameObject.Find("Canvas").transform.Cast<Transform>(), t => t.name == "manyou_camera");
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void ARPathIsRaisedByItsHeightHandleAndThePreviewLooksAtTheModel()
    {
        Editor("Ar_Manyou/ARmanyou");
        GameObject model = GameObject.CreatePrimitive(PrimitiveType.Cube);
        test_global._a("cyderel.AR_manyou_op", "active");
        Runtime.Frame();
        LayOutAndOpen(B);

        Assert.True(Near.Equals(Over(B, 0.4f), AR_manyou.obj.transform.position));
        AR_manyou panel = GameObject.Find("manyou").GetComponent<AR_manyou>();
        UpAndDown handle = panel.manyou_edit.GetComponentInChildren<UpAndDown>();
        Vector2 at = handle.transform.position;
        // The height handle sits at the screen point of the selected post.
        Assert.Equal((Vector2)lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(AR_manyou.obj.transform.position), at);
        Player.Do($"drag manyou/manyou_edit/UpAndDown {at.x} {at.y - 10f}");    // not below the ground
        // 25 px up is 2.5 m, 10 px a metre; with the earlier drag held at the ground, the posts
        // reach 0.4 + 2.5 = 2.9.
        Player.Do($"drag manyou/manyou_edit/UpAndDown {at.x} {at.y + 25f}");    // 2.5 m up
        Assert.All(AR_manyou.all_x_d[0].xd, d => Assert.Equal(2.9f, d.obj_name.transform.position.y, 4));
        Assert.InRange(float.Parse(handle.transform.Find("NUM_text").GetComponent<Text>().text.TrimEnd('米')), 2.4f, 2.5f);    // cut to one decimal
        Player.Do("type manyou/time_InputField 10");

        EventSystem.Click(panel.manyou_edit.transform.Find("yulan_Button").gameObject);
        Runtime.Run(5f);    // half of the path's 10 s: over B
        Transform flier = panel.m_c.transform;
        // 2.9 + 10 = 12.9 above B, within 0.2 m.
        Assert.True(Vector3.Distance(new Vector3(B.x, 12.9f, B.z), flier.position) < 0.2f);
        // The model is at the origin; within half a degree the flier looks straight at it.
        Assert.True(Vector3.Angle(flier.forward, model.transform.position - flier.position) < 0.5f);
        EventSystem.Click(panel.manyou_edit.transform.Find("quxiaoyulan_Button").gameObject);
        Assert.True(lightCamera.fc.activeSelf && !panel.m_c.activeSelf);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void ARPathTakesNoPostFromAClickOffTheGroundAndItsPanelGoesWithIt()
    {
        Editor("Ar_Manyou/ARmanyou");
        test_global._a("cyderel.AR_manyou_op", "active");
        Runtime.Frame();
        Click(A);
        ClickTheSky();
        Click(B);
        Key(KeyCode.Escape);
        // The sky click adds no post: only A and B, each 0.4 m up.
        Assert.Equal(new[] { A, B }.Select(p => Over(p, 0.4f)), AR_manyou.all_x_d[0].xd.Select(d => d.obj_name.transform.position), Near);

        CloseAndOpenTwice("cyderel.AR_manyou_op");
        // One camera after two reopenings.
        Assert.Single(GameObject.Find("Canvas").transform.Cast<Transform>(), t => t.name == "AR_manyou_camera");
        Assert.Empty(Runtime.Errors);
    }
}
