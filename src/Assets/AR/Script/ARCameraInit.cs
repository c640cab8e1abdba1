/*
 * Builds the AR scene's recognition image and sample model, and keeps both in sync with the
 * identify data held by the UICreateXml singleton. Awake reads that data and sets default texture
 * and model paths. Start loads the texture from a file URL. Init spawns the image plane, adopts
 * the preloaded cube, applies any stored transform and then calls SetIdentify, which writes names,
 * paths, uuids and transforms back and saves them. Each object carries its metadata as inactive
 * children named "field:value", written by SetObj and read back by prefix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class ARCameraInit : MonoBehaviour
{
    public GameObject createObj1;
    public GameObject createObj2;
    /// <summary>
    /// The spawned image plane; SetTexture puts the downloaded texture on it only once this field
    /// is set.
    /// </summary>
    public GameObject textureObj;

    /// <summary>
    /// Texture path relative to the project root; it uses backslashes so the last segment of the
    /// URL can be split off as the file name.
    /// </summary>
    public string pathStr;
    public string nameStr;
    public string objPath;
    public string objUUID;
    public string textureUUID;

    public string photographTexturePath;
    public string cameraTexturePath;
    public string returnTexturePath;
    public string restorationTexturePath;

    public static ARCameraInit Instance;
    /// <summary>
    /// Holds one path per asset type ("Texture", "Model"); SetPathList never stores a path that is
    /// already held under any key.
    /// </summary>
    public static Dictionary<string, string> pathDic;

    private GameObject parentGO;
    public GameObject Obj;
    private Texture2D textObj2D;

    /// <summary>
    /// Shared with UICreateXml; SetIdentify fills it and pushes it back before saving.
    /// </summary>
    public UICreateXml.IdentifyData _identifyData;
    private string path;
    private string url;

    /// <summary>
    /// (-0.01, -0.01, -0.01) in these three fields means "no stored value", and Init then leaves
    /// that part of the model's transform alone.
    /// </summary>
    public Vector3 objPos;
    public Vector3 objRot;
    public Vector3 objScale;
    private Texture2D txt2d;

    void Awake()
    {
        // Instance is set before InitValue and Init run, because ARExportUI and the rest of this
        // class reach this component through it.
        parentGO = gameObject;
        Instance = GetComponent<ARCameraInit>();
        _identifyData = UICreateXml.CreateInstance()._identifyData;
        InitValue();

        photographTexturePath = "Resources/Texture/AR/photographTexture.png";
        cameraTexturePath = "Resources/Texture/AR/cameraTexture.png";
        returnTexturePath = "Resources/Texture/AR/returnTexture.png";
        restorationTexturePath = "Resources/Texture/AR/restorationTexture.png";

        // Adds a directional light tilted 65 degrees about X; for a directional light only the
        // rotation affects the lighting.
        GameObject lightObj = new GameObject();
        Light light = lightObj.AddComponent<Light>();
        light.type = LightType.Directional;
        lightObj.transform.localEulerAngles = new Vector3(65, 0, 0);
        lightObj.transform.localPosition = new Vector3(0, 8, 0);

    }

    private void InitValue()
    {
        path = all_project.btn_path;
        path = path.Replace("/", "\\");
        pathStr = "Texture\\光环4.jpg";
        url = "file://" + path + pathStr;
        nameStr = "光环4.jpg";

        objPath = all_project.btn_path + "Model/IdentifyCube/IdentifyCube.obj";

        // Sentinel values, so Init keeps the model's own transform unless GetIdentify loads stored
        // ones.
        objPos = new Vector3(-0.01f, -0.01f, -0.01f);
        objRot = new Vector3(-0.01f, -0.01f, -0.01f);
        objScale = new Vector3(-0.01f, -0.01f, -0.01f);

        // Rebuilt on every InitValue, which drops entries added by an earlier instance.
        pathDic = new Dictionary<string, string>();
        SetPathList("Texture", pathStr);
        SetPathList("Model", "Model/IdentifyCube/IdentifyCube.obj");
    }

    /// <summary>
    /// 处理存在相同路径
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_path"></param>
    public void SetPathList(string _type, string _path)
    {
        // Normalizes to forward slashes before comparing. For example, "Texture\光环4.jpg" is stored
        // as "Texture/光环4.jpg", and a later call that passes that same path under "Model" returns
        // without any change.
        _path = _path.Replace("\\", "/");
        foreach (var strS in pathDic)
        {
            if (strS.Value == _path)
            {
                return;
            }
        }
        // An existing key is overwritten, so each type keeps only its latest path.
        if (pathDic.ContainsKey(_type))
        {
            pathDic[_type] = _path;
        }
        else
        {
            pathDic.Add(_type, _path);
        }
    }

    void Start()
    {
        // Loads the texture from the URL built in InitValue; GetIdentify starts a second load if
        // stored data changes the URL.
        StartCoroutine(SetTexture());
    }

    /// <summary>
    /// Must run after Awake. The cube at "ParentObjcopy/IdentifyCube.obj" has to exist already, and
    /// each call spawns a new plane with a fresh uuid.
    /// </summary>
    public void Init()
    {
        // Stored data overrides the defaults before anything is built, so the transform checks
        // below see the loaded values.
        if(_identifyData != null)
        {
            GetIdentify();
        }
        // 识别图
        GameObject textureObj = GameObject.Instantiate(createObj1);
        // Layer 8 and tag "Obj" are what ARExportUI filters on when it lists scene objects.
        textureObj.name = "识别图";
        textureObj.layer = 8;
        textureObj.tag = "Obj";
        // 设置Obj、状态
        SetObj(textureObj, "model", "Plane.obj");
        // These markers are read back by prefix: "uuid:" by SetIdentify and "name:" by ARExportUI.
        SetObj(textureObj, "needsave", "true");
        SetObj(textureObj, "uuid", System.Guid.NewGuid().ToString());
        SetObj(textureObj, "synchro", "false");
        SetObj(textureObj, "name", "识别图");
        // The plane sits under "ParentObj", which is where SetIdentify looks it up by name when
        // the field is empty.
        ParentObj.Instance.SetParent(GameObject.Find("ParentObj"), textureObj);

        // 显示模型
        textureObj.GetComponent<MeshRenderer>().enabled = true;
        if (textureObj.GetComponent<BoxCollider>())
        {
            textureObj.GetComponent<BoxCollider>().enabled = true;
        }

        if (textureObj.GetComponent<MeshCollider>())
        {
            textureObj.GetComponent<MeshCollider>().enabled = true;
        }

        // The texture may still be downloading at this point; in that case SetTexture applies it
        // after the assignment at the end of this block.
        if (textObj2D != null)
        {
            textureObj.GetComponent<MeshRenderer>().materials[0].mainTexture = textObj2D;
            textureObj.GetComponent<MeshRenderer>().materials[0].mainTexture.name = "光环4.jpg_textured";
        }

        textureObj.transform.position = new Vector3(0, 0, 0);
        textureObj.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        // The 180-degree turn about Y turns the plane around before IdentifyScript is added.
        textureObj.transform.localEulerAngles = new Vector3(0, 180, 0);

        textureObj.AddComponent<IdentifyScript>();
        this.textureObj = textureObj;

        // 示例模型
        GameObject Obj = GameObject.Find("ParentObjcopy/IdentifyCube.obj");
        // Renamed in place, so after this call the object can no longer be found by its old path.
        Obj.name = "示例模型";
        Obj.layer = 8;
        Obj.tag = "Obj";
        // 设置Obj、状态
        SetObj(Obj, "model", "IdentifyCube.obj");
        SetObj(Obj, "needsave", "true");
        SetObj(Obj, "uuid", "示例模型");
        SetObj(Obj, "synchro", "false");
        SetObj(Obj, "name", "示例模型");
        ParentObj.Instance.SetParent(GameObject.Find("ParentObj"), Obj);

        if (Obj.GetComponent<MeshRenderer>())
        {
            Obj.GetComponent<MeshRenderer>().enabled = true;
        }

        if (Obj.GetComponent<BoxCollider>())
        {
            Obj.GetComponent<BoxCollider>().enabled = true;
        }

        if (Obj.GetComponent<MeshCollider>())
        {
            Obj.GetComponent<MeshCollider>().enabled = true;
        }

        // Each part applies only when it differs from the sentinel. For example, a stored scale of
        // (1,1,1) is applied, while the default (-0.01,-0.01,-0.01) keeps the cube's current
        // scale.
        if (objPos != new Vector3(-0.01f, -0.01f, -0.01f))
        {
            Obj.transform.localPosition = objPos;
        }
        if (objRot != new Vector3(-0.01f, -0.01f, -0.01f))
        {
            Obj.transform.localEulerAngles = objRot;
        }
        if (objScale != new Vector3(-0.01f, -0.01f, -0.01f))
        {
            Obj.transform.localScale = objScale;
        }
        // Only the position has a fallback (the parent's origin); rotation and scale keep their
        // existing values.
        if (objPos == new Vector3(-0.01f, -0.01f, -0.01f))
        {
            Obj.transform.localPosition = new Vector3(0, 0, 0);
        }
        this.Obj = Obj;

        // Always true once Awake has run; it calls SetIdentify so the new objects are saved at
        // once.
        if (Instance != null)
        {
            Instance.SetIdentify();
        }
    }

    /// <summary>
    /// Collects the current plane and model state into the identify data and saves it through
    /// UpdateXml. ARExportUI calls this each time the chosen model changes.
    /// </summary>
    public void SetIdentify()
    {
        if (textureObj == null)
        {
            textureObj = GameObject.Find("ParentObj/识别图").gameObject;
        }
        // Reuses the singleton's data when it exists, otherwise starts from an empty record that
        // the final assignment then installs.
        if (UICreateXml.CreateInstance()._identifyData != null)
        {
            _identifyData = UICreateXml.CreateInstance()._identifyData;
        }
        else
        {
            _identifyData = new UICreateXml.IdentifyData();
        }

        if (textureObj != null)
        {
            _identifyData.IdentifyTexture_name = nameStr;
            _identifyData.IdentifyTexture_path = pathStr;
            SetPathList("Texture", pathStr);
            ARUI.Instance.identifyStr = "file://" + path + pathStr;

            // Reads the uuid from the "uuid:" marker child that Init added; if there are several,
            // the last one wins.
            foreach (Transform t in textureObj.transform)
            {
                if (t.name.IndexOf("uuid:") >= 0)
                {
                    textureUUID = t.name.Replace("uuid:", string.Empty);
                    _identifyData.IdentifyTexture_uuid = textureUUID;
                }
            }
        }
        if (Obj != null)
        {
            // Stores the model path relative to the project root. For example,
            // "C:/p/Model/IdentifyCube/IdentifyCube.obj" with root "C:/p/" becomes
            // "Model/IdentifyCube/IdentifyCube.obj".
            _identifyData.IdentifyObj_path = objPath.Replace(all_project.btn_path, string.Empty);
            SetPathList("Model", objPath.Replace(all_project.btn_path, string.Empty));
            _identifyData.IdentifyObj_Pos = Obj.transform.localPosition;
            _identifyData.IdentifyObj_Rot = Obj.transform.localEulerAngles;
            _identifyData.IdentifyObj_Scale = Obj.transform.localScale;

            // A child whose name contains both prefixes is handled only as a name, because the
            // name check comes first.
            foreach (Transform t in Obj.transform)
            {
                if (t.name.IndexOf("name:") >= 0)
                {
                    _identifyData.IdentifyObj_name = t.name.Replace("name:", string.Empty);
                }
                else if (t.name.IndexOf("uuid:") >= 0)
                {
                    objUUID = t.name.Replace("uuid:", string.Empty);
                    _identifyData.IdentifyObj_uuid = objUUID;
                }
            }
        }
        // Assigned back before UpdateXml so a newly created record is the one that gets saved.
        UICreateXml.CreateInstance()._identifyData = _identifyData;
        UICreateXml.CreateInstance().UpdateXml();
    }

    /// <summary>
    /// An empty string in the stored data means "keep the default", so only filled fields replace
    /// the values set in InitValue.
    /// </summary>
    public void GetIdentify()
    {
        if (_identifyData.IdentifyTexture_name != string.Empty)
        {
            nameStr = _identifyData.IdentifyTexture_name;
        }
        if (_identifyData.IdentifyTexture_path != string.Empty)
        {
            // Turned back into backslashes so SetTexture's split on '\\' still yields the file
            // name.
            pathStr =_identifyData.IdentifyTexture_path.Replace("/", "\\");
            SetPathList("Texture", _identifyData.IdentifyTexture_path);
        }
        url = "file://" + path.Replace("/","\\") + pathStr;
        ARUI.Instance.identifyStr = url;

        if (_identifyData.IdentifyObj_path != string.Empty)
        {
            objPath = all_project.btn_path + _identifyData.IdentifyObj_path;
            SetPathList("Model", _identifyData.IdentifyObj_path);
        }

        // Copied without checks; a stored sentinel vector still makes Init skip that part.
        objPos = _identifyData.IdentifyObj_Pos;
        objRot = _identifyData.IdentifyObj_Rot;
        objScale = _identifyData.IdentifyObj_Scale;

        StartCoroutine(SetTexture());
    }

    /// <summary>
    /// Records metadata as an inactive, empty child whose name is "field:value". For example, field
    /// "uuid" gives "uuid:&lt;guid&gt;".
    /// </summary>
    private void SetObj(GameObject obj, string field, string value)
    {
        GameObject newObj = new GameObject();
        newObj.name = field + ":" + value;
        newObj.transform.SetParent(obj.transform);
        newObj.SetActive(false);
    }

    IEnumerator SetTexture()
    {
        // The last backslash segment of the URL becomes nameStr, which is also used as the texture
        // name.
        string[] strS= url.Split('\\');


        nameStr = strS[strS.Length-1];


        WWW www = new WWW(url);
        Debug.Log(url);
        // Waits until the file read finishes; the rest of the method runs on a later frame.
        yield return www;

        if (www.error == null)
        {
            // A 4x4 DXT1 placeholder; LoadImageIntoTexture replaces its size and pixels with the
            // loaded image.
            txt2d = new Texture2D(4, 4, TextureFormat.DXT1, false);
            www.LoadImageIntoTexture(txt2d);
            textObj2D = txt2d;
            pathStr = url.Replace("file://" + path, string.Empty);
            if (textureObj != null)
            {
                textureObj.GetComponent<MeshRenderer>().materials[0].mainTexture = textObj2D;
                textureObj.GetComponent<MeshRenderer>().materials[0].mainTexture.name = nameStr + "_textured";
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    void Update()
    {
    }
}
