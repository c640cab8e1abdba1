/*
 * Edits the AR-state page of a UI builder: it wires the panel's controls, creates link, video,
 * text, music and content-page children on demand, and saves or reloads them through UICreateXml.
 * Start registers the control callbacks, finds the entry typed "AR", and rebuilds its saved
 * children with GetData, which calls the same SetAdd* methods the add button uses. It then binds
 * text buttons to content pages by name. Every child is keyed by its GameObject in a per-kind
 * dictionary and listed in attributeObjList. Delete moves a child to deleteAttributeObjList, and
 * SetData writes the panel, then each live child, then removes the XML entries of deleted ones.
 * SetButtonObj must supply the background and state objects before the slider or the state toggles
 * are used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Singleton-style panel component whose child registries are keyed by the created GameObject; the
/// name prefix of each child (LinkButton, VideoButton, TextButton, MusicButton, ContentImage)
/// decides which dictionary Delete and SetData look it up in.
/// </summary>
public class ARCompileUI : MonoBehaviour
{
    /// <summary>
    /// 单利
    /// </summary>
    public static ARCompileUI Instance;

    /// <summary>
    /// 存储物体唯一编号
    /// </summary>
    public string uuid;

    /// <summary>
    /// 存储当前Ar按钮的xml数据
    /// </summary>
    public UICreateXml.xmlData uiXmlData;

    /// <summary>
    /// Ar状态拍照物体
    /// </summary>
    public GameObject photographObj;

    #region Ui赋值物体

    /// <summary>
    /// Kept as a field rather than a loop local so that Start can test its value after the search
    /// loop ends: it equals the list count only when no "AR" entry was found.
    /// </summary>
    private int i;
    //父物体
    private GameObject parentGO;
    //背景
    private GameObject backObj;
    //相机
    private GameObject cameraObj;
    //返回物体
    private GameObject returnObj;
    //还原
    private GameObject restorationObj;
    //新增标签
    private GameObject createObj;

    //音量
    private Text volumeText;
    //添加按钮
    private Button addButtonButton;
    //图片路径选择按钮
    private Button addBackPathButton;
    //添加文字图片按钮
    private Button addTextAndTextureButton;

    //拍照状态Toggle
    private Toggle photographToggle;
    //相机状态Toggle
    private Toggle cameraToggle;
    //返回状态Toggle
    private Toggle returnToggle;
    //还原状态Toggle
    private Toggle restorationToggle;

    //链接类型状态Toggle
    private Toggle linkToggle;
    //视频类型状态Toggle
    private Toggle videoToggle;
    //文本类型状态Toggle
    private Toggle textToggle;
    //音乐类型状态Toggle
    private Toggle musicToggle;

    //Slider
    private Slider backAlphaSlider;
    //dropdown
    private Dropdown screenDropdown;
    //inputFeild
    private InputField backPathInputField;

    #endregion

    private static UnityAction<int> lk;

    /// <summary>
    /// 存储创建链接按钮的副本
    /// </summary>
    public Dictionary<GameObject, LinkAttribute> linkButDic = new Dictionary<GameObject, LinkAttribute>();

    /// <summary>
    /// 存储创建视频按钮的副本
    /// </summary>
    public Dictionary<GameObject, VideoAttribute> videoButDic = new Dictionary<GameObject, VideoAttribute>();

    /// <summary>
    /// 存储创建文字按钮的副本
    /// </summary>
    public Dictionary<GameObject, TextAttribute> textButDic = new Dictionary<GameObject, TextAttribute>();

    /// <summary>
    /// 存储创建音乐按钮的副本
    /// </summary>
    public Dictionary<GameObject, MusicAttribute> musicButDic = new Dictionary<GameObject, MusicAttribute>();

    /// <summary>
    /// 存储创建文字内容的副本
    /// </summary>
    public Dictionary<GameObject, ContentTextAttribute> textContentDic = new Dictionary<GameObject, ContentTextAttribute>();

    /// <summary>
    /// 删除文字内容时添加到文件中不会直接删除
    /// </summary>
    public Dictionary<GameObject, ContentTextAttribute> deleteTextContentDic = new Dictionary<GameObject, ContentTextAttribute>();

    /// <summary>
    /// 存储属性物体加入层级面板存储其绑定释放物体
    /// </summary>
    private List<GameObject> attributeObjList = new List<GameObject>();
    /// <summary>
    /// 存储从层级移除的物体
    /// </summary>
    private List<GameObject> deleteAttributeObjList = new List<GameObject>();

    /// <summary>
    /// Caches the panel's child controls by exact child name, so renaming any of these children in
    /// the scene makes Find return null and the following GetComponent throw; Instance is set here
    /// in Awake so other scripts can reach it from their Start.
    /// </summary>
    void Awake()
    {
        // parentGO is the object that Relest and SetOBJ hide and show, and its name is the key
        // passed to UpdateXml when saving.
        parentGO = this.gameObject;
        // Returns a component of this type on the same object, so a later Awake of another
        // ARCompileUI replaces the static reference.
        Instance = GetComponent<ARCompileUI>();
        volumeText = parentGO.transform.Find("VolumeText").GetComponent<Text>();
        screenDropdown = parentGO.transform.Find("ScreenDropdown").GetComponent<Dropdown>();
        backPathInputField = parentGO.transform.Find("BackPathInputField").GetComponent<InputField>();
        addButtonButton = parentGO.transform.Find("AddButtonButton").GetComponent<Button>();
        addBackPathButton = parentGO.transform.Find("AddBackPathButton").GetComponent<Button>();
        addTextAndTextureButton = parentGO.transform.Find("AddTextAndTextureButton").GetComponent<Button>();
        // The slider found under the name VolumeSlider is used as the background opacity control;
        // its value is also saved as VolumeValue.
        backAlphaSlider = parentGO.transform.Find("VolumeSlider").GetComponent<Slider>();
        photographToggle = parentGO.transform.Find("PhotographToggle").GetComponent<Toggle>();
        cameraToggle = parentGO.transform.Find("CameraToggle").GetComponent<Toggle>();
        returnToggle = parentGO.transform.Find("ReturnToggle").GetComponent<Toggle>();
        restorationToggle = parentGO.transform.Find("RestorationToggle").GetComponent<Toggle>();
        linkToggle = parentGO.transform.Find("LinkToggle").GetComponent<Toggle>();
        videoToggle = parentGO.transform.Find("VideoToggle").GetComponent<Toggle>();
        textToggle = parentGO.transform.Find("TextToggle").GetComponent<Toggle>();
        musicToggle = parentGO.transform.Find("MusicToggle").GetComponent<Toggle>();
    }

    // Use this for initialization
    void Start()
    {
        //动作类型dropdown点击回调
        screenDropdown.onValueChanged.AddListener((var) =>
        {
        });

        //添加按钮按钮点击回调
        addButtonButton.onClick.AddListener(() =>
        {
            // Adding is ignored once the grid already holds 14 or more children; the cap sits only
            // in this click handler, so the SetAdd* calls made while loading in GetData are not
            // limited by it.
            if(ARUI.Instance.gridObj.transform.childCount >= 14)
            {
                return;
            }
            // Only the first toggle that is on is used, tested in the order link, video, text,
            // music; if none is on, the click adds nothing.
            if (linkToggle.isOn)
            {
                SetAddLinkButton();
            }
            else if (videoToggle.isOn)
            {
                SetAddVideoButton();
            }
            else if (textToggle.isOn)
            {
                SetAddTextButton();
            }
            else if (musicToggle.isOn)
            {
                SetAddMusicButton();
            }
        });

        //添加背景路径按钮点击回调
        addBackPathButton.onClick.AddListener(() =>
        {
            // Hands the background Image and the path input field to the texture picker so that a
            // chosen image can be applied to both; backObj must already be set through
            // SetButtonObj.
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, backObj.GetComponent<Image>(), backPathInputField, true);
        });

        //添加文字图片路径按钮点击回调
        addTextAndTextureButton.onClick.AddListener(() =>
        {
            SetAddContentButton();
        });

        //滑动条调整背景不透明度
        backAlphaSlider.value = 1;
        // The value is set to 1 before this listener is added, so that first assignment does not
        // run the callback, while the later assignment in GetData does.
        backAlphaSlider.onValueChanged.AddListener((var) =>
        {
            // Before SetButtonObj has supplied backObj, slider moves change neither the image
            // alpha nor the percentage text.
            if (backObj != null)
            {
                // Keeps the current RGB and replaces only the alpha with the slider value, so the
                // background's tint survives an opacity change.
                backObj.GetComponent<Image>().color = new Color(backObj.GetComponent<Image>().color.r, backObj.GetComponent<Image>().color.g, backObj.GetComponent<Image>().color.b, var);
                // The format "#0" rounds to a whole number, so a slider value of 0.456 gives 45.6
                // and shows "46%".
                volumeText.text = (var * 100).ToString("#0") + "%";
            }
        });

        #region 状态类型toggle点击回调
        // Each state toggle shows or hides the matching object assigned in SetButtonObj; these
        // objects must be assigned before a toggle changes, or SetActive is called on null.
        photographToggle.onValueChanged.AddListener((var) =>
        {
            photographObj.SetActive(photographToggle.isOn);
        });

        cameraToggle.onValueChanged.AddListener((var) =>
        {
            cameraObj.SetActive(cameraToggle.isOn);
        });

        returnToggle.onValueChanged.AddListener((var) =>
        {
            returnObj.SetActive(returnToggle.isOn);
        });

        restorationToggle.onValueChanged.AddListener((var) =>
        {
            restorationObj.SetActive(restorationToggle.isOn);
        });
        #endregion

        #region 获取数据
        // Looks for the first entry typed "AR"; when it is found, its data becomes uiXmlData, and
        // GetData rebuilds the saved children before the loop breaks.
        for (i = 0; i < UICreateXml.CreateInstance().typeXmlDataList.Count; i++)
        {
            if (UICreateXml.CreateInstance().typeXmlDataList[i].Type == "AR")
            {
                // Set before GetData runs, because GetData reads uiXmlData.VolumeValue to restore
                // the slider.
                uiXmlData = UICreateXml.CreateInstance().typeXmlDataList[i].XmlDa;
                //拿取当前ar状态下的按钮数据
                GetData();
                break;
            }
        }

        // The loop only runs to completion without a break when no "AR" entry exists. In that case
        // i equals the count and the panel starts from an empty xmlData; with 3 entries and none
        // typed "AR", i ends at 3.
        if (i == UICreateXml.CreateInstance().typeXmlDataList.Count)
        {
            uiXmlData = new UICreateXml.xmlData();
        }
        #endregion

        //判断文本按钮是否绑定文本和图片
        foreach (var item in textButDic)
        {
            // Runs after GetData has created both the text buttons and the content pages, so each
            // loaded text button whose ContentName is null or empty stays unbound.
            if (item.Value.ContentName != null && item.Value.ContentName != string.Empty)
            {
                foreach (var item1 in textContentDic)
                {
                    // Matching is by GameObject name, which GetData set to the saved page name; if
                    // several pages share a name, the last one enumerated becomes the bound
                    // ContentObj.
                    if (item.Value.ContentName == item1.Key.name)
                    {
                        item.Value.ContentObj = item1.Key;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 删除当前创建物体
    /// </summary>
    /// <param name="go"></param>
    public void Delete(GameObject go)
    {
        // The object is not destroyed and stays in its kind's dictionary, so SetData can still
        // read its saved Type and delete the XML entry for it.
        deleteAttributeObjList.Add(go);
        attributeObjList.Remove(go);
        // A name starting with a kind's prefix selects that kind; link, video, text and music
        // deletions only clear the matching attribute panel.
        if (go.name.IndexOf("LinkButton") == 0)
        {
            AttributeUI.Instance.SetARButtonLink(null);
        }
        else if (go.name.IndexOf("VideoButton") == 0)
        {
            AttributeUI.Instance.SetARButtonAnimator(null);
        }
        else if (go.name.IndexOf("TextButton") == 0)
        {
            AttributeUI.Instance.SetARButtonText(null);
        }
        else if (go.name.IndexOf("MusicButton") == 0)
        {
            AttributeUI.Instance.SetARButtonAudio(null);
        }
        else if (go.name.IndexOf("ContentImage") == 0)
        {
            // A content page must still be registered in textContentDic, or the lookup throws; it
            // moves to deleteTextContentDic because SetData reads deleted pages from there.
            deleteTextContentDic.Add(go, textContentDic[go]);
            textContentDic.Remove(go);
            // Any live text button bound to the deleted page, compared by name, loses both its
            // ContentName and ContentObj, so the next save does not reference the removed page.
            foreach (var item in attributeObjList)
            {
                if (item.name.IndexOf("TextButton") == 0)
                {
                    // The ternary yields false for an unbound button, so ContentObj.name is only
                    // read when ContentObj is not null.
                    if (textButDic[item].ContentObj != null ? textButDic[item].ContentObj.name == go.name : false)
                    {
                        textButDic[item].ContentName = string.Empty;
                        textButDic[item].ContentObj = null;
                    }
                }
            }
            AttributeUI.Instance.SetARContainer(null);
        }
    }

    /// <summary>
    /// 添加创建链接物体
    /// </summary>
    /// <returns></returns>
    public GameObject SetAddLinkButton()
    {
        // The new button is cloned from the template held by ARUI and placed in ARUI's grid, and
        // SetParent keeps the clone's world transform, so the local scale is reset to one.
        GameObject prefabGameObject = GameObject.Instantiate(ARUI.Instance.linkButton.gameObject);
        prefabGameObject.transform.localScale = Vector3.one;
        // The number comes from the dictionary size, which Delete never reduces: with two links
        // registered, the new one is named LinkButton3.
        prefabGameObject.name = "LinkButton" + (linkButDic.Count + 1);
        LinkAttribute linkAttributeT = new LinkAttribute();
        linkAttributeT.ThisObj = prefabGameObject;
        // The default key is the name followed by the instance ID, for example "LinkButton3" plus
        // the object's ID; GetData replaces it with the saved name so that later deletes hit the
        // stored entry.
        linkAttributeT.Type = prefabGameObject.name + prefabGameObject.GetInstanceID();
        prefabGameObject.transform.SetParent(ARUI.Instance.gridObj.transform);
        // A freshly instantiated object is not yet a key, so the else branch runs, which also
        // lists the button in attributeObjList for SetData and Delete.
        if (linkButDic.ContainsKey(prefabGameObject))
        {
            linkButDic[prefabGameObject] = linkAttributeT;
        }
        else
        {
            linkButDic.Add(prefabGameObject, linkAttributeT);
            attributeObjList.Add(prefabGameObject);
        }
        prefabGameObject.SetActive(true);

        //设置当前属性面板
        AttributeUI.Instance.SetARButtonLink(prefabGameObject);
        //设置层级面板
        HierarchyUI.Instance.ParentObj_ParentObjEvent(prefabGameObject);
        return prefabGameObject;
    }

    /// <summary>
    /// 添加创建视频物体
    /// </summary>
    /// <returns></returns>
    public GameObject SetAddVideoButton()
    {
        GameObject prefabGameObject = GameObject.Instantiate(ARUI.Instance.videoButton.gameObject);
        prefabGameObject.transform.localScale = Vector3.one;
        prefabGameObject.name = "VideoButton" + (videoButDic.Count + 1);
        VideoAttribute videoAttributeT = new VideoAttribute();
        videoAttributeT.ThisObj = prefabGameObject;
        videoAttributeT.Type = prefabGameObject.name + prefabGameObject.GetInstanceID();
        // New video buttons start at full volume; GetData overwrites this with the saved value.
        videoAttributeT.Volume = 1;
        prefabGameObject.transform.SetParent(ARUI.Instance.gridObj.transform);
        if (videoButDic.ContainsKey(prefabGameObject))
        {
            videoButDic[prefabGameObject] = videoAttributeT;
        }
        else
        {
            videoButDic.Add(prefabGameObject, videoAttributeT);
            attributeObjList.Add(prefabGameObject);
        }
        prefabGameObject.SetActive(true);

        //设置当前属性面板
        AttributeUI.Instance.SetARButtonAnimator(prefabGameObject);
        //设置层级面板
        HierarchyUI.Instance.ParentObj_ParentObjEvent(prefabGameObject);
        return prefabGameObject;
    }

    /// <summary>
    /// 添加创建文本物体
    /// </summary>
    /// <returns></returns>
    public GameObject SetAddTextButton()
    {
        GameObject prefabGameObject = GameObject.Instantiate(ARUI.Instance.textButton.gameObject);
        prefabGameObject.transform.localScale = Vector3.one;
        // Text buttons start without ContentName or ContentObj; Delete relies on ContentObj being
        // null for unbound buttons.
        prefabGameObject.name = "TextButton" + (textButDic.Count + 1);
        TextAttribute textAttributeT = new TextAttribute();
        textAttributeT.ThisObj = prefabGameObject;
        textAttributeT.Type = prefabGameObject.name + prefabGameObject.GetInstanceID();
        prefabGameObject.transform.SetParent(ARUI.Instance.gridObj.transform);
        prefabGameObject.SetActive(true);
        if (textButDic.ContainsKey(prefabGameObject))
        {
            textButDic[prefabGameObject] = textAttributeT;
        }
        else
        {
            textButDic.Add(prefabGameObject, textAttributeT);
            attributeObjList.Add(prefabGameObject);
        }
        prefabGameObject.SetActive(true);

        //设置当前属性面板
        AttributeUI.Instance.SetARButtonText(prefabGameObject);
        //设置层级面板
        HierarchyUI.Instance.ParentObj_ParentObjEvent(prefabGameObject);
        return prefabGameObject;
    }

    /// <summary>
    /// 添加创建文字图片物体
    /// </summary>
    /// <returns></returns>
    public GameObject SetAddContentButton()
    {
        #region 隐藏编辑遮罩
        // Hides the edit mask of every EditObj under each existing page's "Content" child before
        // the new page is created, so only the new page appears as the one being edited.
        foreach (var item in textContentDic)
        {
            foreach (Transform item1 in item.Key.transform.Find("Content"))
            {
                if (null != item1.gameObject.GetComponent<EditObj>())
                {
                    item1.gameObject.GetComponent<EditObj>().mask.SetActive(false);
                }
            }
        }
        #endregion

        GameObject prefabGameObject = GameObject.Instantiate(ARUI.Instance.contentImage.gameObject);
        prefabGameObject.transform.localScale = Vector3.one;
        // Counts both live and deleted pages so that a new page does not reuse the name of a page
        // deleted since the last save: 2 live and 1 deleted give ContentImage4.txt.
        prefabGameObject.name = "ContentImage" + (textContentDic.Count + deleteTextContentDic.Count + 1) + ".txt";
        // Loaded pages keep their saved names, so the counted name can collide. With one live page
        // already named ContentImage2.txt and none deleted, the first try is ContentImage2.txt, n
        // starts at 3, and the loop renames the new page to ContentImage3.txt. The new page is not
        // yet in the dictionary, so it never matches itself.
        for (int n = textContentDic.Count + deleteTextContentDic.Count + 2; textContentDic.Keys.Any(k => k.name == prefabGameObject.name); n++)
        {
            prefabGameObject.name = "ContentImage" + n + ".txt";   //打开的工程里的页保留保存时的名字: 新页不取已有页的名字
        }
        // Placed beside the template page at the template's local position, not in the button
        // grid, so pages do not count toward the grid cap.
        prefabGameObject.transform.SetParent(ARUI.Instance.contentImage.transform.parent);
        prefabGameObject.transform.localPosition = ARUI.Instance.contentImage.transform.localPosition;
        // The page is selected in the text editor before it is activated and before it is
        // registered in textContentDic.
        TextEditManager.Instance.SelectContainer(prefabGameObject.GetComponent<TextContainer>());
        prefabGameObject.SetActive(true);
        ContentTextAttribute ContentTextAttributeT = new ContentTextAttribute();
        ContentTextAttributeT.ThisObj = prefabGameObject;
        ContentTextAttributeT.Type = prefabGameObject.name + prefabGameObject.GetInstanceID();
        // BackName starts as the page name; GetData overwrites it with the saved ButtonName.
        ContentTextAttributeT.BackName = prefabGameObject.name;
        ContentTextAttributeT.Volume = 1;
        if (textContentDic.ContainsKey(prefabGameObject))
        {
            textContentDic[prefabGameObject] = ContentTextAttributeT;
        }
        else
        {
            textContentDic.Add(prefabGameObject, ContentTextAttributeT);
            attributeObjList.Add(prefabGameObject);
        }
        // The page is also registered in the text editor's own lists; Delete leaves these lists
        // unchanged.
        TextEditManager.Instance.containerList.Add(prefabGameObject.GetComponent<TextContainer>());
        TextEditManager.Instance.containerGoList.Add(prefabGameObject);

        //设置当前属性面板
        AttributeUI.Instance.SetARTextAndTexture(prefabGameObject);
        //设置层级面板
        HierarchyUI.Instance.ParentObj_ParentObjEvent(prefabGameObject);
        return prefabGameObject;
    }

    /// <summary>
    /// 添加创建音乐物体
    /// </summary>
    /// <returns></returns>
    public GameObject SetAddMusicButton()
    {
        GameObject prefabGameObject = GameObject.Instantiate(ARUI.Instance.musicButton.gameObject);
        prefabGameObject.transform.localScale = Vector3.one;
        prefabGameObject.name = "MusicButton" + (musicButDic.Count + 1);
        MusicAttribute musicAttributeT = new MusicAttribute();
        musicAttributeT.ThisObj = prefabGameObject;
        musicAttributeT.Type = prefabGameObject.name + prefabGameObject.GetInstanceID();
        musicAttributeT.Volume = 1;
        prefabGameObject.transform.SetParent(ARUI.Instance.gridObj.transform);
        if (musicButDic.ContainsKey(prefabGameObject))
        {
            musicButDic[prefabGameObject] = musicAttributeT;
        }
        else
        {
            musicButDic.Add(prefabGameObject, musicAttributeT);
            attributeObjList.Add(prefabGameObject);
        }
        prefabGameObject.SetActive(true);

        //设置当前属性面板
        AttributeUI.Instance.SetARButtonAudio(prefabGameObject);
        //设置层级面板
        HierarchyUI.Instance.ParentObj_ParentObjEvent(prefabGameObject);
        return prefabGameObject;
    }

    /// <summary>
    /// 保存XMl数据
    /// </summary>
    public void SetData()
    {
        // The path is taken from the placeholder text, and only when it differs from the default
        // "Enter text..." string; otherwise the previously stored ButtonPath is kept.
        if (backPathInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
        {
            // Strips the project button folder, with its slashes turned into backslashes, and then
            // any "_textured" marker: a placeholder made of that folder followed by
            // bg_textured.png is stored as bg.png.
            uiXmlData.ButtonPath = backPathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), "");
            uiXmlData.ButtonPath = uiXmlData.ButtonPath.Replace("_textured", "");
        }
        uiXmlData.Name = parentGO.name;
        uiXmlData.Uuid = uuid;
        // Each enabled state toggle stores the matching texture path from ARCameraInit, and a
        // disabled one stores an empty string.
        if (photographToggle.isOn)
        {
            uiXmlData.PhotographToggle = ARCameraInit.Instance.photographTexturePath;
        }
        else
        {
            uiXmlData.PhotographToggle = string.Empty;
        }
        if (cameraToggle.isOn)
        {
            uiXmlData.CameraToggle = ARCameraInit.Instance.cameraTexturePath;
        }
        else
        {
            uiXmlData.CameraToggle = string.Empty;
        }
        if (restorationToggle.isOn)
        {
            uiXmlData.RestorationToggle = ARCameraInit.Instance.restorationTexturePath;
        }
        else
        {
            uiXmlData.RestorationToggle = string.Empty;
        }
        uiXmlData.Position = this.gameObject.transform.localPosition;
        uiXmlData.Scale = this.gameObject.transform.localScale;
        // The stored index is that of this object's parent within its own parent, not of this
        // object itself.
        uiXmlData.SiblingIndex = this.gameObject.transform.parent.GetSiblingIndex();
        uiXmlData.Size = this.gameObject.GetComponent<Image>().rectTransform.sizeDelta;
        uiXmlData.Type = "AR";
        uiXmlData.VolumeValue = backAlphaSlider.value;
        // The panel's own entry is written under the object's name before the children, each of
        // which is then saved through its own panel.
        UICreateXml.CreateInstance().UpdateXml(parentGO.name, uiXmlData, false);
        //处理子物体Uixml数据
        foreach (var item in attributeObjList)
        {
            if (item.name.IndexOf("LinkButton") == 0)
            {
                LinkUI.Instance.SetData(linkButDic[item]);
            }
            else if (item.name.IndexOf("VideoButton") == 0)
            {
                AnimatorUI.Instance.SetData(videoButDic[item]);
            }
            else if (item.name.IndexOf("TextButton") == 0)
            {
                TextUI.Instance.SetData(textButDic[item]);
            }
            else if (item.name.IndexOf("MusicButton") == 0)
            {
                AudioUI.Instance.SetData(musicButDic[item]);
            }
            else if (item.name.IndexOf("ContentImage") == 0)
            {
                TextAndTextureUI.Instance.SetData(textContentDic[item]);
            }
        }
        // Deleted children are processed after the live ones, and each still resolves through its
        // kind's dictionary, because Delete only moves content pages out of textContentDic.
        foreach (var item in deleteAttributeObjList)
        {
            if (item.name.IndexOf("LinkButton") == 0)
            {
                UICreateXml.CreateInstance().deleteXml(linkButDic[item].Type);
            }
            else if (item.name.IndexOf("VideoButton") == 0)
            {
                UICreateXml.CreateInstance().deleteXml(videoButDic[item].Type);
            }
            else if (item.name.IndexOf("TextButton") == 0)
            {
                UICreateXml.CreateInstance().deleteXml(textButDic[item].Type);
            }
            else if (item.name.IndexOf("MusicButton") == 0)
            {
                UICreateXml.CreateInstance().deleteXml(musicButDic[item].Type);
            }
            else if (item.name.IndexOf("ContentImage") == 0)
            {
                // A failure while looking up or deleting a removed page's entry is logged instead
                // of stopping the loop, so the remaining deletions still run.
                try
                {
                    UICreateXml.CreateInstance().deleteXml(deleteTextContentDic[item].Type);
                }
                catch
                {
                    Debug.Log("Content文件为空！");
                }
            }
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public void GetData()
    {
        // Builds a file URL from the project button folder, with backslashes, followed by the
        // identify texture path that UICreateXml holds.
        ARUI.Instance.identifyStr = "file://" + all_project.btn_path.Replace("/", "\\") + UICreateXml.CreateInstance()._identifyData.IdentifyTexture_path;
        // The listener is already registered, so this also applies the saved opacity to backObj
        // when backObj is set.
        backAlphaSlider.value = uiXmlData.VolumeValue;
        // Walks every entry in the list and rebuilds one child for each of the five known type
        // strings; entries of any other type, such as "AR", are skipped.
        foreach (var item in UICreateXml.CreateInstance().typeXmlDataList)
        {
            if (item.Type == "link")
            {
                // The SetAdd call registers the button and opens its panel with default values;
                // the saved sibling order and fields then overwrite those defaults.
                GameObject linkButton = SetAddLinkButton();
                linkButton.transform.SetSiblingIndex(item.XmlDa.SiblingIndex);
                linkButDic[linkButton].BackName = item.XmlDa.ButtonName;
                linkButDic[linkButton].BackPath = item.XmlDa.ButtonPath;
                linkButDic[linkButton].Path = item.XmlDa.Path;
                // Type is replaced by the saved Name, so a later Delete and SetData call deleteXml
                // with the stored key rather than a new instance-based one.
                linkButDic[linkButton].Type = item.XmlDa.Name;
                //设置当前属性面板
                AttributeUI.Instance.SetARButtonLink(linkButton);
                // The attribute panel is pointed at this button again before the panel's GetData
                // loads the remaining saved values.
                LinkUI.Instance.GetData(item.XmlDa);
            }
            else if (item.Type == "video")
            {
                GameObject videoButton = SetAddVideoButton();
                videoButton.transform.SetSiblingIndex(item.XmlDa.SiblingIndex);
                videoButDic[videoButton].BackName = item.XmlDa.ButtonName;
                videoButDic[videoButton].BackPath = item.XmlDa.ButtonPath;
                videoButDic[videoButton].Volume = item.XmlDa.VolumeValue;
                videoButDic[videoButton].Path = item.XmlDa.Path;
                videoButDic[videoButton].Type = item.XmlDa.Name;
                //设置当前属性面板
                AttributeUI.Instance.SetARButtonAnimator(videoButton);
                AnimatorUI.Instance.GetData(item.XmlDa);
            }
            else if (item.Type == "text")
            {
                GameObject textButton = SetAddTextButton();
                textButton.transform.SetSiblingIndex(item.XmlDa.SiblingIndex);
                textButDic[textButton].BackName = item.XmlDa.ButtonName;
                textButDic[textButton].BackPath = item.XmlDa.ButtonPath;
                textButDic[textButton].Volume = item.XmlDa.VolumeValue;
                textButDic[textButton].Type = item.XmlDa.Name;
                // A saved Path that is null or empty leaves ContentName unset, so Start binds no
                // page to this button.
                if (item.XmlDa.Path != string.Empty && item.XmlDa.Path != null)
                {
                    textButDic[textButton].ContentName = item.XmlDa.Path;
                }
                //设置当前属性面板
                AttributeUI.Instance.SetARButtonText(textButton);
                TextUI.Instance.GetData(item.XmlDa);
            }
            else if (item.Type == "Contenttext")
            {
                GameObject textImageButton = SetAddContentButton();
                // Replaces the generated name with the saved page name, because text buttons store
                // that name and Start matches pages by it.
                textImageButton.name = item.XmlDa.Path;   //保存时的页名, 文本按钮按它绑定
                textImageButton.transform.SetSiblingIndex(item.XmlDa.SiblingIndex);
                textContentDic[textImageButton].BackName = item.XmlDa.ButtonName;
                textContentDic[textImageButton].Volume = item.XmlDa.VolumeValue;
                textContentDic[textImageButton].Type = item.XmlDa.Name;
                // The page background is reset to white, with the saved VolumeValue used as its
                // alpha.
                textContentDic[textImageButton].ThisObj.GetComponent<Image>().color = new Color(1, 1, 1, item.XmlDa.VolumeValue);
                //设置当前属性面板
                AttributeUI.Instance.SetARTextAndTexture(textImageButton);
                TextAndTextureUI.Instance.GetData(item.XmlDa);
            }
            else if (item.Type == "audio")
            {
                GameObject audioButton = SetAddMusicButton();
                audioButton.transform.SetSiblingIndex(item.XmlDa.SiblingIndex);
                musicButDic[audioButton].BackName = item.XmlDa.ButtonName;
                musicButDic[audioButton].BackPath = item.XmlDa.ButtonPath;
                musicButDic[audioButton].Volume = item.XmlDa.VolumeValue;
                musicButDic[audioButton].Path = item.XmlDa.Path;
                musicButDic[audioButton].Type = item.XmlDa.Name;
                //设置当前属性面板
                AttributeUI.Instance.SetARButtonAudio(audioButton);
                AudioUI.Instance.GetData(item.XmlDa);
            }
        }
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    public void Init()
    {

    }

    /// <summary>
    /// 设置ui物体值
    /// </summary>
    /// <param name="_backObj"></param>
    /// <param name="_photographObj"></param>
    /// <param name="_cameraObj"></param>
    /// <param name="_returnObj"></param>
    /// <param name="_restorationObj"></param>
    public void SetButtonObj(GameObject _backObj, GameObject _photographObj, GameObject _cameraObj, GameObject _returnObj, GameObject _restorationObj)
    {
        //赋值
        backObj = _backObj;
        // The input field shows the sprite's name when a named sprite is present; with no sprite,
        // or one with an empty name, it falls back to the identify texture name.
        if (_backObj.GetComponent<Image>().sprite != null)
        {
            if (_backObj.GetComponent<Image>().sprite.name != string.Empty)
            {
                backPathInputField.text = _backObj.GetComponent<Image>().sprite.name;
            }
            else
            {
                backPathInputField.text = ARCameraInit.Instance._identifyData.IdentifyTexture_name;
            }
        }
        else
        {
            backPathInputField.text = ARCameraInit.Instance._identifyData.IdentifyTexture_name;
        }
        photographObj = _photographObj;
        cameraObj = _cameraObj;
        returnObj = _returnObj;
        restorationObj = _restorationObj;
        // Setting isOn to a different value fires the listeners from Start, which only call
        // SetActive with the same state the object already has.
        photographToggle.isOn = photographObj.activeSelf;
        cameraToggle.isOn = cameraObj.activeSelf;
        returnToggle.isOn = returnObj.activeSelf;
        restorationToggle.isOn = restorationObj.activeSelf;
    }

    /// <summary>
    /// 禁用物体
    /// </summary>
    public void Relest()
    {
        // Hides the panel object; the registries and the unsaved state stay in memory.
        parentGO.SetActive(false);
    }

    /// <summary>
    /// 激活物体
    /// </summary>
    /// <param name="obj"></param>
    public void SetOBJ(GameObject obj)
    {
        // Activates this panel's own object; obj is not read.
        parentGO.SetActive(true);
    }


    /// <summary>
    /// 创建按钮
    /// </summary>
    public GameObject Create()
    {
        // Shows the panel and returns its own object.
        SetOBJ(this.gameObject);
        return this.gameObject;
    }

    /// <summary>
    /// Attribute record for a link button. Type is the XML key passed to deleteXml, ThisObj is the
    /// button, and BackName, BackPath and Path come from the saved ButtonName, ButtonPath and Path.
    /// </summary>
    public class LinkAttribute
    {
        private string path;

        private GameObject thisObj;

        private string type;

        private string backPath;

        private string backName;

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public GameObject ThisObj
        {
            get
            {
                return thisObj;
            }

            set
            {
                thisObj = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public string BackPath
        {
            get
            {
                return backPath;
            }

            set
            {
                backPath = value;
            }
        }

        public string BackName
        {
            get
            {
                return backName;
            }

            set
            {
                backName = value;
            }
        }
    }

    /// <summary>
    /// Attribute record for a video button. Volume is set to 1 on creation and taken from
    /// VolumeValue on load; the other fields follow LinkAttribute.
    /// </summary>
    public class VideoAttribute
    {
        private string path;

        private GameObject thisObj;

        private string type;

        private float volume;

        private string backPath;

        private string backName;

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public GameObject ThisObj
        {
            get
            {
                return thisObj;
            }

            set
            {
                thisObj = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public float Volume
        {
            get
            {
                return volume;
            }

            set
            {
                volume = value;
            }
        }

        public string BackPath
        {
            get
            {
                return backPath;
            }

            set
            {
                backPath = value;
            }
        }

        public string BackName
        {
            get
            {
                return backName;
            }

            set
            {
                backName = value;
            }
        }
    }

    /// <summary>
    /// Attribute record for a text button. ContentName holds the name of the bound content page as
    /// saved in Path, and ContentObj holds the page object that Start or Delete resolves from or
    /// clears for that name.
    /// </summary>
    public class TextAttribute
    {
        private GameObject thisObj;

        private string type;

        private float volume;

        private string backName;

        private string backPath;

        private string contentName;

        private GameObject contentObj;

        public GameObject ThisObj
        {
            get
            {
                return thisObj;
            }

            set
            {
                thisObj = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public float Volume
        {
            get
            {
                return volume;
            }

            set
            {
                volume = value;
            }
        }

        public string BackName
        {
            get
            {
                return backName;
            }

            set
            {
                backName = value;
            }
        }

        public string BackPath
        {
            get
            {
                return backPath;
            }

            set
            {
                backPath = value;
            }
        }

        public string ContentName
        {
            get
            {
                return contentName;
            }

            set
            {
                contentName = value;
            }
        }

        public GameObject ContentObj
        {
            get
            {
                return contentObj;
            }

            set
            {
                contentObj = value;
            }
        }
    }

    /// <summary>
    /// Attribute record for a content page, which has no Path or BackPath. Volume holds the opacity
    /// that GetData also applies as the page's alpha.
    /// </summary>
    public class ContentTextAttribute
    {
        private GameObject thisObj;

        private string type;

        private float volume;

        private string backName;

        public GameObject ThisObj
        {
            get
            {
                return thisObj;
            }

            set
            {
                thisObj = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public float Volume
        {
            get
            {
                return volume;
            }

            set
            {
                volume = value;
            }
        }

        public string BackName
        {
            get
            {
                return backName;
            }

            set
            {
                backName = value;
            }
        }
    }

    /// <summary>
    /// Attribute record for a music button, filled in the same way as VideoAttribute.
    /// </summary>
    public class MusicAttribute
    {
        private string path;

        private GameObject thisObj;

        private string type;

        private float volume;

        private string backPath;

        private string backName;

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public GameObject ThisObj
        {
            get
            {
                return thisObj;
            }

            set
            {
                thisObj = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public float Volume
        {
            get
            {
                return volume;
            }

            set
            {
                volume = value;
            }
        }

        public string BackPath
        {
            get
            {
                return backPath;
            }

            set
            {
                backPath = value;
            }
        }

        public string BackName
        {
            get
            {
                return backName;
            }

            set
            {
                backName = value;
            }
        }
    }

}
