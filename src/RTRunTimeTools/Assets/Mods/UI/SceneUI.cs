/*
 * Builds the title bar, the toolbars and their pop-out sub-menus from CreateXml data by cloning
 * hidden template buttons found at fixed hierarchy paths. Each clone takes its sprite from
 * Resources, its name from Iconpath, and a click listener that sends "cyderel.<name>" messages
 * through test_global._a. Awake must cache the grid objects before any GetParen call. GetParen1
 * and GetParen2 share butList, which makes their "操作" buttons act as a single radio group. The
 * class also wires the close and login buttons and cancels quitting until quitConfirmed is set.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneUI : MonoBehaviour {
    public static SceneUI Instance;

    /// <summary>
    /// Reset to false in Awake; while it stays false, OnApplicationQuit cancels every quit and
    /// shows the hint instead.
    /// </summary>
    public static bool quitConfirmed;

    /// <summary>
    /// Lid of the "Light" item and of the "Insert" item; GetChild compares child Iid values against
    /// these two numbers.
    /// </summary>
    private int lightInt;
    private int insertInt;//插入物体的Lid
    /// <summary>
    /// Resource path prefix for sprites, e.g. Iconname "Position" loads "Texture/Prefabs/Position";
    /// a missing sprite gives null.
    /// </summary>
    private string imageLoad = "Texture/Prefabs/";

    private GameObject parentGO;
    private GameObject parentButtonObj;
    private GameObject parentImageObj;
    private GameObject childButtonObj;
    private GameObject childImageObj;

    private GameObject titleGridObj;
    private GameObject toolGridObj;
    private GameObject toolGridObj2;
    private inputMessage projectMessage;


    private Button closeButton;
    public Button logoutButton;
    private Button functionButton;
    private Dictionary<string, GameObject> mainDic;
    private List<string> typeDic;
    private List<GameObject> objList;
    public List<GameObject> butList;
    private Image titleImage;
    private Text nameText;
    private Text titleText;
    private LightOnDrag lightDrag;
    private Button feedbackButton;

    private int test;


    #region ----------系统生命周期----------
    /// <summary>
    /// Icontype of the previous item in the current GetParen1 or GetParen2 loop, used to decide
    /// where a separator goes.
    /// </summary>
    string lastIcontype;
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = parentGO.GetComponent<SceneUI>();
        nameText = parentGO.transform.Find("TitleImage/LogoutButton/Text").GetComponent<Text>();
        closeButton = parentGO.transform.Find("TitleImage/CloseButton").GetComponent<Button>();
        logoutButton = parentGO.transform.Find("TitleImage/LogoutButton").GetComponent<Button>();
        titleGridObj = parentGO.transform.Find("TitleImage/Mask/Grid").gameObject;
        toolGridObj = parentGO.transform.Find("ToolbarImage/Mask/Grid").gameObject;
        toolGridObj2 = parentGO.transform.Find("ToolbarImage/Mask2/Grid").gameObject;
        mainDic = new Dictionary<string, GameObject>();
        typeDic = new List<string>();
        objList = new List<GameObject>();
        butList = new List<GameObject>();
        projectMessage = gameObject.GetComponent<inputMessage>();
        quitConfirmed = false;
    }

    void Start()
    {
        // Application.Quit goes through OnApplicationQuit, so this button shows the quit hint
        // rather than closing at once while quitConfirmed is false.
        closeButton.onClick.AddListener(delegate
        {
            Application.Quit();
        });

        // With no nickname the button shows the login text and is clickable to open sign-in; after
        // login it shows the nickname and is disabled.
        if (all_project.nickName == null)
        {
            nameText.text = "登录";
            logoutButton.interactable = true;
        }
        else
        {
            nameText.text = all_project.nickName;
            logoutButton.interactable = false;
        }

        logoutButton.onClick.AddListener(delegate
        {
            test_global._a("cyderel.SignIn_op", "active");
        });
        StartScript.TextSize(nameText, 142);
    }
    void Update()
    {
    }
    #endregion

    #region ----------生命周期结束函数----------

    /// <summary>
    /// 应用程序退出时显示退出提示
    /// </summary>
    public void OnApplicationQuit()
    {
        if (!quitConfirmed)
        {
            StartCoroutine(GetQuitHintUI());
            // Cancelling here keeps the player running so the hint coroutine can show its UI.
            Application.CancelQuit();
        }
    }

    /// <summary>
    /// 显示退出提示界面
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetQuitHintUI()
    {
        // Any exception from QuitHintUI.Instance.Init is caught and only logged; the coroutine
        // then waits one frame and ends.
        try
        {
            QuitHintUI.Instance.Init();
        }
        catch
        {
            Debug.Log("还没有保存呢！");
        }
        yield return null;
    }

    #endregion
    /// <summary>
    /// obj is not used; only _iconpath decides which "cyderel." target gets the "active" message.
    /// </summary>
    public void Hidemessage(GameObject obj, string _iconpath)
    {
        test_global._a("cyderel." + _iconpath, "active");
    }

    #region --------------自定义函数 ---------------

    public void GetParen1(List<CreateXml.xmlData> typeList)
    {
        parentGO.SetActive(true);
        parentButtonObj = titleGridObj.transform.Find("FunctionButton").gameObject;
        parentImageObj = titleGridObj.transform.Find("PartingImage").gameObject;
        lastIcontype = string.Empty;
        foreach (var item in typeList)
        {
            // A separator is cloned each time Icontype changes, but not before the first item:
            // types A, A, B give one separator before B. Types A, B, A give two, so groups must be
            // contiguous in the list.
            if (lastIcontype != item.Icontype && lastIcontype != string.Empty)
            {
                GameObject goS = GameObject.Instantiate(parentImageObj);
                goS.SetActive(true);
                goS.GetComponent<Image>().sprite = Resources.Load(imageLoad + "Line", typeof(Sprite)) as Sprite;
                goS.transform.parent = titleGridObj.transform;
                goS.transform.localScale = Vector3.one;
            }

            GameObject go = GameObject.Instantiate(parentButtonObj);
            go.SetActive(true);
            go.GetComponent<Image>().sprite = Resources.Load(imageLoad + item.Iconname, typeof(Sprite)) as Sprite;
            go.transform.parent = titleGridObj.transform;
            // Reparenting through transform.parent keeps the world transform, so the local scale
            // is reset to one to match the grid.
            go.transform.localScale = Vector3.one;
            go.name = item.Iconpath;
            go.AddComponent<TitleTest>();
            go.GetComponent<TitleTest>().titleObj = parentGO.transform.Find("ToolbarImage/TitleImage").gameObject;
            go.GetComponent<TitleTest>().titleName = item.Icontitle;
            //选择
            if (item.Icontype == "操作")
            {
                // The "Position" button starts selected: it is disabled and its target is
                // activated while the bar is being built.
                if (item.Iconname == "Position")
                {
                    go.GetComponent<Button>().interactable = false;
                    test_global._a("cyderel." + go.name, "active");
                }
                // Radio behaviour: a click re-enables every button in butList, activates this
                // target and disables only the clicked button.
                go.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    foreach (var item1 in butList)
                    {
                        item1.GetComponent<Button>().interactable = true;
                    }
                    test_global._a("cyderel." + go.name, "active");
                    go.GetComponent<Button>().interactable = false;
                });
                butList.Add(go);
            }
            else
            {
                // An item with no Iconpath has no target name, so its button stays disabled.
                if (item.Iconpath == string.Empty)
                {
                    go.GetComponent<Button>().interactable = false;
                }
                if (item.Iconname == "Light")
                {
                    // int.Parse throws if Lid is not numeric. lightInt and insertInt are set when
                    // their own item is reached, so they must come before the children that are
                    // compared with them.
                    lightInt = int.Parse(item.Lid);
                }
                if (item.Iconname == "Insert")
                {
                    insertInt = int.Parse(item.Lid);
                }
            }

            lastIcontype = item.Icontype;
            bool hasChild = false;
            // typeDict is keyed by parent Lid; the first match builds every child under this
            // button and stops the search.
            foreach (KeyValuePair<string, List<CreateXml.xmlDataTwo>> item1 in CreateXml.typeDict)
            {
                if (item1.Key == item.Lid)
                {
                    foreach (CreateXml.xmlDataTwo item2 in item1.Value)
                    {
                        Instance.GetChild(item2, go);
                    }
                    hasChild = true;
                    break;
                }
            }

            // This listener is added on top of any radio listener, so "操作" buttons run both in
            // order. A button with children toggles its sub-menu panel; one without children sends
            // its own "active" message.
            go.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!hasChild)
                {
                    Hidemessage(go, go.name);
                }
                else
                {
                    go.transform.Find("Image").gameObject.SetActive(!go.transform.Find("Image").gameObject.activeSelf);
                }
            });
        }
    }
    /// <summary>
    /// Builds the first toolbar the same way as GetParen1 but with no sub-menus, so each non-"操作"
    /// button only sends its own message.
    /// </summary>
    public void GetParen2(List<CreateXml.xmlData> typeList)
    {
        parentButtonObj = toolGridObj.transform.Find("FunctionButton").gameObject;
        parentImageObj = toolGridObj.transform.Find("PartingImage").gameObject;
        lastIcontype = string.Empty;
        foreach (var item in typeList)
        {
            if (lastIcontype != item.Icontype && lastIcontype != string.Empty)
            {
                GameObject goS = GameObject.Instantiate(parentImageObj);
                goS.SetActive(true);
                goS.GetComponent<Image>().sprite = Resources.Load(imageLoad + "Line", typeof(Sprite)) as Sprite;
                goS.transform.parent = toolGridObj.transform;
                goS.transform.localScale = Vector3.one;
            }

            GameObject go = GameObject.Instantiate(parentButtonObj);
            go.SetActive(true);
            go.GetComponent<Image>().sprite = Resources.Load(imageLoad + item.Iconname, typeof(Sprite)) as Sprite;
            go.transform.parent = toolGridObj.transform;
            go.transform.localScale = Vector3.one;
            go.name = item.Iconpath;

            //选择
            if (item.Icontype == "操作")
            {
                if (item.Iconname == "Position")
                {
                    go.GetComponent<Button>().interactable = false;
                    test_global._a("cyderel." + go.name, "active");
                }
                go.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                   
                    foreach (var item1 in butList)
                    {
                        item1.GetComponent<Button>().interactable = true;
                    }
                    test_global._a("cyderel." + go.name, "active");
                    go.GetComponent<Button>().interactable = false;
                });
                butList.Add(go);
            }
            else
            {
                if (item.Iconpath == string.Empty)
                {
                    go.GetComponent<Button>().interactable = false;
                }
                go.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    Hidemessage(go, go.name);
                });
            }
            go.AddComponent<TitleTest>();
            go.GetComponent<TitleTest>().titleObj = parentGO.transform.Find("ToolbarImage/TitleImage").gameObject;
            go.GetComponent<TitleTest>().titleName = item.Icontitle;
            lastIcontype = item.Icontype;
        }
    }

    /// <summary>
    /// Builds the second toolbar with no separators and no radio group; every button sends its own
    /// message, and those with an empty Iconpath are disabled.
    /// </summary>
    public void GetParen3(List<CreateXml.xmlData> typeList)
    {
        parentButtonObj = toolGridObj2.transform.Find("FunctionButton").gameObject;
        foreach (var item in typeList)
        {
            GameObject go = GameObject.Instantiate(parentButtonObj);
            go.SetActive(true);
            go.GetComponent<Image>().sprite = Resources.Load(imageLoad + item.Iconname, typeof(Sprite)) as Sprite;
            go.transform.parent = toolGridObj2.transform;
            go.transform.localScale = Vector3.one;
            go.name = item.Iconpath;
            if (item.Iconpath == string.Empty)
            {
                go.GetComponent<Button>().interactable = false;
            }
            go.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                Hidemessage(go, go.name);
            });
            go.AddComponent<TitleTest>();
            go.GetComponent<TitleTest>().titleObj = parentGO.transform.Find("ToolbarImage/TitleImage").gameObject;
            go.GetComponent<TitleTest>().titleName = item.Icontitle;
        }
    }

    /// <summary>
    /// Clones the child template inside go's "Image" panel and names the clone TIid. How it opens
    /// depends on Iid: the Light item's children get LightOnDrag, the Insert item's children get a
    /// click handler, and any other child gets no click action.
    /// </summary>
    public void GetChild(CreateXml.xmlDataTwo xmlDataTwo, GameObject go)
    {
        //打开TitleTile的子集
        childImageObj = go.transform.Find("Image").gameObject;
        childImageObj.SetActive(true);
        childButtonObj = childImageObj.transform.Find("FunctionButton").gameObject;
        GameObject gos = GameObject.Instantiate(childButtonObj);
        gos.SetActive(true);
        gos.GetComponent<Image>().sprite = Resources.Load(imageLoad + xmlDataTwo.TIconname, typeof(Sprite)) as Sprite;
        gos.transform.parent = childImageObj.transform;
        gos.transform.localScale = Vector3.one;
        gos.name = xmlDataTwo.TIid;
        //打开方式
        if (int.Parse(xmlDataTwo.Iid) == lightInt)
        {
            gos.AddComponent<LightOnDrag>();
        }
        else if (int.Parse(xmlDataTwo.Iid) == insertInt)
        {
            // Clicking sends "active" and then "create" to TIconpath, then hides the sub-menu
            // panel that holds this child.
            gos.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                test_global._a("cyderel." + xmlDataTwo.TIconpath, "active");
                test_global._a("cyderel." + xmlDataTwo.TIconpath, "create");
                gos.transform.parent.gameObject.SetActive(false);
            });
        }
        gos.AddComponent<TitleTest>();
        gos.GetComponent<TitleTest>().titleObj = parentGO.transform.Find("ToolbarImage/TitleImage").gameObject;
        gos.GetComponent<TitleTest>().titleName = xmlDataTwo.TIcontitle;
        // The panel is left hidden after each child is added, so it opens only through the parent
        // button's toggle.
        childImageObj.SetActive(false);
    }

    #endregion
}
