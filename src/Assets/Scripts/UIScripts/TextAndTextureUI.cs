/*
 * Drives the editing panel for a content object that carries an Image, and links that object to
 * its XML record and its data file. Awake binds every control by its child name under this panel,
 * and Start wires them: the opacity slider rewrites the content object's alpha and copies it into
 * ARCompileUI's textContentDic, and the insert buttons hand off to TextEditManager. SetOBJ picks
 * the object the panel works on, so it must run before the slider has any effect and before
 * GetData, which dereferences contentObj. SetData either writes a "Contenttext" record and saves
 * the content under the object's name, or, when the object is gone, removes the record and its
 * data file.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ARCompileUI;

public class TextAndTextureUI : MonoBehaviour
{

    public static TextAndTextureUI Instance;

    /// <summary>
    /// 调色窗体
    /// </summary>
    private ColorWindow colorWindow;

    /// <summary>
    /// 控制面板
    /// </summary>
    private GameObject parentGO;

    /// <summary>
    /// 文字或面板对象
    /// </summary>
    private GameObject contentObj;

    /// <summary>
    /// 背景对象
    /// </summary>
    private GameObject backObj;

    /// <summary>
    /// 面板按钮
    /// </summary>
    private GameObject photographObj;

    /// <summary>
    /// 播放视频按钮
    /// </summary>
    private GameObject cameraObj;

    /// <summary>
    /// 返回按钮
    /// </summary>
    private GameObject returnObj;

    /// <summary>
    /// 还原按钮
    /// </summary>
    private GameObject restorationObj;

    /// <summary>
    /// 空对象
    /// </summary>
    private GameObject createObj;

    /// <summary>
    /// 透明度内容
    /// </summary>
    private Text volumeText;

    /// <summary>
    /// 背景图
    /// </summary>
    public Image ima;

    /// <summary>
    /// 添加背景链接
    /// </summary>
    public string url;

    /// <summary>
    /// 添加背景按钮
    /// </summary>
    private Button addBackPathButton;

    /// <summary>
    /// 插入按钮
    /// </summary>
    private Button insertionButton;

    /// <summary>
    /// 插入文字按钮
    /// </summary>
    private Button insertionTextButton;

    /// <summary>
    /// 取色按钮
    /// </summary>
    private Button colorButton;

    /// <summary>
    /// 加粗
    /// </summary>
    private Button boldButton;

    /// <summary>
    /// 删除
    /// </summary>
    private Button deleteButton;

    /// <summary>
    /// 斜体
    /// </summary>
    private Button italicButton;

    /// <summary>
    /// 下划线
    /// </summary>
    private Button underlineButton;

    /// <summary>
    /// 透明度
    /// </summary>
    private Slider volumeSlider;

    /// <summary>
    /// 字体
    /// </summary>
    private Dropdown fontDropdown;

    /// <summary>
    /// 字体大小
    /// </summary>
    private Dropdown fontSizeDropdown;

    /// <summary>
    /// 背景的连接
    /// </summary>
    private InputField backPathInputField;

    /// <summary>
    /// 文本的输入框
    /// </summary>
    public InputField contentInputField;

    /// <summary>
    /// XML数据
    /// </summary>
    private UICreateXml.xmlData uiXmlData = null;

    private void Awake()
    {
        // Every lookup below resolves against this panel by exact child name, so renaming a child
        // makes Find return null and the GetComponent call throw.
        parentGO = this.gameObject;
        // Other scripts reach the panel through Instance; each Awake overwrites it, so the most
        // recently awakened panel wins.
        Instance = GetComponent<TextAndTextureUI>();

        volumeText = parentGO.transform.Find("VolumeText").GetComponent<Text>();
        addBackPathButton = parentGO.transform.Find("AddBackPathButton").GetComponent<Button>();
        insertionButton = parentGO.transform.Find("InsertionButton").GetComponent<Button>();
        insertionTextButton = parentGO.transform.Find("InsertionTextButton").GetComponent<Button>();
        colorButton = parentGO.transform.Find("ColorButton").GetComponent<Button>();
        boldButton = parentGO.transform.Find("BoldButton").GetComponent<Button>();
        italicButton = parentGO.transform.Find("ItalicButton").GetComponent<Button>();
        underlineButton = parentGO.transform.Find("UnderlineButton").GetComponent<Button>();
        deleteButton = parentGO.transform.Find("DeleteButton").GetComponent<Button>();
        fontDropdown = parentGO.transform.Find("FontDropdown").GetComponent<Dropdown>();
        fontSizeDropdown = parentGO.transform.Find("FontSizeDropdown").GetComponent<Dropdown>();
        volumeSlider = parentGO.transform.Find("VolumeSlider").GetComponent<Slider>();
        backPathInputField = parentGO.transform.Find("BackPathInputField").GetComponent<InputField>();
        contentInputField = parentGO.transform.Find("ContentInputField").GetComponent<InputField>();
        ima = parentGO.transform.Find("Image").GetComponent<Image>();
        // The background Image stays hidden here; it is only handed to SelectSpritetUI by the
        // add-background button.
        ima.enabled = false;
     

        // The color window is optional: colorWindow is bound only when Canvas has a child named
        // ColorWindow, otherwise it stays null.
        if (null != GameObject.Find("Canvas").transform.Find("ColorWindow"))
        {
            colorWindow = GameObject.Find("Canvas").transform.Find("ColorWindow").GetComponent<ColorWindow>();
        }
    }

    void Start()
    {
        fontDropdown.onValueChanged.AddListener(var =>
        {    
        });

        // Copies each typed value straight into the field's child Text named "Text".
        contentInputField.onValueChanged.AddListener(var =>
        {    
            contentInputField.transform.Find("Text").GetComponent<Text>().text = var;
        });

        fontSizeDropdown.onValueChanged.AddListener(var =>
        {    
            // The selected option's label is parsed as the font size, so "24" gives fontSize 24; a
            // label that isn't an integer makes int.Parse throw.
            contentInputField.transform.Find("Text").GetComponent<Text>().fontSize = int.Parse(fontSizeDropdown.options[var].text);
        });

        addBackPathButton.onClick.AddListener(() =>
        {
            SelectSpritetUI.Instance.SetTexture(null,string.Empty, ima, backPathInputField, true);
        });

        //滑动条的值改变
        volumeSlider.onValueChanged.AddListener(var =>
        {
            // Slider moves are ignored until SetOBJ has supplied a content object.
            if (contentObj != null)
            {
                // Keeps the current RGB and replaces only the alpha with the slider value.
                contentObj.GetComponent<Image>().color = new Color(contentObj.GetComponent<Image>().color.r, contentObj.GetComponent<Image>().color.g, contentObj.GetComponent<Image>().color.b, volumeSlider.value);

                // The percentage is rounded to a whole number by "#0", so a value of 0.456 becomes
                // 45.6 and shows as "46%".
                volumeText.text = (volumeSlider.value * 100).ToString("#0") + "%";

                // Every dictionary entry whose ThisObj is the edited object gets the new alpha as
                // Volume, which SetData later stores as VolumeValue.
                foreach (KeyValuePair<GameObject, ContentTextAttribute> page in ARCompileUI.Instance.textContentDic)
                {
                    if (page.Value.ThisObj == contentObj)
                    {
                        page.Value.Volume = contentObj.GetComponent<Image>().color.a;
                    }
                }
            }
           
        });

        //插入一张图片
        insertionButton.onClick.AddListener(() =>
        {
            // The placeholder holds the chosen file path, and "Enter text..." means nothing was
            // picked, so url is set to null. Otherwise the project root is stripped to leave a
            // relative path: with btn_path "C:/P", the root becomes "C:\P", and "C:\P\img\a.png"
            // turns into "\img\a.png".
            if (backPathInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
            {
                url = backPathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);              
            }
            else
            {
                url = null;
            }
           
            // url is assigned first, so it already reflects the current choice when AddImage runs.
            TextEditManager.Instance.AddImage();
        });

        //插入一个文字
        insertionTextButton.onClick.AddListener(() =>
        {     
            TextEditManager.Instance.AddText();
        });
    }

    public void SetInsertionText()
    {
      
    }

    void Update()
    {
    }

    /// <summary>
    /// 保存东西
    /// </summary>
    /// <param name="key">键</param>
    public void SetData(ContentTextAttribute key)
    {
        // The record is looked up before deleteXml runs, so its Path can still be read afterwards;
        // the file is deleted only when a record with that Name was found.
        if (key.ThisObj == null)
        {
            //数据文件名是XML中这条记录的Path（对象已不在，取不到它的名字）
            UICreateXml.typeXmlData record = UICreateXml.CreateInstance().typeXmlDataList.Find(item => item.XmlDa.Name == key.Type);
            UICreateXml.CreateInstance().deleteXml(key.Type);

            if (record != null)
            {
                System.IO.File.Delete(all_project.btn_path + "/Data/" + record.XmlDa.Path);
            }
        }
        else
        {
            // The three toggle fields are blanked, and the object's name becomes Path, which is
            // also the data file name registered with ARCameraInit and the key TextEditManager
            // saves under.
            uiXmlData = new UICreateXml.xmlData();
            uiXmlData.PhotographToggle = string.Empty;
            uiXmlData.CameraToggle = string.Empty;
            uiXmlData.RestorationToggle = string.Empty;
            uiXmlData.Path = key.ThisObj.name;
            uiXmlData.Name = key.Type;
            uiXmlData.Position = key.ThisObj.transform.localPosition;
            uiXmlData.Scale = key.ThisObj.transform.localScale;
            uiXmlData.SiblingIndex = key.ThisObj.transform.GetSiblingIndex();
            uiXmlData.Size = key.ThisObj.GetComponent<Image>().rectTransform.sizeDelta;
            uiXmlData.Type = "Contenttext";
            uiXmlData.VolumeValue = key.Volume;
            // The record is filed under this panel's GameObject name.
            UICreateXml.CreateInstance().UpdateXml(parentGO.name, uiXmlData, false);

            ARCameraInit.Instance.SetPathList(key.ThisObj.name, "/Data/" + key.ThisObj.name);
            TextEditManager.Instance.Save(key.ThisObj.name);
        }
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    /// <param name="_uiXmlData">保存的数据</param>
    public void GetData(UICreateXml.xmlData _uiXmlData)
    {
        // The object is reset to white with the saved alpha, so any earlier RGB tint is discarded.
        uiXmlData = _uiXmlData;

        contentObj.GetComponent<Image>().color = new Color(1, 1, 1, uiXmlData.VolumeValue);
        ARCameraInit.Instance.SetPathList(uiXmlData.Path, "/Data/" + uiXmlData.Path);
        TextEditManager.Instance.Load(uiXmlData.Path);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// 保存面板按钮的对象
    /// </summary>
    /// <param name="_backObj">背景对象</param>
    /// <param name="_photographObj">面板按钮</param>
    /// <param name="_cameraObj">播放视频按钮</param>
    /// <param name="_returnObj">返回按钮</param>
    /// <param name="_restorationObj">还原按钮</param>
    public void SetButtonObj(GameObject _backObj, GameObject _photographObj, GameObject _cameraObj, GameObject _returnObj, GameObject _restorationObj)
    {      
        backObj = _backObj;

        // The path field shows the background sprite's name, or stays empty when the background
        // has no sprite.
        if (_backObj.GetComponent<Image>().sprite != null)
        {
            backPathInputField.text = _backObj.GetComponent<Image>().sprite.name;
        }
        else
        {
            backPathInputField.text = string.Empty;
        }
        
        photographObj = _photographObj;
        cameraObj = _cameraObj;
        returnObj = _returnObj;
        restorationObj = _restorationObj;
    }

    /// <summary>
    /// 还原默认值
    /// </summary>
    public void Relest()
    {
    }

    /// <summary>
    /// 传入文本对象
    /// </summary>
    /// <param name="_contentObj">文本对象</param>
    public void SetOBJ(GameObject _contentObj)
    {
        contentObj = _contentObj;    
        // When this assignment changes the slider value, Unity fires onValueChanged, which
        // rewrites the alpha, the percentage text and the dictionary Volume.
        volumeSlider.value = contentObj.GetComponent<Image>().color.a;
    }
}
