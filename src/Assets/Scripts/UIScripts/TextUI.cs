/*
 * Drives the panel for a text button object whose settings live in ARCompileUI's textButDic, keyed
 * by the button GameObject. SetOBJ selects the button and fills the fields from its dictionary
 * entry; it must come first, because the click handlers, the texture listener and GetData all use
 * textButtonObj. Edits to the texture field flow back into the entry's BackName and BackPath.
 * SetData turns a TextAttribute into a "text" XML record and saves any linked content through
 * TextEditManager, while GetData restores the transform and texture and then shows the button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static ARCompileUI;

public class TextUI : MonoBehaviour
{
    public static TextUI Instance;

    /// <summary>
    /// 控制面板
    /// </summary>
    private GameObject parentGO;

    /// <summary>
    /// 文字对象
    /// </summary>
    private GameObject textButtonObj;

    /// <summary>
    /// 添加文字按钮
    /// </summary>
    private Button addButtonTextButton;

    /// <summary>
    /// 添加贴图按钮
    /// </summary>
    private Button addButtonTexturePathButton;

    /// <summary>
    /// 文字类型
    /// </summary>
    private Dropdown typeDropdown;

    /// <summary>
    /// 文字输入框
    /// </summary>
    private InputField textInputField;

    /// <summary>
    /// 按钮贴图连接
    /// </summary>
    private InputField buttonTextureInputField;

    /// <summary>
    /// XML数据
    /// </summary>
    private UICreateXml.xmlData uiXmlData = null;

    private void Awake()
    {
        Instance = GetComponent<TextUI>();
        parentGO = this.gameObject;

        addButtonTextButton = parentGO.transform.Find("AddButtonTextButton").GetComponent<Button>();
        addButtonTexturePathButton = parentGO.transform.Find("AddButtonTexturePathButton").GetComponent<Button>();
        textInputField = parentGO.transform.Find("TextInputField").GetComponent<InputField>();
        buttonTextureInputField = parentGO.transform.Find("ButtonTextureInputField").GetComponent<InputField>();
        // The typeDropdown field is bound to the child named "ActionDropdown".
        typeDropdown= parentGO.transform.Find("ActionDropdown").GetComponent<Dropdown>();
    }

    void Start()
    {
        //设置文字
        addButtonTextButton.onClick.AddListener(() =>
        {
            SelectSpritetUI.Instance.SetTextAndTexture(textInputField,textButtonObj);
        });

        //添加贴图
        addButtonTexturePathButton.onClick.AddListener(() =>
        {
            // This needs a button already chosen through SetOBJ; with textButtonObj still null,
            // the GetComponent call throws.
            SelectSpritetUI.Instance.SetTexture(null,string.Empty, textButtonObj.GetComponent<Image>(), buttonTextureInputField, true);
        });

        // BackName and BackPath are updated only when a button is chosen, it has a dictionary
        // entry, and the placeholder holds a real path rather than "Enter text...". BackPath is
        // made relative by stripping the project root, the same way as in the content panel.
        buttonTextureInputField.onValueChanged.AddListener(var =>
        {
            if(textButtonObj != null)
            {
                if (ARCompileUI.Instance.textButDic.ContainsKey(textButtonObj))
                {
                    if (buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
                    {
                        ARCompileUI.Instance.textButDic[textButtonObj].BackName = var;
                        ARCompileUI.Instance.textButDic[textButtonObj].BackPath = buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                    }
                }              
            }        
        });

    }

    void Update()
    {

    }

    /// <summary>
    /// 保存东西
    /// </summary>
    /// <param name="key">键</param>
    public void SetData(TextAttribute key)
    {
        // When the object is gone, only the XML record is removed; no data file is touched here.
        if (key.ThisObj == null)
        {
            UICreateXml.CreateInstance().deleteXml(key.Type);
        }
        else
        {
            uiXmlData = new UICreateXml.xmlData();
            uiXmlData.PhotographToggle = string.Empty;
            uiXmlData.CameraToggle = string.Empty;
            uiXmlData.RestorationToggle = string.Empty;
            uiXmlData.Name = key.Type;
            uiXmlData.ButtonName = key.BackName;

            // ButtonPath keeps its default when BackPath is null or empty.
            if (key.BackPath != string.Empty && key.BackPath != null)
            {
                uiXmlData.ButtonPath = key.BackPath;
            }

            uiXmlData.Position = key.ThisObj.transform.localPosition;
            uiXmlData.Scale = key.ThisObj.transform.localScale;
            uiXmlData.SiblingIndex = key.ThisObj.transform.GetSiblingIndex();
            uiXmlData.Size = key.ThisObj.GetComponent<Image>().rectTransform.sizeDelta;
            uiXmlData.Type = "text";
            uiXmlData.VolumeValue = key.Volume;

            // Path and the saved content exist only when a content object is linked, and the
            // content's name is used as the data file key.
            if(key.ContentObj != null)
            {
                uiXmlData.Path = key.ContentName;
                ARCameraInit.Instance.SetPathList(key.ContentName, "/Data/" + key.ContentName);
                TextEditManager.Instance.Save(key.ContentName);
            }
          
            UICreateXml.CreateInstance().UpdateXml(parentGO.name, uiXmlData, false);
        }


    }

    /// <summary>
    /// 读取数据
    /// </summary>
    /// <param name="_uiXmlData">保存的数据</param>
    public void GetData(UICreateXml.xmlData _uiXmlData)
    {
        uiXmlData = _uiXmlData;
       
        // This fires the change listener while the placeholder still holds whatever SetOBJ left
        // there, because the saved path is written to the placeholder only further below.
        buttonTextureInputField.text = uiXmlData.ButtonName;

        textButtonObj.transform.localPosition = uiXmlData.Position;
        textButtonObj.transform.localScale = uiXmlData.Scale;
        textButtonObj.transform.SetSiblingIndex(uiXmlData.SiblingIndex);
         
        if(uiXmlData.ButtonPath != string.Empty && uiXmlData.ButtonPath != null)
        {
            buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = uiXmlData.ButtonPath;
            // The saved path is shown in the placeholder and also applied to the button's Image
            // through ARUI.
            ARUI.Instance.SetImgae(textButtonObj.GetComponent<Image>(), uiXmlData.ButtonPath);
        }

        // The button is activated only after its transform and image have been restored.
        textButtonObj.SetActive(true);
    }

    /// <summary>
    /// 传入文本对象
    /// </summary>
    /// <param name="_textButtonObj">文本对象</param>
    public void SetOBJ(GameObject _textButtonObj)
    {
        typeDropdown.value = 2;
        textButtonObj = _textButtonObj;

        // The placeholder is reset so the listener can't treat a path left over from the
        // previously selected button as belonging to this one.
        buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = "Enter text...";

        // Indexing throws KeyNotFoundException if the object isn't a key in textButDic.
        if (ARCompileUI.Instance.textButDic[_textButtonObj].BackName != null)
        {
            buttonTextureInputField.text = ARCompileUI.Instance.textButDic[_textButtonObj].BackName;
        }
        else
        {
            buttonTextureInputField.text = string.Empty;
        }
      
        if(ARCompileUI.Instance.textButDic[_textButtonObj].ContentObj != null)
        {
            textInputField.text = ARCompileUI.Instance.textButDic[_textButtonObj].ContentObj.name;
        }
        else
        {
            textInputField.text = string.Empty;
        }

    }
}
