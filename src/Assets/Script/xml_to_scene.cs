/*
 * Rebuilds a saved Unity scene from the XML file at the static path. go shows a progress bar,
 * collects .jpg and .png files from the project's Texture folder and starts download_methd.
 * download_methd loads those images into texture_list, then counts the .obj entries under
 * root/modellist and creates loader objects under ParentObjcopy for models that are not already
 * there. Update polls the shared static now_status and download_list_count and starts go_sub once
 * loading is done; go_sub walks the root's node (or noe) elements and hands each GameObject it
 * creates or clones to subdo, which applies saved settings recursively. Metadata such as model,
 * name and needsave is kept in hidden children named "field:value", written by insert_value and
 * read by get_field_value.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every static field below is shared by all instances, so two instances of this behaviour see the
/// same status, counters and texture lists.
/// </summary>
public class xml_to_scene : MonoBehaviour
{
    /// <summary>
    /// The child paths "ProgressBarUI_xml_loader/Text (1)" and
    /// "ProgressBarUI_xml_loader/BackSlider" are looked up under this object by later steps, so
    /// whatever is assigned here must contain them.
    /// </summary>
    public GameObject loading_bar;
    /// <summary>
    /// Stages follow the order idel, begindownload, on_download, end_download, begin_setting,
    /// end_setting and then idel again; Update drives the on_download-to-end_download and
    /// end_setting-to-idel steps.
    /// </summary>
    public enum download_status
    {
        idel,
        begindownload,
        on_download,
        end_download,
        begin_setting,
        end_setting
    }
    int onload_obj_status;
    /// <summary>
    /// Counts the .obj model entries still pending. When now_status is on_download and this is at
    /// or below zero, Update starts building the scene; download_methd decrements it here only for
    /// models already found under ParentObjcopy.
    /// </summary>
    public static int download_list_count = 0;
    /// <summary>
    /// go starts a load only while this is idel, and Update returns it to idel one frame after
    /// go_sub sets end_setting.
    /// </summary>
    public static download_status now_status = download_status.idel;
    /// <summary>
    /// Both download_methd and go_sub load the XML from this path, so it must be set before go is
    /// called.
    /// </summary>
    public static string path;
    public List<GameObject> objs = new List<GameObject>();
    /// <summary>
    /// When true, "noe" is used instead of "node" as the element name in go_sub and subdo, and
    /// subdo skips reading attributes onto the object.
    /// </summary>
    public bool short_xml = false;
    static Dictionary<string, int> ux;

    public xml_to_scene()
    {
    }

    /// <summary>
    /// Entry point for a load. It reuses a bar already in the scene by name or fetches one through
    /// GetAssetBundle.Instance.GetName. If a load is already running (status not idel), the call
    /// only re-shows the bar.
    /// </summary>
    public void go()
    {
        if (GameObject.Find("ProgressBarUI_xml_loader") == null)
        {
            loading_bar = GetAssetBundle.Instance.GetName("ProgressBarUI_xml_loader");
            RectTransform rt = loading_bar.transform.GetComponent<RectTransform>();
            // Zero offsets with anchors spanning 0,0 to 1,1 stretch the bar over its whole parent
            // rect.
            rt.offsetMax = new Vector2(0, 0);
            rt.offsetMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.anchorMin = new Vector2(0, 0);
        }
        else
        {
            loading_bar = GameObject.Find("ProgressBarUI_xml_loader");
        }
        loading_bar.transform.localScale = Vector3.one;
        print(path);
        if (now_status == download_status.idel)
        {
            get_image_list(all_project.btn_path.Replace("/", "\\") + "Texture\\");
            objs.Clear();
            // Reset before download_methd recounts the .obj entries.
            download_list_count = 0;
            StartCoroutine(download_methd());
        }
    }

    /// <summary>
    /// Loads every URL in image_list one after another, waiting for each request, and keeps only
    /// the textures that loaded without error.
    /// </summary>
    IEnumerator go_loader()
    {
        for (int i = 0; i < image_list.Count; i++)
        {
            WWW down = new WWW(image_list[i]);
            yield return down;
            if (down.error == null)
            {
                texture_list.Add(new texture_struct(image_list[i], down.texture));
            }
            else
            {
                Debug.Log(down.error);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Sets enabled on the first MeshCollider, BoxCollider, CapsuleCollider and MeshRenderer of ob
    /// and of each descendant; missing component types are skipped.
    /// </summary>
    public void loop_obj(GameObject ob, bool value)
    {

        if (ob.transform.GetComponent<MeshCollider>())
        {
            ob.transform.GetComponent<MeshCollider>().enabled = value;
        }
        if (ob.transform.GetComponent<BoxCollider>())
        {
            ob.transform.GetComponent<BoxCollider>().enabled = value;
        }
        if (ob.transform.GetComponent<CapsuleCollider>())
        {
            ob.transform.GetComponent<CapsuleCollider>().enabled = value;
        }
        if (ob.transform.GetComponent<MeshRenderer>())
        {
            ob.transform.GetComponent<MeshRenderer>().enabled = value;
        }
        // Each direct child is set here and then set again when the recursive call treats it as
        // ob, which leaves the same value.
        for (int i = 0; i < ob.transform.childCount; i++)
        {
            if (ob.transform.GetChild(i).GetComponent<MeshCollider>())
            {
                ob.transform.GetChild(i).GetComponent<MeshCollider>().enabled = value;
            }
            if (ob.transform.GetChild(i).GetComponent<BoxCollider>())
            {
                ob.transform.GetChild(i).GetComponent<BoxCollider>().enabled = value;
            }
            if (ob.transform.GetChild(i).GetComponent<CapsuleCollider>())
            {
                ob.transform.GetChild(i).GetComponent<CapsuleCollider>().enabled = value;
            }
            if (ob.transform.GetChild(i).GetComponent<MeshRenderer>())
            {
                ob.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = value;
            }
            loop_obj(ob.transform.GetChild(i).gameObject, value);
        }
    }

    public class texture_struct
    {
        public string name;
        public Texture2D td;
        public texture_struct(string name2, Texture2D td2)
        {
            this.name = name2;
            this.td = td2;

        }
    }

    /// <summary>
    /// Filled by download_methd and searched one entry at a time by subdo when a material names a
    /// texture.
    /// </summary>
    public static List<texture_struct> texture_list = new List<texture_struct>();
    public static List<string> image_list = new List<string>();

    /// <summary>
    /// Looks up a type by its full name in the running assembly, gets the public method with the
    /// given name and invokes it with a null target, so the method must be static. A missing type
    /// or method makes the chained call fail.
    /// </summary>
    public static void _a(string classname, string methed, object[] obj)
    {
        MethodInfo t = Assembly.GetExecutingAssembly().GetType(classname).GetMethod(methed);
        t.Invoke(null, obj);
    }
    /// <summary>
    /// Parses text shaped like "(1.0, 2.5, -3.0)": it strips the brackets, splits on commas and
    /// parses the first three parts with the invariant culture, giving x=1, y=2.5, z=-3. Fewer than
    /// three parts throw.
    /// </summary>
    Vector3 str_to_v(string str)
    {
        Vector3 vector = new Vector3();
        string[] arrayFloat = str.Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        vector.x = float.Parse(arrayFloat[0], CultureInfo.InvariantCulture);
        vector.y = float.Parse(arrayFloat[1], CultureInfo.InvariantCulture);
        vector.z = float.Parse(arrayFloat[2], CultureInfo.InvariantCulture);
        return vector;
    }
    /// <summary>
    /// Parses text shaped like "RGBA(1.000, 0.500, 0.000, 1.000)" into r=1, g=0.5, b=0, a=1; all
    /// four parts are required.
    /// </summary>
    Color str_to_rgb(string str)
    {
        Color color = new Color();
        string[] arrayFloat = str.Replace("RGBA(", string.Empty).Replace(")", string.Empty).Split(',');
        color.r = float.Parse(arrayFloat[0], CultureInfo.InvariantCulture);
        color.g = float.Parse(arrayFloat[1], CultureInfo.InvariantCulture);
        color.b = float.Parse(arrayFloat[2], CultureInfo.InvariantCulture);
        color.a = float.Parse(arrayFloat[3], CultureInfo.InvariantCulture);
        return color;
    }
    /// <summary>
    /// Returns the text after the first "field:" found anywhere in a direct child's name. For field
    /// "model" and a child named "model:chair.obj", IndexOf gives 0 and the result is "chair.obj".
    /// It returns an empty string when no child matches.
    /// </summary>
    public static string get_field_value(GameObject go, string field)
    {
        for (int j = 0; j < go.transform.childCount; j++)
        {
            string objname = go.transform.GetChild(j).gameObject.name;
            int startindex = objname.IndexOf(field + ":");
            if (startindex >= 0)
            {
                return objname.Substring(startindex + field.Length + 1);
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Keeps one marker per field: it renames the first child whose name starts with "field:" and
    /// returns "update"; otherwise it adds a new child and returns "true".
    /// </summary>
    public string insert_value(GameObject go, string field, string value)
    {
        for (int j = 0; j < go.transform.childCount; j++)
        {
            string objname = go.transform.GetChild(j).gameObject.name;
            if (objname.StartsWith(field + ":"))
            {
                go.transform.GetChild(j).name = field + ":" + value;
                return "update";
            }
        }
        GameObject g = new GameObject();
        g.name = field + ":" + value;
        g.transform.parent = go.transform;
        // Markers stay inactive, and GameObject.Find does not return inactive objects.
        g.SetActive(false);
        return "true";
    }

    /// <summary>
    /// Builds the scene after loading has finished. The bar starts at 0.3 and each top-level node
    /// adds 0.5 divided by the node count, so with 4 nodes each step adds 0.125 and the bar reaches
    /// 0.8 before the final jump to 1.
    /// </summary>
    IEnumerator go_sub()
    {
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "正在创建场景";
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/BackSlider").GetComponent<Slider>().value = 0.3f;
        // Waits one frame so the bar text and value are drawn before the XML is parsed.
        yield return 1;
        now_status = download_status.begin_setting;
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the file are not fetched.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(path);

        GameObject parent = GameObject.Find("ParentObj");
        // The document element must be named root; otherwise this yields null and the next
        // SelectNodes call fails.
        XmlNode root = xmlDocument.SelectSingleNode("root");
        XmlNodeList scenes;
        if (short_xml)
            scenes = root.SelectNodes("noe");
        else
            scenes = root.SelectNodes("node");
        for (int i = 0; i < scenes.Count; i++)
        {
            loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "正在创建场景";

            loading_bar.transform.FindChild("ProgressBarUI_xml_loader/BackSlider").GetComponent<Slider>().value += 0.5f / scenes.Count;
            yield return 1;

            GameObject obj = null;
            // Attributes are read by position: a fifth attribute named "model" marks a clone of a
            // loaded model, and its sixth attribute is stored as the name marker. Every top-level
            // node therefore needs at least five attributes.
            if (scenes[i].Attributes[4].Name == "model")
            {
                Debug.Log(scenes[i].Attributes[4].Value);
                // The template is the child of ParentObjcopy whose name equals the model
                // attribute, the same name download_methd gives its loader objects.
                obj = GameObject.Instantiate(GameObject.Find("ParentObjcopy").transform.FindChild(scenes[i].Attributes[4].Value).gameObject);
                loop_obj(obj, true);
                obj.transform.parent = parent.transform;
                // subdo runs before the markers below are written, so its check for a "model"
                // marker sees only what the clone carried over from its template.
                subdo(obj, scenes[i]);
                insert_value(obj, "needsave", "true");
                insert_value(obj, "model", scenes[i].Attributes[4].Value);
                insert_value(obj, "name", scenes[i].Attributes[5].Value);
                ParentObj.Instance.SetParent(null, obj);
            }
            else
            {
                obj = new GameObject();
                // Objects with a child node whose first attribute contains "needsave:true" get a
                // needsave marker; otherwise both branches attach the object and apply subdo the
                // same way.
                if (is_needsave_obj(scenes[i]))
                {
                    obj.transform.parent = parent.transform;
                    subdo(obj, scenes[i]);
                    insert_value(obj, "needsave", "true");
                    ParentObj.Instance.SetParent(null, obj);
                }
                else
                {
                    obj.transform.parent = parent.transform;
                    subdo(obj, scenes[i]);
                    ParentObj.Instance.SetParent(null, obj);
                }
            }
        }
        // With no nodes the loop never moves the bar, so it is set to 0.5 here before the jump to
        // 1.
        if (scenes.Count == 0)
        {
            loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "正在创建场景";
            loading_bar.transform.FindChild("ProgressBarUI_xml_loader/BackSlider").GetComponent<Slider>().value = 0.5f;
            yield return 1;
        }

        // Cameras are initialised here only when ParentObj is still empty, according to
        // LoginUI.value; values other than "VR" and "AR" do nothing.
        if (GameObject.Find("ParentObj").transform.childCount == 0)
        {
            if (LoginUI.value == "VR")
            {
                CameraInit.Instance.Init();
            }
            else if (LoginUI.value == "AR")
            {
                ARCameraInit.Instance.Init();
            }
        }


        // Update sees end_setting on its next frame and returns the status to idel.
        now_status = download_status.end_setting;

        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "完成创建";
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/BackSlider").GetComponent<Slider>().value = 1;
        yield return 1;

        // The tween plays backwards, and after a one-second wait the bar is scaled to zero so it
        // no longer shows.
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader").GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();
        yield return new WaitForSeconds(1);
        loading_bar.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(1);
        // Calls the static method inactive, with no arguments, on the type cyderel.xml_to_scene_op
        // through reflection.
        _a("cyderel.xml_to_scene_op", "inactive", null);
        yield break;
    }
    /// <summary>
    /// Returns true when any direct child element named "node" has a first attribute containing
    /// "needsave:true"; each such child needs at least one attribute.
    /// </summary>
    public bool is_needsave_obj(XmlNode xn)
    {
        XmlNodeList nodes = xn.SelectNodes("node");
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].Attributes[0].Value.Contains("needsave:true"))
            {
                return true;
            }
        }
        return false;
    }
    public void get_image_list(string dirPath)
    {
        Debug.Log("get_image_list=" + dirPath);
        foreach (string s in Directory.GetFiles(dirPath.Replace("\\", "/")))
        {
            if (File.Exists(s))
            {
                if (Path.GetExtension(s) == ".jpg" || Path.GetExtension(s) == ".png")
                {
                    image_list.Add("file://" + s.Replace("/", "\\"));
                }
            }
        }
    }
    /// <summary>
    /// Applies one XML node to obj and then walks its child nodes. Component data is stored as
    /// attributes named class0, class1 and so on, each followed by its property attributes at fixed
    /// offsets; after reading a block, k is moved past them.
    /// </summary>
    public void subdo(GameObject obj, XmlNode node)
    {
        // Any node whose first attribute contains one of these prefixes anywhere counts as a
        // marker: it gets no settings and its child nodes are not visited. The callers' loops
        // create these markers themselves.
        if (node.Attributes[0].Value.Contains("needsave:"))
            return;
        if (node.Attributes[0].Value.Contains("uuid:"))
            return;
        if (node.Attributes[0].Value.Contains("model:"))
            return;
        if (node.Attributes[0].Value.Contains("synchro:"))
            return;
        if (node.Attributes[0].Value.Contains("name:"))
            return;
        // A null obj skips the settings, but its child nodes are still walked below.
        if (obj != null)
        {
            if (short_xml == false)
            {
                // i is the next expected class index, so only attributes named class0, class1 and
                // so on in sequence start a block. A class value with no matching case still
                // advances i, but k is not moved, so its property attributes are scanned as
                // ordinary ones.
                int i = 0;
                obj.name = node.Attributes[0].Value;
                // Setting a tag that is not defined in the project's tag list makes Unity throw.
                obj.tag = node.Attributes[1].Value;
                obj.layer = int.Parse(node.Attributes[2].Value);
                obj.SetActive(bool.Parse(node.Attributes[3].Value));
                for (int k = 0; k < node.Attributes.Count; k++)
                {
                    if (node.Attributes[k].Name == "class" + i)
                    {
                        i++;
                        switch (node.Attributes[k].Value)
                        {

                            // The AudioSource must already be on the object, since it is fetched
                            // and not added; k+1 and k+2 are skipped and the block spans seven
                            // attributes.
                            case "UnityEngine.AudioSource":
                                obj.GetComponent<AudioSource>().mute = bool.Parse(node.Attributes[k + 3].Value);
                                obj.GetComponent<AudioSource>().spread = float.Parse(node.Attributes[k + 4].Value);
                                obj.GetComponent<AudioSource>().time = float.Parse(node.Attributes[k + 5].Value);
                                obj.GetComponent<AudioSource>().timeSamples = int.Parse(node.Attributes[k + 6].Value);
                                obj.GetComponent<AudioSource>().volume = float.Parse(node.Attributes[k + 7].Value);
                                k = k + 7;
                                break;
                            // Playback is restored only when the saved flag is exactly "True", the
                            // form bool.ToString writes.
                            case "MusicPlayer":
                                obj.GetComponent<MusicPlayer>().path = node.Attributes[k + 1].Value;
                                obj.GetComponent<MusicPlayer>().load();
                                if (node.Attributes[k + 2].Value == "True")
                                {
                                    obj.GetComponent<MusicPlayer>().play();
                                    obj.GetComponent<MusicPlayer>().is_onplay = true;
                                }
                                else
                                {
                                    obj.GetComponent<MusicPlayer>().is_onplay = false;
                                }
                                k = k + 2;
                                break;
                            // isOpen is cleared before SetVideo runs with the restored id, url,
                            // shape, loop flag, trigger and related object id.
                            case "VideoModel":
                                obj.GetComponent<VideoModel>().id = node.Attributes[k + 1].Value;
                                obj.GetComponent<VideoModel>().url = node.Attributes[k + 2].Value;
                                obj.GetComponent<VideoModel>().shape = (VideoShapeType)(int.Parse(node.Attributes[k + 3].Value));
                                obj.GetComponent<VideoModel>().isLoop = bool.Parse(node.Attributes[k + 4].Value);
                                obj.GetComponent<VideoModel>().trigger = (VideoTriggerType)(int.Parse(node.Attributes[k + 5].Value));
                                obj.GetComponent<VideoModel>().relationObjectID = node.Attributes[k + 6].Value;
                                obj.GetComponent<VideoModel>().isOpen = false;
                                obj.GetComponent<VideoModel>().SetVideo();
                                k = k + 6;
                                break;
                            // This block has no property attributes, so k is not moved; the
                            // cameras come from lightCamera.tc and lightCamera.fc.
                            case "MCamera":
                                obj.AddComponent<MCamera>().m_Camera = lightCamera.tc.GetComponent<Camera>();
                                obj.GetComponent<MCamera>().f_Camera = lightCamera.fc.GetComponent<Camera>();

                                break;
                            // localPosition and localScale are relative to the parent the object
                            // already has, so callers attach the object before calling subdo;
                            // rotation is applied in world space from saved Euler angles.
                            case "UnityEngine.Transform":
                                obj.transform.localPosition = str_to_v(node.Attributes[k + 1].Value);
                                obj.transform.rotation = Quaternion.Euler(str_to_v(node.Attributes[k + 2].Value));
                                Debug.Log(obj.name + " " + node.Attributes[k + 3].Value);
                                obj.transform.localScale = str_to_v(node.Attributes[k + 3].Value);
                                k = k + 3;
                                break;
                            // The light is added fresh and filled from nine attributes; type and
                            // shadows are stored as enum integers and color as an RGBA string.
                            case "UnityEngine.Light":
                                obj.AddComponent<Light>().intensity = float.Parse(node.Attributes[k + 1].Value);
                                obj.GetComponent<Light>().type = (LightType)int.Parse(node.Attributes[k + 2].Value);
                                obj.GetComponent<Light>().enabled = bool.Parse(node.Attributes[k + 3].Value);
                                obj.GetComponent<Light>().bounceIntensity = float.Parse(node.Attributes[k + 4].Value);
                                obj.GetComponent<Light>().shadows = (LightShadows)int.Parse(node.Attributes[k + 5].Value);
                                obj.GetComponent<Light>().shadowStrength = float.Parse(node.Attributes[k + 6].Value);
                                obj.GetComponent<Light>().color = str_to_rgb(node.Attributes[k + 7].Value);
                                obj.GetComponent<Light>().range = float.Parse(node.Attributes[k + 8].Value);
                                obj.GetComponent<Light>().spotAngle = float.Parse(node.Attributes[k + 9].Value);
                                k = k + 9;
                                break;
                            // Eleven attributes restore the camera, and an AudioListener and
                            // GUILayer are added next to it.
                            case "UnityEngine.Camera":
                                obj.AddComponent<Camera>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                obj.GetComponent<Camera>().cameraType = (CameraType)int.Parse(node.Attributes[k + 2].Value);
                                obj.GetComponent<Camera>().aspect = float.Parse(node.Attributes[k + 3].Value);
                                obj.GetComponent<Camera>().backgroundColor = str_to_rgb(node.Attributes[k + 4].Value);
                                obj.GetComponent<Camera>().clearFlags = (CameraClearFlags)int.Parse(node.Attributes[k + 5].Value);
                                obj.GetComponent<Camera>().farClipPlane = float.Parse(node.Attributes[k + 6].Value);
                                obj.GetComponent<Camera>().nearClipPlane = float.Parse(node.Attributes[k + 7].Value);
                                obj.GetComponent<Camera>().orthographic = bool.Parse(node.Attributes[k + 8].Value);
                                obj.GetComponent<Camera>().orthographicSize = float.Parse(node.Attributes[k + 9].Value);
                                obj.GetComponent<Camera>().useOcclusionCulling = bool.Parse(node.Attributes[k + 10].Value);
                                obj.GetComponent<Camera>().depth = float.Parse(node.Attributes[k + 11].Value);
                                obj.AddComponent<AudioListener>();
                                obj.AddComponent<GUILayer>();

                                k = k + 11;
                                break;
                            // An existing BoxCollider is reused; otherwise one is added, and the
                            // block reads enabled, center, contactOffset, isTrigger and size.
                            case "UnityEngine.BoxCollider":
                                if (obj.GetComponent<BoxCollider>() == null)
                                {
                                    obj.AddComponent<BoxCollider>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                else
                                {
                                    obj.GetComponent<BoxCollider>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                obj.GetComponent<BoxCollider>().center = str_to_v(node.Attributes[k + 2].Value);
                                obj.GetComponent<BoxCollider>().contactOffset = float.Parse(node.Attributes[k + 3].Value);
                                obj.GetComponent<BoxCollider>().isTrigger = bool.Parse(node.Attributes[k + 4].Value);
                                obj.GetComponent<BoxCollider>().size = str_to_v(node.Attributes[k + 5].Value);
                                k = k + 5;
                                break;
                            // Reuses or adds a MeshCollider and restores enabled, convex,
                            // contactOffset and isTrigger.
                            case "UnityEngine.MeshCollider":
                                if (obj.GetComponent<MeshCollider>() == null)
                                {
                                    obj.AddComponent<MeshCollider>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                else
                                {
                                    obj.GetComponent<MeshCollider>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                obj.GetComponent<MeshCollider>().convex = bool.Parse(node.Attributes[k + 2].Value);
                                obj.GetComponent<MeshCollider>().contactOffset = float.Parse(node.Attributes[k + 3].Value);
                                obj.GetComponent<MeshCollider>().isTrigger = bool.Parse(node.Attributes[k + 4].Value);
                                k = k + 4;
                                break;
                            // Reuses or adds a CapsuleCollider and restores enabled, center,
                            // contactOffset and isTrigger.
                            case "UnityEngine.CapsuleCollider":
                                if (obj.GetComponent<CapsuleCollider>() == null)
                                {
                                    obj.AddComponent<CapsuleCollider>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                else
                                {
                                    obj.GetComponent<CapsuleCollider>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                obj.GetComponent<CapsuleCollider>().center = str_to_v(node.Attributes[k + 2].Value);
                                obj.GetComponent<CapsuleCollider>().contactOffset = float.Parse(node.Attributes[k + 3].Value);
                                obj.GetComponent<CapsuleCollider>().isTrigger = bool.Parse(node.Attributes[k + 4].Value);
                                k = k + 4;
                                break;
                            // k+1 holds enabled, k+2 the material count, and then six attributes
                            // follow for each material: emission, specular, glossiness, texture,
                            // color and bump flag. For 2 materials they fill k+3 to k+14.
                            case "UnityEngine.MeshRenderer":
                                if (obj.GetComponent<MeshRenderer>())
                                {
                                    obj.GetComponent<MeshRenderer>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                }
                                else
                                {
                                    obj.AddComponent<MeshRenderer>().enabled = bool.Parse(node.Attributes[k + 1].Value);
                                    //新加的渲染器还没有材质（如灯光的图标）
                                    obj.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                                }
                                // The count must not be larger than the renderer's materials
                                // array. materials returns per-renderer instances, so these edits
                                // do not change shared material assets.
                                int material_num = int.Parse(node.Attributes[k + 2].Value);
                                for (int j = 0; j < material_num; j++)
                                {
                                    int m = 0;
                                    Material mat = obj.transform.GetComponent<MeshRenderer>().materials[j];
                                    // Only the RGB of the saved emission is used; new Color(r,g,b)
                                    // sets alpha to 1.
                                    mat.SetColor("_EmissionColor", new Color(str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value).r, str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value).g, str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value).b));
                                    mat.EnableKeyword("_EMISSION");
                                    m++;
                                    mat.SetColor("_SpecColor", new Color(str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value).r, str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value).g, str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value).b));
                                    m++;
                                    mat.SetFloat("_Glossiness", float.Parse(node.Attributes[k + 3 + j * 6 + m].Value));
                                    m++;
                                    if (node.Attributes[k + 3 + j * 6 + m].Value.Contains("_texture"))
                                    {
                                        for (int i2 = 0; i2 < texture_list.Count; i2++)
                                        {
                                            Debug.Log(texture_list[i2].name);
                                            if (texture_list[i2].name == ("file://" + all_project.btn_path.Replace("/", "\\") + "Texture\\" + (node.Attributes[k + 3 + j * 6 + m].Value.Replace("_textured", string.Empty))))
                                            {
                                                mat.SetTexture("_MainTex", texture_list[i2].td);
                                                ARCameraInit.Instance.SetPathList(texture_list[i2].name.Replace("file://" + all_project.btn_path.Replace("/", "\\"), string.Empty), texture_list[i2].name.Replace("file://" + all_project.btn_path.Replace("/", "\\"), string.Empty));
                                                // The texture takes the raw saved value as its name,
                                                // suffix included.
                                                mat.mainTexture.name = node.Attributes[k + 3 + j * 6 + m].Value;
                                            }
                                        }
                                    }
                                    m++;
                                    mat.SetColor("_Color", str_to_rgb(node.Attributes[k + 3 + j * 6 + m].Value));
                                    m++;
                                    // Any value other than "false" builds a new ARGB32 texture
                                    // with mipmaps, sized like the main texture and filled with
                                    // its pixels, and sets it as _BumpMap. This needs a readable
                                    // Texture2D as mainTexture.
                                    if (node.Attributes[k + 3 + j * 6 + m].Value != "false")
                                    {
                                        Color color = new Color();
                                        RenderTexture previousrt = RenderTexture.active;
                                        RenderTexture.active = mat.mainTexture as RenderTexture;

                                        Texture2D bump_texture = new Texture2D(obj.GetComponent<MeshRenderer>().materials[j].mainTexture.width,
                                                               obj.GetComponent<MeshRenderer>().materials[j].mainTexture.height,
                                                               TextureFormat.ARGB32, true);
                                        bump_texture.SetPixels((mat.mainTexture as Texture2D).GetPixels());
                                        bump_texture.Apply();
                                        RenderTexture.active = previousrt;

                                        for (int i2 = 0; i2 < obj.GetComponent<MeshRenderer>().materials[j].mainTexture.width; i2++)
                                        {
                                            for (int i3 = 0; i3 < obj.GetComponent<MeshRenderer>().materials[j].mainTexture.height; i3++)
                                            {
                                                color.r = bump_texture.GetPixel(i2, i3).r;
                                                color.g = bump_texture.GetPixel(i2, i3).g;
                                                color.b = bump_texture.GetPixel(i2, i3).b;
                                                color.a = bump_texture.GetPixel(i2, i3).a;
                                                bump_texture.SetPixel(i2, i3, color);
                                            }
                                        }
                                        bump_texture.Apply();
                                        RenderTexture.active = previousrt;
                                        mat.SetTexture("_BumpMap", bump_texture);
                                    }
                                    // Translucent colors switch the Standard shader to its
                                    // Transparent mode (3): premultiplied blending
                                    // One/OneMinusSrcAlpha, no depth writes and the transparent
                                    // render queue 3000.
                                    if (mat.color.a < 1)
                                    {
                                        mat.SetFloat("_Mode", 3);
                                        mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                                        mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                                        mat.SetInt("_ZWrite", 0);
                                        mat.DisableKeyword("_ALPHATEST_ON");
                                        mat.DisableKeyword("_ALPHABLEND_ON");
                                        mat.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                                        mat.renderQueue = 3000;

                                    }

                                    // Emission counts as on when its grayscale exceeds 0.1/255.
                                    // The EmissiveIsBlack flag is updated only for materials
                                    // already marked realtime or baked emissive.
                                    bool emissionEnabled = mat.GetColor("_EmissionColor").grayscale > (0.1f / 255.0f);
                                    UnityEngine.MaterialGlobalIlluminationFlags flags = mat.globalIlluminationFlags;
                                    if ((flags & (UnityEngine.MaterialGlobalIlluminationFlags.RealtimeEmissive | UnityEngine.MaterialGlobalIlluminationFlags.BakedEmissive)) != 0)
                                    {
                                        flags &= ~UnityEngine.MaterialGlobalIlluminationFlags.EmissiveIsBlack;
                                        if (!emissionEnabled) { flags |= UnityEngine.MaterialGlobalIlluminationFlags.EmissiveIsBlack; }

                                        mat.globalIlluminationFlags = flags;
                                    }
                                }
                                // For 2 materials k grows by 2 + 12 = 14, and the loop's k++ then
                                // lands on the attribute after this block.
                                k = k + 2 + 6 * material_num;
                                break;
                            // Reuses or adds a TextMesh and restores alignment, fontSize, anchor,
                            // font name, fontStyle and text from six attributes.
                            case "UnityEngine.TextMesh":

                                if (obj.GetComponent<TextMesh>() == null)
                                {
                                    obj.AddComponent<TextMesh>().alignment = (TextAlignment)int.Parse(node.Attributes[k + 1].Value);
                                }
                                else
                                {
                                    obj.GetComponent<TextMesh>().alignment = (TextAlignment)int.Parse(node.Attributes[k + 1].Value);
                                }
                                // fontSize is set before the font check because a new OS font is
                                // created at this size.
                                obj.GetComponent<TextMesh>().fontSize = int.Parse(node.Attributes[k + 2].Value);
                                obj.GetComponent<TextMesh>().anchor = (TextAnchor)int.Parse(node.Attributes[k + 3].Value);
                                //按保存的字体名给出字体（不改共用字体资源的名字）；没有保存字体名时保留原字体
                                if (node.Attributes[k + 4].Value != string.Empty && (obj.GetComponent<TextMesh>().font == null || obj.GetComponent<TextMesh>().font.name != node.Attributes[k + 4].Value))
                                {
                                    obj.GetComponent<TextMesh>().font = Font.CreateDynamicFontFromOSFont(node.Attributes[k + 4].Value, obj.GetComponent<TextMesh>().fontSize);
                                }
                                obj.GetComponent<TextMesh>().fontStyle = (FontStyle)int.Parse(node.Attributes[k + 5].Value);
                                obj.GetComponent<TextMesh>().text = node.Attributes[k + 6].Value;
                                k = k + 6;
                                break;

                        }
                    }
                }
            }
        }
        XmlNodeList nl;
        if (short_xml)
            nl = node.SelectNodes("noe");
        else
            nl = node.SelectNodes("node");
        GameObject child = null;
        // Objects that carry a "model" marker are clones whose existing children are matched by
        // position: child node i that is not a model, needsave or marker node is applied to obj's
        // i-th child, so the saved node order must match the clone's hierarchy.
        if (obj != null && get_field_value(obj, "model") != string.Empty)
        {
            for (int i = 0; i < nl.Count; i++)
            {
                if (nl[i].Attributes[4].Name == "model")
                {
                    child = GameObject.Instantiate(GameObject.Find("ParentObjcopy").transform.FindChild(nl[i].Attributes[4].Value).gameObject);
                    loop_obj(child, true);
                    insert_value(child, "model", nl[i].Attributes[4].Value);
                    insert_value(child, "name", nl[i].Attributes[5].Value);
                    insert_value(child, "needsave", "true");
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (is_needsave_obj(nl[i]))
                {
                    child = new GameObject();
                    insert_value(child, "needsave", "true");
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (nl[i].Attributes[0].Value.Contains("uuid:"))
                {
                    // uuid, synchro and name markers are recreated as inactive children named by
                    // the node's first attribute; the subdo call below returns at once for them.
                    child = new GameObject();
                    child.name = nl[i].Attributes[0].Value;
                    child.SetActive(false);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (nl[i].Attributes[0].Value.Contains("synchro:"))
                {
                    child = new GameObject();
                    child.name = nl[i].Attributes[0].Value;
                    child.SetActive(false);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (nl[i].Attributes[0].Value.Contains("name:"))
                {
                    child = new GameObject();
                    child.name = nl[i].Attributes[0].Value;
                    child.SetActive(false);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else
                {
                    child = obj.transform.GetChild(i).gameObject;
                }
                subdo(child, nl[i]);
            }
        }
        else
        {
            // For objects without a model marker, nested model clones are parented before their
            // markers are written, and unmatched nodes get a null child.
            for (int i = 0; i < nl.Count; i++)
            {
                if (nl[i].Attributes[4].Name == "model")
                {
                    Debug.Log(nl[i].Attributes[4].Value);
                    child = GameObject.Instantiate(GameObject.Find("ParentObjcopy").transform.FindChild(nl[i].Attributes[4].Value).gameObject);
                    child.transform.parent = obj.transform;
                    insert_value(child, "model", nl[i].Attributes[4].Value);
                    insert_value(child, "name", nl[i].Attributes[5].Value);
                    insert_value(child, "needsave", "true");
                    loop_obj(child, true);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (is_needsave_obj(nl[i]))
                {
                    child = new GameObject();
                    insert_value(child, "needsave", "true");
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (nl[i].Attributes[0].Value.Contains("uuid:"))
                {
                    child = new GameObject();
                    child.name = nl[i].Attributes[0].Value;
                    child.SetActive(false);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (nl[i].Attributes[0].Value.Contains("synchro:"))
                {
                    child = new GameObject();
                    child.name = nl[i].Attributes[0].Value;
                    child.SetActive(false);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else if (nl[i].Attributes[0].Value.Contains("name:"))
                {
                    child = new GameObject();
                    child.name = nl[i].Attributes[0].Value;
                    child.SetActive(false);
                    ParentObj.Instance.SetParent(obj, child);
                }
                else
                {
                    // With a null child, subdo skips the settings but still visits this node's own
                    // children.
                    child = null;
                }
                subdo(child, nl[i]);
            }
        }
    }

    /// <summary>
    /// Shows the bar, loads every listed image one by one into texture_list, then parses the XML
    /// and queues .obj models. If there are no .obj entries, it sets on_download and stops, so
    /// Update starts go_sub on its next frame.
    /// </summary>
    public IEnumerator download_methd()
    {
        int done = 0;
        loading_bar.transform.localScale = Vector3.one;
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "正在处理";
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader").GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();
        yield return new WaitForSeconds(1);

        for (int i = 0; i < image_list.Count; i++)
        {
            WWW down = new WWW(image_list[i]);
            yield return down;
            done++;
            if (down.error == null)
            {
                texture_list.Add(new texture_struct(image_list[i], down.texture));
            }
            else
            {
                Debug.Log(down.error);
            }
        }

        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "正在加载图片资源";
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/BackSlider").GetComponent<Slider>().value = 0f;
        yield return 1;

        // Checks once per physics step until the completed count equals image_list.Count.
        while (done != image_list.Count)
        {
            yield return new WaitForFixedUpdate();
        }



        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/Text (1)").GetComponent<Text>().text = "正在解析XML";
        loading_bar.transform.FindChild("ProgressBarUI_xml_loader/BackSlider").GetComponent<Slider>().value = 0.1f;
        yield return 1;

        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(path);
        XmlNodeList xnl = xmlDocument.SelectNodes("root/modellist");
        int counts = 0;
        for (int i = 0; i < xnl.Count; i++)
        {
            // Any entry whose first attribute contains ".obj" anywhere counts as a model.
            if (xnl[i].Attributes[0].Value.Contains(".obj"))
            {
                counts++;
            }
        }
        download_list_count = counts;
        if (download_list_count > 0)
        {
            // Update does not act on begindownload; the loop below moves the status to on_download
            // at the first .obj entry.
            now_status = download_status.begindownload;
        }
        else
        {
            now_status = download_status.on_download;
            yield break;
        }
        for (int i = 0; i < xnl.Count; i++)
        {
            if (xnl[i].Attributes[0].Value.Contains(".obj"))
            {
                now_status = download_status.on_download;
                Debug.Log(xnl[i].Attributes[0].Value);
                // A template with this exact name already under ParentObjcopy is reused and taken
                // off the pending count.
                if (GameObject.Find("ParentObjcopy").transform.FindChild(xnl[i].Attributes[0].Value))
                {
                    download_list_count--;
                }
                else
                {
                    // New loader objects stay in download_list_count, so go_sub does not start
                    // until that count is brought to zero. The path for "chair.obj" is btn_path +
                    // "Model/chair/chair.obj".
                    GameObject modelObj = new GameObject();
                    modelObj.transform.parent = GameObject.Find("ParentObjcopy").transform;
                    modelObj.name = xnl[i].Attributes[0].Value;
                    modelObj.AddComponent<OBJ>().objPath = all_project.btn_path + "Model/" + xnl[i].Attributes[0].Value.Replace(".obj", "") + "/" + xnl[i].Attributes[0].Value;
                    modelObj.GetComponent<OBJ>().usemultobj = true;
                    modelObj.GetComponent<OBJ>().go_load();
                }
            }
        }


    }
    /// <summary>
    /// Plays the tween on the object named xml_to_scene forward, sets its
    /// "ProgressBarUI_xml_loader/Text" label, then waits one second.
    /// </summary>
    public IEnumerator show()
    {
        GameObject.Find("xml_to_scene").GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();
        GameObject.Find("xml_to_scene").transform.FindChild("ProgressBarUI_xml_loader/Text").GetComponent<Text>().text = "正在加载...";
        yield return new WaitForSeconds(1);
        yield break;
    }
    /// <summary>
    /// After one second it sets the label, plays the xml_to_scene tween backwards, sets the bar
    /// scale back to one and then calls inactive on cyderel.xml_to_scene_op through reflection.
    /// </summary>
    public IEnumerator hide()
    {

        yield return new WaitForSeconds(1);
        GameObject.Find("xml_to_scene").transform.FindChild("ProgressBarUI_xml_loader/Text").GetComponent<Text>().text = "加载完成...";
        GameObject.Find("xml_to_scene").GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards();
        yield return new WaitForSeconds(1);
        loading_bar.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(1);
        _a("cyderel.xml_to_scene_op", "inactive", null);
        yield break;
    }
    /// <summary>
    /// Polls the shared status each frame. end_download is set before go_sub starts, so go_sub is
    /// started only once for each load.
    /// </summary>
    private void Update()
    {

        if ((now_status == download_status.on_download) && (download_list_count <= 0))
        {
            now_status = download_status.end_download;
            StartCoroutine(go_sub());
        }
        if (now_status == download_status.end_setting)
        {
            now_status = download_status.idel;
        }
    }

}
