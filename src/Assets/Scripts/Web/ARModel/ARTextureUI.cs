/*
 * Drives an image-editing panel. Awake finds the child controls by name. SetOBJ binds an Image,
 * kept in a static field, and shows its alpha on the slider and the file name from its dataModel
 * image URL in the input box. Slider changes set the image's alpha and show it as a percentage;
 * the delete button hands off to TextEditManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARTextureUI : MonoBehaviour {
    public static ARTextureUI Instance;

    private GameObject parentGO;
    private GameObject imaObj;
    private Text volumeText;
    /// <summary>
    /// Static, so all instances share it; it is null until SetOBJ binds an image.
    /// </summary>
    private static Image ima;

    private Slider volumeSlider;
    private Button deleteButton;
    private Button addBackPathButton;
    private InputField backPathInputField;
    static UnityEngine.Events.UnityAction mh;

    private void Awake()
    {
        parentGO = this.gameObject;

        Instance = GetComponent<ARTextureUI>();

        volumeText = parentGO.transform.Find("VolumeText").GetComponent<Text>();
        volumeSlider = parentGO.transform.Find("VolumeSlider").GetComponent<Slider>();
        deleteButton = parentGO.transform.Find("DeleteButton").GetComponent<Button>();
        addBackPathButton = parentGO.transform.Find("AddBackPathButton").GetComponent<Button>();
        backPathInputField = parentGO.transform.Find("BackPathInputField").GetComponent<InputField>();
    }

    void Start()
    {
        deleteButton.onClick.AddListener(() => {
            TextEditManager.Instance.Delete();
        });

        volumeSlider.onValueChanged.AddListener(var => {
            // A slider change before any image is bound is ignored.
            if(ima != null)
            {
                ima.color = new Color(ima.color.r, ima.color.g, ima.color.b, var);
                // Shows alpha as a whole percent, so 0.5 displays as "50".
                volumeText.text = (var * 100f).ToString("#0");
            }
        });
    }

    void Update()
    {
    }

    public GameObject Create()
    {
        return gameObject;
    }

    //位置插入编辑物体引用并将数据反映到UI上
    public void SetOBJ(GameObject _texture)
    {
        parentGO.SetActive(true);//添加进来先默认激活
        imaObj = _texture;//拷贝物体
        ima = _texture.GetComponent<Image>();//获取组件
        // Assigning the slider fires its listener when the value changes, which rewrites the same
        // alpha and refreshes the percent text.
        volumeSlider.value = ima.color.a;//将值赋给音量的滚动条进行数据回显
        // Backslashes become slashes so the last segment is the file name, for example "a\b/c.png"
        // gives "c.png".
        string[] strs = imaObj.GetComponent<EditObj>().dataModel.imageUrl.Replace(@"\", "/").Split('/');//图片路径进来赋值到输入框

        backPathInputField.text = strs[strs.Length - 1];
        addBackPathButton.onClick.AddListener(() => {
            // The listener reads the static ima at click time, so it acts on whichever image was
            // bound last.
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, ima, backPathInputField,true);
        });
    }
}
