using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Save the scene (scene_to_xml_op), open it again (xml_to_scene_op), the feedback panel (yijian_op).</summary>
public class SaveAndOpenSceneTests : GameTest
{
    GameObject parentObj, parentObjcopy;
    string xml;

    /// <summary>The editor's start on an opened project: the loading screen fills the bundles, then the "UI" scene with the
    /// objects it holds (ParentObj, the templates in ParentObjcopy, the xml_to_scene loader, the cameras) opens it.</summary>
    void Start()
    {
        // The trailing slash matters: every project path below is appended to btn_path directly.
        all_project.btn_path = Path.Combine(Work, "工程") + "/";
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ImagePrefabs", Directory.CreateDirectory(all_project.btn_path + "Texture").FullName, "VR");
        StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ModelPrefabs", Directory.CreateDirectory(all_project.btn_path + "Model").FullName, "VR");
        Directory.CreateDirectory(all_project.btn_path + "Source");
        Directory.CreateDirectory(all_project.btn_path + "Avi");
        xml = all_project.btn_path + "工程.xml";
        // An empty root, so the first load builds no objects.
        File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>");
        cyderel.xml_to_scene_op.path = xml;
        LoadScene("UI");
        // The loader's errors are the failure message if it never finishes.
        Assert.True(Runtime.RunUntil(() => cyderel.xml_to_scene_op.cancall == 0), string.Join("\n", Runtime.Errors));
        parentObj = GameObject.Find("ParentObj");
        parentObjcopy = GameObject.Find("ParentObjcopy");
        parentObjcopy.transform.Find("3dtext.txt").GetComponent<TextMesh>().font = new Font("simhei");   // the templates' art
    }

    /// <summary>A user's object as the panels make it: a copy of the prefab with its marker children.</summary>
    GameObject Insert(string model, string name)
    {
        GameObject go = UnityEngine.Object.Instantiate(parentObjcopy.transform.Find(model).gameObject);
        go.name = name;
        go.tag = "Obj";
        go.layer = 8;
        // Markers are child objects named key:value. Describe skips any child with a colon in its
        // name.
        foreach (string marker in new[] { "model:" + model, "needsave:true", "uuid:" + Guid.NewGuid(), "synchro:false" })
            new GameObject(marker).transform.SetParent(go.transform);
        ParentObj.Instance.SetParent(null, go);
        return go;
    }

    static void Place(GameObject go, Vector3 position, Vector3 euler, Vector3 scale)
    {
        go.transform.localPosition = position;
        // Rotation is set in world space and position in local space, matching how Describe reads
        // them back.
        go.transform.rotation = Quaternion.Euler(euler);
        go.transform.localScale = scale;
    }

    /// <summary>What the user sees of an object: names, tags, transforms, component values, and so for its own children.</summary>
    static string Describe(GameObject go)
    {
        Transform t = go.transform;
        var parts = new List<object> { go.name, go.tag, go.layer, go.activeSelf, xml_to_scene.get_field_value(go, "uuid"),
            V(t.localPosition), V(t.eulerAngles), V(t.localScale) };
        if (Own<TextMesh>(go) is TextMesh text) parts.AddRange(new object[] { text.text, text.fontSize, text.fontStyle, text.anchor, text.alignment, text.font.name });
        if (Own<AudioSource>(go) is AudioSource audio) parts.AddRange(new object[] { audio.mute, audio.volume, audio.spread });
        if (Own<MusicPlayer>(go) is MusicPlayer music) parts.AddRange(new object[] { music.path, music.is_onplay });
        if (Own<VideoModel>(go) is VideoModel video) parts.AddRange(new object[] { video.id, video.url, video.shape, video.isLoop, video.trigger, video.relationObjectID });
        if (Own<MeshCollider>(go) is MeshCollider mesh) parts.AddRange(new object[] { mesh.convex, mesh.isTrigger });
        if (Own<BoxCollider>(go) is BoxCollider box) parts.AddRange(new object[] { box.enabled, box.center, box.size });
        if (Own<Light>(go) is Light light) parts.AddRange(new object[] { light.type, light.intensity, light.color, light.range, light.spotAngle, light.shadows });
        if (Own<MeshRenderer>(go) is MeshRenderer r) parts.AddRange(r.materials.Select(m => (object)(m.color + " " + m.GetFloat("_Glossiness"))));
        foreach (Transform child in t)
            if (!child.name.Contains(":")) parts.Add("[" + Describe(child.gameObject) + "]");
        return string.Join(" | ", parts);
    }

    /// <summary>A component the object has (the templates' copies are placeholders: GetComponent would add it).</summary>
    static T Own<T>(GameObject go) where T : Component { return go.GetComponents<T>().FirstOrDefault(); }

    /// <summary>
    /// Rounds to two places to absorb float drift across save and open. Adding 0d turns −0 into 0,
    /// so "-0.00" and "0.00" cannot differ.
    /// </summary>
    static string V(Vector3 v) { return string.Join(",", new[] { v.x, v.y, v.z }.Select(f => (Math.Round(f, 2) + 0d).ToString("F2"))); }

    string[] Scene() { return parentObj.transform.Cast<Transform>().Select(c => Describe(c.gameObject)).ToArray(); }

    /// <summary>Opens the project as SceenUIl.Init does (the two-argument dispatcher call) and waits for the loader to end.</summary>
    void Open()
    {
        // Destroy takes effect at the end of the frame, hence the frame before the count is
        // checked.
        foreach (Transform child in parentObj.transform) UnityEngine.Object.Destroy(child.gameObject);
        Runtime.Frame();
        Assert.Equal(0, parentObj.transform.childCount);
        test_global._a("cyderel.xml_to_scene_op", "active");
        Assert.True(Runtime.RunUntil(() => cyderel.xml_to_scene_op.cancall == 0), string.Join("\n", Runtime.Errors));
    }

    [Fact]
    public void SavedSceneOpensWithTheSameObjects()
    {
        Start();
        GameObject text = Insert("3dtext.txt", "3D文字1");
        text.GetComponent<TextMesh>().text = "你好, 世界";
        text.GetComponent<TextMesh>().fontSize = 40;
        text.GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
        text.GetComponent<TextMesh>().anchor = TextAnchor.LowerRight;
        text.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.25f, 0.5f, 1f);
        Place(text, new Vector3(1.5f, 2.25f, -3f), new Vector3(10f, 20f, 30f), new Vector3(2f, 2f, 2f));
        GameObject sound = Insert("sounds.mp3", "音效1");
        sound.tag = "mp3";
        sound.GetComponent<MusicPlayer>().path = "示例音频.mp3";
        sound.GetComponent<AudioSource>().volume = 0.4f;
        sound.GetComponent<AudioSource>().mute = true;
        Place(sound, new Vector3(-4f, 0f, 7.125f), new Vector3(0f, 90f, 0f), Vector3.one);
        GameObject video = Insert("VideoObject.avi", "视频1");
        video.tag = "avi";
        VideoModel model = video.GetComponent<VideoModel>();
        model.id = Guid.NewGuid().ToString();
        model.url = all_project.btn_path + "Avi/示例视频.mp4";
        model.shape = VideoShapeType.Sphere;
        model.isLoop = true;
        model.trigger = VideoTriggerType.ToObject;
        model.relationObjectID = "uuid-of-the-cube";
        video.GetComponent<MeshCollider>().convex = true; // the slot after VideoModel's six
        Place(video, new Vector3(0f, 3f, 0f), new Vector3(45f, 0f, 0f), new Vector3(1f, 2f, 1f));

        // The light as LightOnDrag makes it from the PanelLightObj prefab, whose parts carry the needsave marker: its light and
        // the three type icons that the hierarchy panel finds on it (the spot one shown).
        var lamp = new GameObject("PanelLightObj") { tag = "Light", layer = 8 };
        var lightObj = new GameObject("LightObj");
        lightObj.transform.SetParent(lamp.transform);
        GameObject[] icons = new[] { "DirectionalLight", "PointLight", "SpotLight" }.Select(n => new GameObject(n)).ToArray();
        foreach (GameObject icon in icons) { icon.transform.SetParent(lamp.transform); icon.SetActive(icon.name == "SpotLight"); }
        // The lamp, LightObj and each icon get the four markers through insert_value, as
        // LightOnDrag's parts carry them.
        foreach (GameObject go in icons.Prepend(lightObj).Prepend(lamp))
            foreach (string marker in new[] { "needsave:true", "uuid:" + Guid.NewGuid(), "synchro:false", "name:" + go.name })
                StartScript.insert_value(go, marker.Split(':')[0], marker.Substring(marker.IndexOf(':') + 1));
        Light light = lightObj.AddComponent<Light>();
        light.type = LightType.Spot;
        light.intensity = 2.5f;
        light.color = new Color(1f, 0.5f, 0f, 1f);
        light.range = 7f;
        light.spotAngle = 45f;
        light.shadows = LightShadows.Soft;
        ParentObj.Instance.SetParent(null, lamp);
        Place(lamp, new Vector3(0f, 3f, 0f), new Vector3(50f, -30f, 0f), Vector3.one);
        // It has no needsave marker, so it is not saved. Added last, it is the fifth child.
        ParentObj.Instance.SetParent(null, new GameObject("不保存的辅助物体"));
        Runtime.Run(0.1f);   // the scene as the user sees it: the light's icons turned to the camera (MCamera)
        // Take(4) leaves out the unsaved helper added last.
        string[] before = Scene().Take(4).ToArray();

        test_global._a("cyderel.scene_to_xml_op", "active", null);   // QuitHintUI's confirm button
        var doc = new XmlDocument();
        doc.Load(xml);
        // One modellist entry per template used; the lamp is built by hand, not copied from a
        // template.
        Assert.Equal(new[] { "3dtext.txt", "sounds.mp3", "VideoObject.avi" },
            doc.SelectNodes("root/modellist").Cast<XmlNode>().Select(n => n.Attributes[0].Value));
        // Four nodes: the text, the sound, the video and the lamp.
        Assert.Equal(4, doc.SelectNodes("root/node").Count);

        Open();
        Assert.Equal(before, Scene());
        // After opening, LightObj is still under the lamp, which is still under ParentObj.
        Assert.Same(parentObj.transform, GameObject.Find("ParentObj/PanelLightObj/LightObj").transform.parent.parent);
    }

    /// <summary>A model from the project's Model folder: opening loads it with OBJ before the scene is built.</summary>
    [Fact]
    public void SavedModelIsLoadedAgainFromTheProject()
    {
        Start();
        var loaded = new GameObject("BOX.obj");   // as OBJ left it in ParentObjcopy when the user inserted it
        loaded.transform.SetParent(parentObjcopy.transform);
        loaded.AddComponent<OBJ>().objPath = all_project.btn_path + "Model/BOX/BOX.obj";
        // go_load finishes over later frames, so the test waits for the renderer.
        loaded.GetComponent<OBJ>().go_load();
        Assert.True(Runtime.RunUntil(() => loaded.GetComponent<MeshRenderer>() != null));
        GameObject box = Insert("BOX.obj", "箱子");
        StartScript.insert_value(box, "name", "箱子");
        box.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 3f);   // the copy keeps the one collider that OBJ gave the model
        Place(box, new Vector3(3f, 0.5f, -2f), new Vector3(0f, 30f, 0f), new Vector3(1f, 1f, 1.5f));
        string[] before = Scene();
        test_global._a("cyderel.scene_to_xml_op", "active", null);
        // With the loaded copy gone, opening must load BOX.obj from the project file again.
        UnityEngine.Object.DestroyImmediate(loaded);   // a new session: nothing loaded yet

        Open();
        Assert.Equal(before, Scene());
        Assert.NotEmpty(parentObjcopy.transform.Find("BOX.obj").GetComponentsInChildren<MeshFilter>());
    }

    /// <summary>A scene saved and opened on a machine whose culture writes a decimal comma keeps its places and colours.</summary>
    [Fact]
    public void SceneSavedUnderACommaDecimalCultureOpensWithItsPlaces()
    {
        Start();
        GameObject text = Insert("3dtext.txt", "3D文字1");
        text.GetComponent<MeshRenderer>().material.color = new Color(1f, 0.25f, 0.5f, 1f);
        Place(text, new Vector3(1.5f, 2.25f, -3f), new Vector3(10f, 20f, 30f), new Vector3(2f, 0.5f, 2f));
        string[] before = Scene();
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes 1.5 as "1,5", on save and on read alike.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            test_global._a("cyderel.scene_to_xml_op", "active", null);
            Open();
        }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
        Assert.Equal(before, Scene());
    }

    /// <summary>A 3D text whose template has no font asset (as the player's art-less one): the scene still opens.</summary>
    [Fact]
    public void SavedTextWithoutAFontOpens()
    {
        Start();
        // The template's font is removed before the insert, so the copy has none either.
        parentObjcopy.transform.Find("3dtext.txt").GetComponent<TextMesh>().font = null;
        Insert("3dtext.txt", "3D文字1").GetComponent<TextMesh>().text = "你好";
        test_global._a("cyderel.scene_to_xml_op", "active", null);

        Open();
        TextMesh text = GameObject.Find("ParentObj/3D文字1").GetComponent<TextMesh>();
        Assert.Equal(("你好", null), (text.text, text.font));
    }

    /// <summary>A picture with a normal map: opening makes the normal map from the picture's texture; a project picture that
    /// cannot be read (gone while the loader lists them) leaves the others and the scene to open.</summary>
    [Fact]
    public void PicturesNormalMapIsMadeFromItsTextureAndAnUnreadablePictureIsPassedOver()
    {
        Start();
        var wood = new Texture2D(2, 1);
        wood.SetPixels(new[] { Color.red, Color.blue });
        File.WriteAllBytes(all_project.btn_path + "Texture/wood.png", wood.EncodeToPNG());
        Material mat = Insert("1x1mian.obj", "图片1").GetComponent<MeshRenderer>().material;
        mat.mainTexture = wood;
        mat.mainTexture.name = "wood.png_textured";   // as the picture picker names it
        // A separate bump texture is saved. The check below expects the opened one to match wood's
        // pixels, so it must be made from the picture's texture.
        mat.SetTexture("_BumpMap", new Texture2D(2, 1) { name = "normal" });
        test_global._a("cyderel.scene_to_xml_op", "active", null);
        foreach (Transform child in parentObj.transform) UnityEngine.Object.Destroy(child.gameObject);
        Runtime.Frame();
        // Written after saving, so the loader lists it; it is deleted after the loader starts and
        // before it ends.
        File.WriteAllBytes(all_project.btn_path + "Texture/gone.png", wood.EncodeToPNG());

        test_global._a("cyderel.xml_to_scene_op", "active");
        File.Delete(all_project.btn_path + "Texture/gone.png");
        Assert.True(Runtime.RunUntil(() => cyderel.xml_to_scene_op.cancall == 0), string.Join("\n", Runtime.Errors));
        Material opened = GameObject.Find("ParentObj/图片1").GetComponent<MeshRenderer>().materials[0];
        Assert.Equal(wood.GetPixels(), ((Texture2D)opened.GetTexture("_BumpMap")).GetPixels());
    }

    [Fact]
    public void FeedbackPanelOpensShowsTheFormAndCloses()
    {
        LoadScene("Login");
        // The Login scene fills the bundles; isBo marks them ready before the UI scene loads.
        Assert.True(Runtime.RunUntil(() => GetAssetBundle.Instance != null && GetAssetBundle.Instance.isBo));
        LoadScene("UI");

        test_global._a("cyderel.yijian_op", "active");   // the toolbar's Feedback button
        Runtime.Frame();
        GameObject panel = GameObject.Find("Canvas/yijian");
        Assert.Equal(Vector3.one, panel.transform.localScale);
        yijian form = panel.GetComponent<yijian>();
        // Stale state, so the test can see the new form reset both the panel and the text.
        form.yj.SetActive(false);
        form.yj_neirong.GetComponent<InputField>().text = "旧的意见";
        // Held for one frame, then released, so the key counts as pressed once.
        Input.PressKey(KeyCode.A);   // yijian asks the op for a new form
        Runtime.Frame();
        Input.ReleaseKey(KeyCode.A);
        Assert.True(form.yj.activeSelf);
        Assert.Equal("", form.yj_neirong.GetComponent<InputField>().text);

        EventSystem.Click(GameObject.Find("Canvas/yijian/yijian/CloseButton"));
        Runtime.Frame();
        // Compared with == null, since a destroyed Unity object equals null.
        Assert.True(panel == null);
        Assert.Equal(0, cyderel.yijian_op.cancall);
    }
}
