/*
 * Creates textured plane objects by cloning a template scene object, and lets the user choose the
 * texture of the selected object's first material. Create builds the clone, tags it with metadata
 * children, parents it through ParentObj, and then calls SetOBJ, which opens the panel and shows
 * the current texture name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextureUI : MonoBehaviour
{
    public static TextureUI Instance;

    private GameObject parentGO;

    /// <summary>
    /// 空对象
    /// </summary>
    private GameObject createObj;

    /// <summary>
    /// 贴图对象
    /// </summary>
    private GameObject textureObj;

    /// <summary>
    /// 连接
    /// </summary>
    private string path;

    /// <summary>
    /// 输入框
    /// </summary>
    private InputField input;

    /// <summary>
    /// 选择按钮
    /// </summary>
    private Button selectButton;

    private void Awake()
    {
        parentGO = this.gameObject;
        Instance = GetComponent<TextureUI>();
        // The template is looked up once by path; if it isn't in the scene, createObj stays null
        // and Create's Instantiate call throws.
        createObj = GameObject.Find(@"ParentObjcopy/1x1mian.obj");
        selectButton = parentGO.transform.Find("SelectButton").GetComponent<Button>();
        input = parentGO.transform.Find("NameInputField").GetComponent<InputField>();
    }

    void Start()
    {
        //调整贴图
        selectButton.onClick.AddListener(() =>
        {
            // A texture object must already be set by SetOBJ or Create; the first material is
            // handed over, with no Image and a false flag.
            SelectSpritetUI.Instance.SetTexture(textureObj.GetComponent<MeshRenderer>().materials[0],string.Empty, null, input, false);
        });

    }

    void Update()
    {
     
    }

    /// <summary>
    /// 创建贴图
    /// </summary>
    public GameObject Create()
    {
        GameObject _obj = Instantiate(createObj);
        _obj.name = "图片";
        _obj.tag = "Texture";
        _obj.layer = 8;

        // The metadata is stored as the names of inactive child objects in "key:value" form: the
        // template's name as model, needsave true, a fresh GUID as uuid, and synchro false.
        GameObject objmodel = new GameObject();
        objmodel.name = "model:" + createObj.name;
        objmodel.transform.SetParent(_obj.transform);
        objmodel.SetActive(false);

        GameObject objt = new GameObject();
        objt.name = "needsave:" + "true";
        objt.transform.SetParent(_obj.transform);
        objt.SetActive(false);

        GameObject objuuid = new GameObject();
        objuuid.name = "uuid:" + System.Guid.NewGuid().ToString();
        objuuid.transform.SetParent(_obj.transform);
        objuuid.SetActive(false);

        GameObject objsync = new GameObject();
        objsync.name = "synchro:" + "false";
        objsync.transform.SetParent(_obj.transform);
        objsync.SetActive(false);

        _obj.SetActive(true);
        _obj.GetComponent<MeshRenderer>().enabled = true;
        _obj.GetComponent<BoxCollider>().enabled = true;
        // The clone is parented first and then moved to local zero, so it sits at the origin of
        // its new parent.
        ParentObj.Instance.SetParent(null, _obj);
        _obj.transform.localPosition = Vector3.zero;


        SetOBJ(_obj);

        return _obj;
    }

    /// <summary>
    /// 传入贴图对象
    /// </summary>
    /// <param name="_texture">贴图对象</param>
    public void SetOBJ(GameObject _texture)
    {
        parentGO.SetActive(true);
        textureObj = _texture;
        // The displayed name drops "_textured", so "brick_textured" shows as "brick"; the first
        // material must already have a mainTexture.
        input.text = _texture.GetComponent<MeshRenderer>().materials[0].mainTexture.name.Replace("_textured", string.Empty);
    }
}
