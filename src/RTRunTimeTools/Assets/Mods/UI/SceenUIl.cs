/*
 * Sets up the main editor screen at startup: it scales the canvas to the monitor width, sizes a
 * windowed player from the primary screen, and activates the scene, toolbars and inspector panels.
 * It then sends "active" messages through test_global._a to open the panels for the current AR or
 * VR mode. In Start, the matching CreateXml dictionary is passed to SceneUI to build the buttons,
 * so Init must have activated the "SceneUI" child first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceenUIl : MonoBehaviour {
    public static SceenUIl Instance;
    public GameObject dibanObj;
    public forwardCamera forw;

    private GameObject parentGO;
    //InspectorUI 右下
    private GameObject inspectorUIObj;

    #region ---------------系统生命周期-------------

    void Awake()
    {
        // At 1920 pixels wide or less the canvas keeps scale 1; wider monitors scale up in
        // proportion, e.g. 2560 / 1920f = 1.333.
        if (Screen.currentResolution.width <= 1920)
        {
            gameObject.GetComponent<CanvasScaler>().scaleFactor = 1;
        }
        else
        {
            gameObject.GetComponent<CanvasScaler>().scaleFactor = Screen.currentResolution.width / 1920f;
        }
        float aspect = 1.92f;

        // Both bounds are ints, so the quotient is truncated: 3000 / 1000 = 3 takes this branch,
        // but 2500 / 1000 = 2 does not.
        if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 2)
        {
            // For a very tall screen the window is based on its width: W = 1000 gives 1536 x 800,
            // so the 1.92 ratio holds at 80% of the short side.
            Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * aspect * 0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 0.8f), false);
        }
        else if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height > 2)
        {
            Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * aspect * 0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 0.8f), false);
        }
        else
        {
            // Same sizing as the wide branch: a 1080-pixel-high screen gives (int)1658.88 = 1658
            // by 864, windowed.
            Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * aspect * 0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 0.8f), false);
        }
        
        // Instance is set before Init so that code run during Init can already reach this
        // component through the static.
        Instance = gameObject.GetComponent<SceenUIl>();
        Init ();
    }

    void Start()
    {
        // Start runs after every Awake, so Init has already activated the "SceneUI" child that
        // SceneUI.Instance is read through.
        if (LoginUI.value == "AR")
        {
            GetARContent();
        }
        if (LoginUI.value == "VR")
        {
            GetVRContent();
        }
       
    }

    void Update()
    {
    }

    #endregion

    #region ---------------初始化函数-------------

    public void Init()
    {
        dibanObj.SetActive(true);
        transform.Find("Scene").gameObject.SetActive(true);
        AssistUI.forw = forw;
        transform.Find("SceneUI").gameObject.SetActive(true);
        if (LoginUI.value == "VR")
        {
            // The PlayerPrefs key works as a once-only flag: the VR help panel opens on the first
            // VR run only, and later runs find the key and skip it.
            if (!PlayerPrefs.HasKey("Help"))
            {
                PlayerPrefs.SetInt("Help", 1);
                test_global._a("cyderel.Help_op", "active");
            }
        }

        if (LoginUI.value == "AR")
        {
            if (!PlayerPrefs.HasKey("ARHelp"))
            {
                PlayerPrefs.SetInt("ARHelp", 1);
                test_global._a("cyderel.ARHelp_op", "active");
            }
        }
        inspectorUIObj = transform.Find("InspectorUI").gameObject;
        // The inspector's scale is reset to one before its component, project and hierarchy panels
        // are switched on.
        inspectorUIObj.GetComponent<Image>().rectTransform.localScale = Vector3.one;
        inspectorUIObj.GetComponent<InspectorUI>().enabled = true;
        inspectorUIObj.transform.Find("Grid/ProjectUI").gameObject.SetActive(true);
        inspectorUIObj.transform.Find("Grid/HierarchyUI").gameObject.SetActive(true);
        GameObject.Find("ParentObj").GetComponent<Hitinfo>().enabled = true;
        test_global._a("cyderel.Attribute_op", "active");
        // AR mode also opens the colour window and AR panels; VR mode gets only the shared panels
        // above.
        if (LoginUI.value == "AR") {
            test_global._a("cyderel.ColorWindow_op", "active");
            test_global._a("cyderel.AR_op", "active");
        }
        test_global._a("cyderel.xml_to_scene_op", "active");
    }


    #endregion

    #region ---------------自定义函数--------------

    public void GetARContent()
    {
        gameObject.SetActive(true);
        // Only the "ui1" and "ui3" keys are used: "ui1" lists build the title bar through
        // GetParen1 and "ui3" lists build the second toolbar through GetParen3. Any other key is
        // skipped.
        foreach (KeyValuePair<string, List<CreateXml.xmlData>> item in CreateXml.typeARDict)
        {
            if (item.Key == "ui1")
            {
                SceneUI.Instance.GetParen1(item.Value);
            }
            if (item.Key == "ui3")
            {
                SceneUI.Instance.GetParen3(item.Value);
            }
        }
    }
    public void GetVRContent()
    {
        gameObject.SetActive(true);
        foreach (KeyValuePair<string, List<CreateXml.xmlData>> item in CreateXml.typeVRDict)
        {
            if (item.Key == "ui1")
            {
                SceneUI.Instance.GetParen1(item.Value);
            }
            if (item.Key == "ui3")
            {
                SceneUI.Instance.GetParen3(item.Value);
            }
        }
    }
    /// <summary>
    /// False disables the forwardCamera component and true enables it again; nothing else changes.
    /// </summary>
    public void GetInputField(bool isBo)
    {
        forw.enabled = isBo;
    }
    #endregion
}
