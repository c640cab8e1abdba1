/*
 * Saves the scene to the project XML file. Each child of ParentObj whose needsave field is "true"
 * becomes a node element under root. The nodes come after one modellist element for each distinct
 * model name found anywhere in those hierarchies. A node holds the object's name, tag, layer and
 * active state, then a classN attribute for each recognised component with that component's values
 * suffixed by the same N, then its children as nested nodes. Field values come from
 * xml_to_scene.get_field_value, and the file is written to xml_to_scene_op.path. For AR projects,
 * saving also calls ARCompileUI.Instance.SetData.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace cyderel
{
    /// <summary>
    /// 保存场景：把 ParentObj 下标记 needsave:true 的物体写入工程XML（xml_to_scene 读回的格式）
    /// </summary>
    public class scene_to_xml_op : MonoBehaviour
    {
        #region 单例模式跟生命周期
        private static volatile scene_to_xml_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        /// <summary>
        /// Double-checked locking: the volatile field and the second null check inside the lock
        /// stop two threads from both creating an instance.
        /// </summary>
        public static scene_to_xml_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new scene_to_xml_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        /// <summary>
        /// Builds the whole document in memory and writes it with a single Save, replacing the file
        /// at xml_to_scene_op.path. Every modellist element precedes the first node element.
        /// </summary>
        public static void active()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = xmlDocument.CreateElement("root");
            xmlDocument.AppendChild(root);
            List<GameObject> objs = new List<GameObject>();
            // Needs an active ParentObj in the scene. Only its direct children are tested, so a
            // deeper object is saved only as part of a saved ancestor's node.
            foreach (Transform child in GameObject.Find("ParentObj").transform)
            {
                // This is an exact string match: any value other than "true", such as "True",
                // leaves the object out.
                if (xml_to_scene.get_field_value(child.gameObject, "needsave") == "true")
                {
                    objs.Add(child.gameObject);
                }
            }
            //模型列表
            List<string> models = new List<string>();
            foreach (GameObject obj in objs)
            {
                // Every saved object's hierarchy feeds one shared list, so a model used under
                // several objects is listed once.
                get_models(obj, models);
            }
            foreach (string model in models)
            {
                XmlElement modellist = xmlDocument.CreateElement("modellist");
                modellist.SetAttribute("name", model);
                root.AppendChild(modellist);
            }
            //场景物体
            foreach (GameObject obj in objs)
            {
                // Each node carries its own descendants, so one call writes a whole saved
                // hierarchy.
                root.AppendChild(get_node(xmlDocument, obj));
            }
            xmlDocument.Save(xml_to_scene_op.path);
            //AR工程同时保存界面布局
            if (LoginUI.value == "AR")
            {
                // This runs only after the XML has been saved.
                ARCompileUI.Instance.SetData();
            }
        }
        public static void inactive()
        {
            // This only resets cancall to 0. active does not read it.
            cancall = 0;
        }

        /// <summary>
        /// Collects model names depth-first, a parent before its children, in first-seen order. An
        /// empty string means the object has no model. Example: a parent with "chair" and children
        /// with "chair" and "lamp" yield ["chair", "lamp"].
        /// </summary>
        static void get_models(GameObject go, List<string> models)
        {
            string model = xml_to_scene.get_field_value(go, "model");
            if (model != string.Empty && !models.Contains(model))
            {
                models.Add(model);
            }
            foreach (Transform child in go.transform)
            {
                get_models(child.gameObject, models);
            }
        }

        /// <summary>
        /// 物体节点：名称、标签、层、激活，模型物体再写 model 和显示名，然后是组件 classN 和它的各个值
        /// </summary>
        static XmlElement get_node(XmlDocument xmlDocument, GameObject go)
        {
            XmlElement node = xmlDocument.CreateElement("node");
            node.SetAttribute("name", go.name);
            node.SetAttribute("tag", go.tag);
            node.SetAttribute("layer", go.layer.ToString());
            // bool.ToString writes "True" or "False".
            node.SetAttribute("active", go.activeSelf.ToString());
            string model = xml_to_scene.get_field_value(go, "model");
            if (model != string.Empty)
            {
                node.SetAttribute("model", model);
                // The display name is read from the object's "name" field, not from the GameObject
                // name written above.
                node.SetAttribute("showname", xml_to_scene.get_field_value(go, "name"));
            }
            // i counts only written components, so class indices stay consecutive. Example:
            // Transform, an unrecognised script, then BoxCollider give class0 Transform and class1
            // BoxCollider, and the script takes no index.
            int i = 0;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (set_class(node, c, i))
                {
                    i++;
                }
            }
            foreach (Transform child in go.transform)
            {
                node.AppendChild(get_node(xmlDocument, child.gameObject));
            }
            return node;
        }

        /// <summary>
        /// 写一个组件：classN 后面紧跟 xml_to_scene 按位置读取的值
        /// </summary>
        static bool set_class(XmlElement node, Component c, int i)
        {
            // GetType().ToString gives the namespace-qualified name, so Unity types match as
            // "UnityEngine.X" and project types without a namespace match by bare name. A subclass
            // reports its own name and is not matched.
            string name = c.GetType().ToString();
            switch (name)
            {
                case "UnityEngine.Transform":
                    Transform t = (Transform)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("localPosition" + i, v_to_str(t.localPosition));
                    // Rotation is the world rotation as Euler angles, while position and scale are
                    // local.
                    node.SetAttribute("rotation" + i, v_to_str(t.rotation.eulerAngles));
                    node.SetAttribute("localScale" + i, v_to_str(t.localScale));
                    return true;
                case "UnityEngine.AudioSource":
                    AudioSource audio = (AudioSource)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("enabled" + i, audio.enabled.ToString());
                    node.SetAttribute("loop" + i, audio.loop.ToString());
                    node.SetAttribute("mute" + i, audio.mute.ToString());
                    // Plain floats use ToString with the current culture. Vectors and colours go
                    // through v_to_str and c_to_str, which use the invariant culture.
                    node.SetAttribute("spread" + i, audio.spread.ToString());
                    node.SetAttribute("time" + i, audio.time.ToString());
                    node.SetAttribute("timeSamples" + i, audio.timeSamples.ToString());
                    node.SetAttribute("volume" + i, audio.volume.ToString());
                    return true;
                case "MusicPlayer":
                    MusicPlayer music = (MusicPlayer)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("path" + i, music.path);
                    node.SetAttribute("is_onplay" + i, music.is_onplay.ToString());
                    return true;
                case "VideoModel":
                    VideoModel video = (VideoModel)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("id" + i, video.id);
                    node.SetAttribute("url" + i, video.url);
                    // Enums are stored as their int values. With VideoShapeType's order, 0 is
                    // Plane, 1 is Sphere and 2 is Cube.
                    node.SetAttribute("shape" + i, ((int)video.shape).ToString());
                    node.SetAttribute("isLoop" + i, video.isLoop.ToString());
                    // For VideoTriggerType, 0 is Auto and 1 is ToObject.
                    node.SetAttribute("trigger" + i, ((int)video.trigger).ToString());
                    node.SetAttribute("relationObjectID" + i, video.relationObjectID);
                    return true;
                case "MCamera":
                    node.SetAttribute("class" + i, name);
                    // Only the class marker is written; this component has no values here.
                    return true;
                case "UnityEngine.Light":
                    Light light = (Light)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("intensity" + i, light.intensity.ToString());
                    node.SetAttribute("type" + i, ((int)light.type).ToString());
                    node.SetAttribute("enabled" + i, light.enabled.ToString());
                    node.SetAttribute("bounceIntensity" + i, light.bounceIntensity.ToString());
                    node.SetAttribute("shadows" + i, ((int)light.shadows).ToString());
                    node.SetAttribute("shadowStrength" + i, light.shadowStrength.ToString());
                    node.SetAttribute("color" + i, c_to_str(light.color));
                    node.SetAttribute("range" + i, light.range.ToString());
                    node.SetAttribute("spotAngle" + i, light.spotAngle.ToString());
                    return true;
                case "UnityEngine.Camera":
                    Camera camera = (Camera)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("enabled" + i, camera.enabled.ToString());
                    node.SetAttribute("cameraType" + i, ((int)camera.cameraType).ToString());
                    node.SetAttribute("aspect" + i, camera.aspect.ToString());
                    node.SetAttribute("backgroundColor" + i, c_to_str(camera.backgroundColor));
                    node.SetAttribute("clearFlags" + i, ((int)camera.clearFlags).ToString());
                    node.SetAttribute("farClipPlane" + i, camera.farClipPlane.ToString());
                    node.SetAttribute("nearClipPlane" + i, camera.nearClipPlane.ToString());
                    node.SetAttribute("orthographic" + i, camera.orthographic.ToString());
                    node.SetAttribute("orthographicSize" + i, camera.orthographicSize.ToString());
                    node.SetAttribute("useOcclusionCulling" + i, camera.useOcclusionCulling.ToString());
                    node.SetAttribute("depth" + i, camera.depth.ToString());
                    return true;
                case "UnityEngine.BoxCollider":
                    BoxCollider box = (BoxCollider)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("enabled" + i, box.enabled.ToString());
                    node.SetAttribute("center" + i, v_to_str(box.center));
                    node.SetAttribute("contactOffset" + i, box.contactOffset.ToString());
                    node.SetAttribute("isTrigger" + i, box.isTrigger.ToString());
                    node.SetAttribute("size" + i, v_to_str(box.size));
                    return true;
                case "UnityEngine.MeshCollider":
                    MeshCollider mesh = (MeshCollider)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("enabled" + i, mesh.enabled.ToString());
                    node.SetAttribute("convex" + i, mesh.convex.ToString());
                    node.SetAttribute("contactOffset" + i, mesh.contactOffset.ToString());
                    node.SetAttribute("isTrigger" + i, mesh.isTrigger.ToString());
                    return true;
                case "UnityEngine.CapsuleCollider":
                    CapsuleCollider capsule = (CapsuleCollider)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("enabled" + i, capsule.enabled.ToString());
                    node.SetAttribute("center" + i, v_to_str(capsule.center));
                    node.SetAttribute("contactOffset" + i, capsule.contactOffset.ToString());
                    node.SetAttribute("isTrigger" + i, capsule.isTrigger.ToString());
                    return true;
                case "UnityEngine.MeshRenderer":
                    MeshRenderer renderer = (MeshRenderer)c;
                    Material[] materials = renderer.materials;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("enabled" + i, renderer.enabled.ToString());
                    // The count tells a reader how many indexed material entries follow. Example:
                    // two materials under class index 3 give emission3_0 through bumpMap3_1.
                    node.SetAttribute("materials" + i, materials.Length.ToString());
                    for (int j = 0; j < materials.Length; j++)
                    {
                        //每个材质六个值：自发光、高光、光滑度、贴图、颜色、法线贴图
                        Material mat = materials[j];
                        // _EmissionColor, _SpecColor, _Glossiness and _BumpMap are Standard-shader
                        // property names read from each material.
                        Texture bump = mat.GetTexture("_BumpMap");
                        node.SetAttribute("emission" + i + "_" + j, c_to_str(mat.GetColor("_EmissionColor")));
                        node.SetAttribute("specColor" + i + "_" + j, c_to_str(mat.GetColor("_SpecColor")));
                        node.SetAttribute("glossiness" + i + "_" + j, mat.GetFloat("_Glossiness").ToString());
                        // A missing main texture is written as the text "null", while a missing
                        // bump map below is written as "false".
                        node.SetAttribute("texture" + i + "_" + j, mat.mainTexture == null ? "null" : mat.mainTexture.name);
                        node.SetAttribute("color" + i + "_" + j, c_to_str(mat.color));
                        node.SetAttribute("bumpMap" + i + "_" + j, bump == null ? "false" : bump.name);
                    }
                    return true;
                case "UnityEngine.TextMesh":
                    TextMesh text = (TextMesh)c;
                    node.SetAttribute("class" + i, name);
                    node.SetAttribute("alignment" + i, ((int)text.alignment).ToString());
                    node.SetAttribute("fontSize" + i, text.fontSize.ToString());
                    node.SetAttribute("anchor" + i, ((int)text.anchor).ToString());
                    // A TextMesh without a font gets an empty font attribute.
                    node.SetAttribute("font" + i, text.font == null ? string.Empty : text.font.name);
                    node.SetAttribute("fontStyle" + i, ((int)text.fontStyle).ToString());
                    node.SetAttribute("text" + i, text.text);
                    return true;
            }
            // Other component types write nothing and return false, so they do not use up an
            // index.
            return false;
        }

        static string v_to_str(Vector3 v)
        {
            // The invariant culture keeps '.' as the decimal mark. Example: (1, 2.5, 0) becomes
            // "(1, 2.5, 0)".
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", v.x, v.y, v.z);
        }

        static string c_to_str(Color c)
        {
            // Example: opaque red (1, 0, 0, 1) becomes "RGBA(1, 0, 0, 1)".
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", c.r, c.g, c.b, c.a);
        }
    }
}
