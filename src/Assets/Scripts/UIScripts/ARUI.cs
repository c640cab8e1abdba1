/*
 * Sets up and runs the AR editing panel: Awake finds the panel's child widgets by fixed paths, and
 * Start then styles them from the first-loaded UI configuration. In Start, the four function
 * buttons are tagged with save metadata and every UICreateXml entry of type "AR" is read. A
 * non-empty image path loads a custom sprite through the LoadImage coroutine and is also forwarded
 * to ARCameraInit; an empty path hides the photograph, restoration or camera button. Start then
 * gives the background and buttons to AttributeUI and ARCompileUI and moves the help panels to the
 * end of the Canvas. Init and Relest show and hide the panel together with UIScene's AR
 * background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ARUI : MonoBehaviour {

    //场景管理
    public static ARUI Instance; 

    //用于读取出本地lib中的xml文件与之对应的脚本文件
    public string identifyStr = null;

    //动画物体
    public GameObject animatorObj;

    //网格
    public GameObject gridObj;

    //背景图
    public Image contentImage;

    //返回按钮
    public Button returnButton;

    //还原按钮
    public Button restorationButton;

    //拍摄附加图
    public Button photographButton;

    //相机附加图
    public Button cameraButton;

    //背景按钮
    public Button backImage;

    //音乐按钮
    public Button musicButton; 

    //文本按钮
    public Button textButton;

    //视频按钮
    public Button videoButton;

    //网页按钮
    public Button linkButton;

    private Texture2D txt2d;

    /// <summary>
    /// 当前Scroll View 中所有子物体的父物体
    /// </summary>
    GameObject parentGO;

    /// <summary>
    /// 存储xml数据
    /// </summary>
    UICreateXml.xmlData uiXmlData;
    UICreateXml.typeXmlData tye;

    //按钮对应的事件
    static UnityEngine.Events.UnityAction re;
    static UnityEngine.Events.UnityAction rf;
    static UnityEngine.Events.UnityAction rg;
    static UnityEngine.Events.UnityAction rh;
    void Awake()
    {
        parentGO = this.gameObject;
        // GetComponent returns the first ARUI on this object, so with a single component Instance
        // is this panel; it is set in Awake so other scripts can use it from their Start onward.
        Instance = this.GetComponent<ARUI>();
        // Paths are relative to this panel, and AnimatorObj is nested under VideoButton; a renamed
        // or missing child makes Find return null and the chained call throws.
        animatorObj = parentGO.transform.Find("VideoButton/AnimatorObj").gameObject;
        gridObj = parentGO.transform.Find("Grid").gameObject;
        contentImage = parentGO.transform.Find("ContentImage").GetComponent<Image>();
        returnButton = parentGO.transform.Find("ReturnButton").GetComponent<Button>();
        restorationButton = parentGO.transform.Find("RestorationButton").GetComponent<Button>();
        photographButton = parentGO.transform.Find("PhotographButton").GetComponent<Button>();
        cameraButton = parentGO.transform.Find("CameraButton").GetComponent<Button>();
        backImage = parentGO.transform.Find("BackImage").GetComponent<Button>();
        musicButton = parentGO.transform.Find("MusicButton").GetComponent<Button>();
        textButton = parentGO.transform.Find("TextButton").GetComponent<Button>();
        videoButton = parentGO.transform.Find("VideoButton").GetComponent<Button>();
        linkButton = parentGO.transform.Find("LinkButton").GetComponent<Button>();

        // Each draggable media button needs a MyDrag component, which receives the background
        // object.
        musicButton.GetComponent<MyDrag>().backImage = backImage.gameObject;
        textButton.GetComponent<MyDrag>().backImage = backImage.gameObject;
        videoButton.GetComponent<MyDrag>().backImage = backImage.gameObject;
        linkButton.GetComponent<MyDrag>().backImage = backImage.gameObject;
    }

    void Start () {

        // With a null id, Setinsert gives each of these four buttons a fresh uuid every time the
        // panel starts.
        Setinsert(returnButton.gameObject, null);
        Setinsert(restorationButton.gameObject, null);
        Setinsert(photographButton.gameObject, null);
        Setinsert(cameraButton.gameObject, null);

        // Every entry typed "AR" is applied in list order, so if there are several, the later ones
        // overwrite earlier sprites and paths.
        foreach (UICreateXml.typeXmlData xmlDa in UICreateXml.CreateInstance().typeXmlDataList)
        {
            if (xmlDa.Type == "AR")
            {
                uiXmlData = xmlDa.XmlDa;

                // A null or empty path hides the button. A set path that points inside
                // Resources/Texture keeps the button visible with its built-in sprite and is not
                // passed to ARCameraInit.
                if (uiXmlData.PhotographToggle != string.Empty && uiXmlData.PhotographToggle != null)
                {
                    // Both separators are checked, so "Resources/Texture/a.png" and
                    // "Resources\Texture\a.png" both count as built-in; IndexOf returns -1 only
                    // when neither occurs.
                    if (uiXmlData.PhotographToggle.IndexOf("Resources/Texture") < 0 && uiXmlData.PhotographToggle.IndexOf("Resources\\Texture") < 0)
                    {
                        SetImgae(photographButton.GetComponent<Image>(), uiXmlData.PhotographToggle);
                        ARCameraInit.Instance.photographTexturePath = uiXmlData.PhotographToggle;
                    }
                }
                else
                {
                    photographButton.gameObject.SetActive(false);
                }

                if (uiXmlData.RestorationToggle != string.Empty && uiXmlData.RestorationToggle != null)
                {
                    if (uiXmlData.RestorationToggle.IndexOf("Resources/Texture") < 0 && uiXmlData.RestorationToggle.IndexOf("Resources\\Texture") < 0)
                    {
                        SetImgae(restorationButton.GetComponent<Image>(), uiXmlData.RestorationToggle);
                        ARCameraInit.Instance.restorationTexturePath = uiXmlData.RestorationToggle;
                    }
                  
                }
                else
                {
                    restorationButton.gameObject.SetActive(false);
                }

                if (uiXmlData.CameraToggle != string.Empty && uiXmlData.CameraToggle != null)
                {
                    if (uiXmlData.CameraToggle.IndexOf("Resources/Texture") < 0 && uiXmlData.CameraToggle.IndexOf("Resources\\Texture") < 0)
                    {
                        SetImgae(cameraButton.GetComponent<Image>(), uiXmlData.CameraToggle);
                        ARCameraInit.Instance.cameraTexturePath = uiXmlData.CameraToggle;
                    }
                }
                else
                {
                    cameraButton.gameObject.SetActive(false);
                }

                // Unlike the three buttons, an empty background path leaves the background visible
                // with its current sprite.
                if (uiXmlData.ButtonPath != string.Empty && uiXmlData.ButtonPath != null)
                {
                    SetImgae(backImage.GetComponent<Image>(), uiXmlData.ButtonPath);
                }
            }
        }

        textButton.onClick.AddListener(delegate
        {
            SetOnContentImage();
        });
 
        returnButton.onClick.AddListener(delegate
        {
        });

        restorationButton.onClick.AddListener(delegate
        {
        });

        photographButton.onClick.AddListener(delegate
        {
        });

        cameraButton.onClick.AddListener(delegate
        {
        });

        //重新设置事件目标
        SetOnBack();
        // Passing childCount as the index places the help panel last among Canvas children, so it
        // draws over this panel. This needs an object named "Canvas" to exist.
        if (null != HelpUI.Instance)
        {
            HelpUI.Instance.gameObject.transform.SetSiblingIndex(GameObject.Find("Canvas").transform.childCount);
        }
        if (null != ARHelpUI.Instance)
        {
            ARHelpUI.Instance.gameObject.transform.SetSiblingIndex(GameObject.Find("Canvas").transform.childCount);
        }
    }

    /// <summary>
    /// The path is registered with ARCameraInit, passed as both arguments, before loading starts.
    /// StartCoroutine needs this component to be active.
    /// </summary>
    public void SetImgae(Image _ima, string _path)
    {
        ARCameraInit.Instance.SetPathList(_path, _path);
        StartCoroutine(LoadImage(_ima, _path));
    }

    IEnumerator LoadImage(Image _ima, string _path)
    {
        // 为窗体上的IMAGE直接加载本地图片
        _ima.gameObject.SetActive(true);
        string url = "file://" + (all_project.btn_path + _path).Replace("/", "\\");
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // The 4x4 size is only a placeholder; LoadImageIntoTexture resizes the texture to the
            // image. Each load creates a new texture, and the zero pivot puts the sprite's origin
            // at its bottom-left corner.
            Texture2D txt2d = new Texture2D(4, 4, TextureFormat.DXT1, false);      
            www.LoadImageIntoTexture(txt2d);
            _ima.sprite = Sprite.Create(txt2d, new Rect(0, 0, txt2d.width, txt2d.height), Vector2.zero);
        }
        else
        {
            // On failure the Image was already activated above, so it stays visible with its
            // previous sprite.
            Debug.Log(www.error);
        }
        yield return null;

    }

    /// <summary>
    /// Only a null id produces a uuid; a non-null _idStr is not stored, so that object keeps
    /// whatever uuid it already had.
    /// </summary>
    public void Setinsert(GameObject go, string _idStr)
    {
        StartScript.insert_value(go, "needsave", "true");
        if (_idStr == null)
        {
            StartScript.insert_value(go, "uuid", System.Guid.NewGuid().ToString());
        }
        StartScript.insert_value(go, "name", go.name);
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Loads into the txt2d field, not into LoadImage's local texture of the same name; on error
    /// the field keeps its previous value.
    /// </summary>
    IEnumerator SetTexture(string url)
    {
        WWW www = new WWW(url);
        Debug.Log(url);
        yield return www;
        if (www.error == null)
        {
            txt2d = new Texture2D(4, 4, TextureFormat.DXT1, false);
            www.LoadImageIntoTexture(txt2d);
      
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    /// <summary>
    /// Init and Relest toggle this panel together with UIScene's arBackImage so the two are always
    /// shown or hidden as a pair.
    /// </summary>
    public void Init()
    {
        parentGO.SetActive(true);
        UIScene.Instance.arBackImage.SetActive(true);
    }

    public void Relest()
    {
        UIScene.Instance.arBackImage.SetActive(false);
        parentGO.SetActive(false);
    }

    /// <summary>
    /// Called from Start and exposed publicly, so the background and all four function buttons can
    /// be handed back to the attribute and AR compile panels.
    /// </summary>
    public void SetOnBack()
    {
        AttributeUI.Instance.SetARContainer(backImage.gameObject);
        ARCompileUI.Instance.SetButtonObj(backImage.gameObject, photographButton.gameObject, cameraButton.gameObject, returnButton.gameObject, restorationButton.gameObject);
    }

    /// <summary>
    /// The index passed to SetButtonEditor identifies the button: 0 return, 1 restoration, 2
    /// photograph, 3 camera.
    /// </summary>
    public void SetOnReturn()
    {
        AttributeUI.Instance.SetButtonEditor(returnButton.gameObject, 0);
        ButtonEditorUI.Instance.SetButtonObj(returnButton.gameObject);
    }

    public void SetOnRestoration()
    {
        AttributeUI.Instance.SetButtonEditor(restorationButton.gameObject, 1);
        ButtonEditorUI.Instance.SetButtonObj(restorationButton.gameObject);
    }

    public void SetOnPhotograph()
    {
        AttributeUI.Instance.SetButtonEditor(photographButton.gameObject, 2);
        ButtonEditorUI.Instance.SetButtonObj(photographButton.gameObject);
    }

    public void SetOnCamera()
    {
        AttributeUI.Instance.SetButtonEditor(cameraButton.gameObject, 3);
        ButtonEditorUI.Instance.SetButtonObj(cameraButton.gameObject);
    }

    /// <summary>
    /// Restores full scale, which must be non-zero for the content image to be visible, and
    /// activates its child named "Image".
    /// </summary>
    public void SetOnContentImage()
    {
        contentImage.transform.localScale = Vector3.one;
        contentImage.transform.Find("Image").gameObject.SetActive(true);

        //出来文本按钮
        foreach (var onObj in HierarchyUI.Instance.onObjList)
        {
            foreach (GameObject btnGO in onObj.ButList)
            {
                btnGO.SetActive(true);
            }
        }
        
    }

}
