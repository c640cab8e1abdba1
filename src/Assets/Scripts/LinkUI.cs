/*
 * Edits the link settings of one link button in the AR editor. Awake finds the child controls by
 * name, Start wires their events, and SetOBJ picks the button object (textureObj) to edit and
 * loads its entry from ARCompileUI.Instance.linkButDic. Edits to the link and texture fields are
 * then written straight back into that entry, keyed by textureObj. SetData turns a LinkAttribute
 * into an xmlData record for UICreateXml, or deletes the record when the attribute has no object,
 * and GetData fills the fields and button image from a loaded record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Instance is set in Awake to this component, so only the most recently awakened LinkUI is
/// reachable through it.
/// </summary>
public class LinkUI : MonoBehaviour
{
    public static LinkUI Instance;
    public UICreateXml.xmlData uiXmlData; //创建XML文件的结构体实例，包含UI元素的各种属性
    /// <summary>
    /// Also the key into ARCompileUI.Instance.linkButDic; while it is null, or is not a key there,
    /// the input listeners ignore every change.
    /// </summary>
    public GameObject textureObj; //存储按钮纹理图像的GameObject

    private GameObject parentGO; //当前脚本挂载的游戏对象
    private ARCompileUI.LinkAttribute linkAttribute; //ARCompileUI中定义的链接属性结构体实例

    private Button addButtonTexturePathButton; //添加按钮纹理路径的按钮
    private Button openButton; //打开链接按钮
    private Dropdown typeDropdown; //链接类型下拉菜单
    private InputField linkInputField; //链接输入框
    private InputField buttonTextureInputField; //按钮纹理名称输入框

    /// <summary>
    /// Each lookup is by exact child name under this object; if a child is renamed, Find returns
    /// null and the GetComponent call throws.
    /// </summary>
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = this.GetComponent<LinkUI>();
        openButton = parentGO.transform.Find("OpenButton").GetComponent<Button>();
        addButtonTexturePathButton = parentGO.transform.Find("AddButtonTexturePathButton").GetComponent<Button>();
	typeDropdown = parentGO.transform.Find("ActionDropdown").GetComponent<Dropdown>();
	linkInputField = parentGO.transform.Find("LinkInputField").GetComponent<InputField>();
        buttonTextureInputField = parentGO.transform.Find("ButtonTextureInputField").GetComponent<InputField>();
    }
    void Start()
    {
        addButtonTexturePathButton.onClick.AddListener(delegate
        {
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, textureObj.GetComponent<Image>(), buttonTextureInputField, true);//打开选择图标界面
        });

        openButton.onClick.AddListener(delegate
        {
            // The field text is passed as typed, so an empty or malformed link is left for
            // Application.OpenURL to handle.
            Application.OpenURL(linkInputField.text); //尝试打开链接网页
        });

        buttonTextureInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (textureObj != null)
            {
                if (ARCompileUI.Instance.linkButDic.ContainsKey(textureObj) == true)
                {
                    // The placeholder text stores the chosen texture path. SetOBJ resets it to
                    // "Enter text..." and GetData fills it with a path, so the name is only stored
                    // once a path is known.
                    if (buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
                    {
                        ARCompileUI.Instance.linkButDic[textureObj].BackName = var;
                        // BackPath is the placeholder path with the all_project.btn_path prefix
                        // removed after that prefix's slashes become backslashes; with a prefix
                        // root/btn/ and a placeholder root\btn\a.png, BackPath is a.png.
                        ARCompileUI.Instance.linkButDic[textureObj].BackPath = buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                    }
                }
            }
        });

        linkInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (textureObj != null)
            {
                if (ARCompileUI.Instance.linkButDic.ContainsKey(textureObj) == true)
                {
                    // Every keystroke overwrites the stored link, so the entry always holds the
                    // field's current text.
                    ARCompileUI.Instance.linkButDic[textureObj].Path = var;
                }
            }
        });
    }

    void Update()
    {

    }

    public void SetData(ARCompileUI.LinkAttribute key)
    {
        // A null ThisObj means the button no longer exists, so its record named by Type is deleted
        // instead of written.
        if (key.ThisObj == null)
        {
            UICreateXml.CreateInstance().deleteXml(key.Type);
            return;
        }
        uiXmlData = new UICreateXml.xmlData();
        uiXmlData.PhotographToggle = string.Empty;
        uiXmlData.CameraToggle = string.Empty;
        uiXmlData.RestorationToggle = string.Empty;

        // The path is copied only when it is non-empty; otherwise the new record keeps its default
        // ButtonPath.
        if (key.BackPath != string.Empty && key.BackPath != null)
        {
            uiXmlData.ButtonPath = key.BackPath;
        }
        uiXmlData.ChildCount = key.ThisObj.transform.childCount;
        uiXmlData.Name = key.Type; //按钮名称
        uiXmlData.ButtonName = key.BackName; //按钮显示的文本
        uiXmlData.Path = key.Path; //按钮链接
        uiXmlData.Parent = key.ThisObj.transform.parent.name; //父级名称
        uiXmlData.PlayType = true;
        uiXmlData.Position = key.ThisObj.transform.localPosition; //按钮位置
        uiXmlData.Scale = key.ThisObj.transform.localScale; //按钮大小（缩放）
        uiXmlData.SiblingIndex = key.ThisObj.transform.GetSiblingIndex();
        uiXmlData.Size = key.ThisObj.GetComponent<Image>().rectTransform.sizeDelta; //按钮尺寸
        uiXmlData.Type = "link"; //按钮的类型设置为link

        UICreateXml.CreateInstance().UpdateXml(key.Type, uiXmlData, false); //更新XML文件以反映新的链接按钮属性
    }

    /// <summary>
    /// textureObj must already be set, because it is activated here.
    /// </summary>
    public void GetData(UICreateXml.xmlData _uiXmlData)
    {
        uiXmlData = _uiXmlData;
        linkInputField.text = uiXmlData.Path; //设置链接输入框显示链接地址

        buttonTextureInputField.text = uiXmlData.ButtonName; //设置按钮纹理名称输入框显示按钮名称
        textureObj.SetActive(true);
        // Without a stored path, the placeholder and the image keep their previous state.
        if (uiXmlData.ButtonPath != string.Empty && uiXmlData.ButtonPath != null)
        {
            buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = uiXmlData.ButtonPath; //设置按钮纹理名称输入框占位符显示按钮路径
            ARUI.Instance.SetImgae(textureObj.GetComponent<Image>(), uiXmlData.ButtonPath); //为按钮设置纹理图像
        }
    }

    public void SetOBJ(GameObject _textureObj)
    {
        typeDropdown.value = 0;
        textureObj = _textureObj; //设置当前编辑的按钮纹理GameObject

        // The placeholder is reset before the text is assigned. The assignment fires the
        // texture-name listener, which sees "Enter text..." and does not copy the previous
        // button's path into this button's entry.
        buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = "Enter text...";
        // A null name or link shows as an empty field rather than keeping the previous button's
        // text.
        if (ARCompileUI.Instance.linkButDic[_textureObj].BackName != null)
        {
            buttonTextureInputField.text = ARCompileUI.Instance.linkButDic[_textureObj].BackName;
        }
        else
        {
            buttonTextureInputField.text = string.Empty;
        }
        if (ARCompileUI.Instance.linkButDic[_textureObj].Path != null)
        {
            linkInputField.text = ARCompileUI.Instance.linkButDic[_textureObj].Path;
        }
        else
        {
            linkInputField.text = string.Empty;
        }
    }
}
