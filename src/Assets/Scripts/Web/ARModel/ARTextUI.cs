/*
 * Drives a text-editing panel for an AR text object. Awake finds the child controls by name,
 * fetches an optional ColorWindow, and maps each dropdown option's label to its index. SetOBJ
 * binds a target object, keeps its child Text in a static field, and syncs the dropdowns and input
 * box from it. The listeners added in Start then push each edit to that Text and to the EditObj
 * dataModel. LateUpdate refreshes the bound Text's font texture every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ARTextUI : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so with several instances the last one to wake wins.
    /// </summary>
    public static ARTextUI Instance;

    public Dictionary<string, string> strDic;

    /// <summary>
    /// Indexed by the font dropdown's index, so its order must match the dropdown options and it
    /// needs at least as many entries.
    /// </summary>
    public Font[] fontStr;//存放字体数组

    public GameObject textureObj;

    private GameObject parentGO;

    private ColorWindow colorWindow;

    /// <summary>
    /// Running index used to fill both lookup dictionaries in Awake.
    /// </summary>
    private int typeSum;

    private int sizeSum;

    /// <summary>
    /// Toggled by the bold and italic buttons and combined into one FontStyle by GetFont.
    /// </summary>
    private bool isBold, isItalic;

    /// <summary>
    /// Maps each option label to its index so SetOBJ can select an option from a font name or size.
    /// </summary>
    private Dictionary<string, int> typeDic;                    //字体下拉的字典
    private Dictionary<string, int> sizeDic;

    private Dropdown fontDropdown;                              //字体下拉
    private Dropdown fontSizeDropdown;                          //字号下拉
    /// <summary>
    /// Static, so all instances share the bound Text; it stays null until SetOBJ, and the Start
    /// listeners that use it need SetOBJ to have run first.
    /// </summary>
    private static Text text;
    private Button colorButton;                                 //颜色按钮
    private Button boldButton;                                  //粗体按钮
    private Button italicButton;                                //倾斜按钮
    private Button confirmButton;                               //确认按钮
    private Button underlineButton;                             //下划线按钮

    private InputField contentInputField;                       //内容输入框

    static UnityEngine.Events.UnityAction lv ;

    private void Awake()
    {
        parentGO = this.gameObject;

        Instance = GetComponent<ARTextUI>();

        typeDic = new Dictionary<string, int>();                //实例化字体下拉的字典
        sizeDic = new Dictionary<string, int>();                //实例化字号下拉的字典

        // Children are found by exact name, so renaming one makes the matching GetComponent call
        // throw in Awake.
        fontDropdown = parentGO.transform.Find("FontDropdown").GetComponent<Dropdown>();
        fontSizeDropdown = parentGO.transform.Find("FontSizeDropdown").GetComponent<Dropdown>();
        colorButton = parentGO.transform.Find("ColorButton").GetComponent<Button>();
        boldButton = parentGO.transform.Find("BoldButton").GetComponent<Button>();
        italicButton = parentGO.transform.Find("ItalicButton").GetComponent<Button>();
        confirmButton = parentGO.transform.Find("ConfirmButton").GetComponent<Button>();
        underlineButton = parentGO.transform.Find("UnderlineButton").GetComponent<Button>();
        contentInputField = parentGO.transform.Find("ContentInputField").GetComponent<InputField>();

        // The color window is optional; if it is absent, colorWindow stays null.
        if (null != GameObject.Find("Canvas").transform.Find("ColorWindow") )
        {
            colorWindow = GameObject.Find("Canvas").transform.Find("ColorWindow").GetComponent<ColorWindow>();
        }

        typeSum = 0;                                            //记录下拉字体选项个数初始化为0
        foreach (var option in fontDropdown.options)
        {
            // Dictionary.Add throws on a repeated key, so option labels must be unique; options
            // "A","B" map to 0 and 1.
            typeDic.Add(option.text, typeSum++);              //给字体字典添加键值对
        }

        typeSum = 0;                                            //重复使用 先置为0 
        foreach (var option in fontSizeDropdown.options)
        {
            sizeDic.Add(option.text, typeSum++);              //给字号字典添加键值对
        }
    }

    void Start()
    {
        // Updates the bound Text, then the dataModel on textureObj's own EditObj when there is
        // one.
        contentInputField.onValueChanged.AddListener(var => {

            text.text = var;//文本框内容赋值

            if (null != textureObj.GetComponent<EditObj>())
            {
                textureObj.GetComponent<EditObj>().dataModel.text = var;
            }
        });

        fontDropdown.onValueChanged.AddListener(var => {//字体下拉监听
            text.font = fontStr[fontDropdown.value];
            // Unlike the size listener, this assumes the text's parent carries an EditObj.
            text.transform.parent.GetComponent<EditObj>().dataModel.fontType = fontStr[fontDropdown.value].ToString();

            contentInputField.transform.Find("Text").GetComponent<Text>().font = fontStr[fontDropdown.value];
        });

        fontSizeDropdown.onValueChanged.AddListener(var => {//字号下拉监听
            // Option labels must be integers: "24" sets fontSize 24, while a label like "Large"
            // makes int.Parse throw.
            text.fontSize = int.Parse(fontSizeDropdown.options[var].text);

            if (null != text.transform.parent.GetComponent<EditObj>())
            {
                text.transform.parent.GetComponent<EditObj>().dataModel.fontSize = int.Parse(fontSizeDropdown.options[var].text);
            }
        });

        boldButton.onClick.AddListener(() => {
            isBold = !isBold;//切换加粗状态
            // The sprite suffix is 1 when off and 2 when on, for example Bold2 after turning bold
            // on.
            boldButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/AR/Bold" + (isBold == false ? 1 : 2));
            //设置高亮图片
            SpriteState s = boldButton.spriteState;
            // The highlighted sprite is swapped too, so hovering shows the same state as the
            // normal image.
            s.highlightedSprite = Resources.Load("Texture/AR/Bold" + (isBold == false ? 1 : 2), typeof(Sprite)) as Sprite;
            boldButton.spriteState = s;//最后赋值按钮
            GetFont();
        });

        italicButton.onClick.AddListener(() => {
            isItalic = !isItalic;//切换倾斜状态
            italicButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/AR/Italic" + (isItalic == false ? 1 : 2));
            //设置高亮图片
            SpriteState s = italicButton.spriteState;
            s.highlightedSprite = Resources.Load("Texture/AR/Italic" + (isItalic == false ? 1 : 2), typeof(Sprite)) as Sprite;
            italicButton.spriteState = s;//最后赋值按钮
            GetFont();
        });

        underlineButton.onClick.AddListener(() => {
        });

        confirmButton.onClick.AddListener(() => {
            // Hands the grandparent of textureObj to the attribute panel.
            AttributeUI.Instance.SetARTextAndTexture(textureObj.transform.parent.parent.gameObject);
        });

        colorButton.onClick.AddListener(() => {
            // colorWindow is null when Awake did not find a ColorWindow.
            colorWindow.text = text;
            colorWindow.Open(text);
        });
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        // Skipped until SetOBJ has bound a Text.
        if (text != null)
        {
            text.FontTextureChanged();
        }
    }

    //按钮状态
    public void GetFont()
    {
        // Maps the two flags to one of four styles, for example bold on and italic off gives Bold.
        // Nothing is applied when the parent has no EditObj, so the Text and the dataModel never
        // drift apart.
        if (null != text.transform.parent.GetComponent<EditObj>())
        {
            if (isBold == true && isItalic == false)
            {
                text.fontStyle = FontStyle.Bold;
                text.transform.parent.GetComponent<EditObj>().dataModel.fontStyle = FontStyle.Bold;
            }
            else if (isBold == false && isItalic == true)
            {
                text.fontStyle = FontStyle.Italic;
                text.transform.parent.GetComponent<EditObj>().dataModel.fontStyle = FontStyle.Italic;
            }
            else if (isBold == true && isItalic == true)
            {
                text.fontStyle = FontStyle.BoldAndItalic;
                text.transform.parent.GetComponent<EditObj>().dataModel.fontStyle = FontStyle.BoldAndItalic;
            }
            else
            {
                text.fontStyle = FontStyle.Normal;
                text.transform.parent.GetComponent<EditObj>().dataModel.fontStyle = FontStyle.Normal;
            }
        }
    }

    public GameObject Create()
    {
        // Returns the panel's own GameObject.
        return gameObject;
    }

    //位置插入编辑物体引用并将数据反映到UI上
    public void SetOBJ(GameObject _textObj)
    {
        // parentGO is this GameObject, so this shows the panel itself.
        parentGO.SetActive(true);//添加进来先默认激活
        textureObj = _textObj;//拷贝物体
        text = _textObj.transform.Find("Text").gameObject.GetComponent<Text>();//获取物体上的组件
        // Setting a different index fires the font listener from Start, which writes that font
        // back to the Text and dataModel; an unknown font name leaves the dropdown as it is.
        if (typeDic.ContainsKey(text.font.name))//查看返回的值是否包含在字典中的key里
        {
            fontDropdown.value = typeDic[text.font.name];//将字典中对应的value赋值下拉列表
        }

        // Sizes are matched as strings, so fontSize 24 looks up the key "24".
        if (sizeDic.ContainsKey(text.fontSize.ToString()))
        {
            fontSizeDropdown.value = sizeDic[text.fontSize.ToString()];
        }

        // This assignment fires the content listener, which writes the same string back to the
        // Text.
        contentInputField.text = text.text;
    }
}
