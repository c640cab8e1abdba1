/*
 * Edits the text, size, style and color of a bound 3D TextMesh object, and creates new ones from a
 * template. Create clones the template, adds marker child objects and parents it, then binds it
 * through SetOBJ. SetOBJ assigns textObj before it loads the fields, so the field listeners that
 * fire write the object's own values back to it. Update copies the style dropdown to the bound
 * object every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class Text3DUI : MonoBehaviour
{
    public static Text3DUI Instance;
    private GameObject parentGO;
    private InputField contentInputField;
    private InputField sizeInputField;
    private Dropdown fontStyleDropdown;
    private Button colorButton;

    private Button colseButton;
    private Image colorAImage;

    private GameObject createObj, textObj;
    private int sizeint;
    /// <summary>
    /// Static name suffix counter shared by every Text3DUI; the first created object gets 1.
    /// </summary>
    static int sum = 1;
    void Awake()
    {
        parentGO = gameObject;
        Instance = this.GetComponent<Text3DUI>();
        colseButton = parentGO.transform.Find("ColseButton").GetComponent<Button>();
        contentInputField = parentGO.transform.Find("ContentInputField").GetComponent<InputField>();
        fontStyleDropdown = parentGO.transform.Find("FontStyleDropdown").GetComponent<Dropdown>();
        sizeInputField = parentGO.transform.Find("SizeInputField").GetComponent<InputField>();
        colorButton = parentGO.transform.Find("ColorButton").GetComponent<Button>();
        createObj = GameObject.Find("ParentObjcopy/3dtext.txt");
        colorAImage = parentGO.transform.Find("ColorButton/Image").GetComponent<Image>();
        Relest();
    }

    void Start()
    {
        colseButton.onClick.AddListener(delegate ()
       {
           parentGO.SetActive(false);
       });
        contentInputField.onValueChanged.AddListener(delegate (string var)
        {
            if (textObj != null)
            {
                textObj.GetComponent<TextMesh>().text = contentInputField.text;
            }
        });
        sizeInputField.onValueChanged.AddListener(delegate (string var)
        {
            if (textObj != null)
            {
                // An emptied field is set to "1", which fires this listener again and sets
                // fontSize to 1. Non-integer text such as "1.5" fails TryParse and leaves fontSize
                // unchanged.
                if (sizeInputField.text == string.Empty)
                {
                    sizeInputField.text = "1";
                }
                if (int.TryParse(sizeInputField.text, out sizeint))
                {
                    textObj.GetComponent<TextMesh>().fontSize = sizeint;
                }
            }
        });
        colorButton.onClick.AddListener(delegate ()
       {
           test_global._a("cyderel.Color_op", "active", null);
           ColorUI.Instance.SetColor(colorButton.GetComponent<Image>(), colorAImage, textObj, "text", null);
       });
    }

    void Update()
    {
        if (textObj != null)
        {
            // The dropdown index is cast straight to FontStyle (int.GetHashCode returns the int
            // itself), so its options must follow the enum order: Normal 0, Bold 1, Italic 2,
            // BoldAndItalic 3.
            textObj.GetComponent<TextMesh>().fontStyle = (FontStyle)(fontStyleDropdown.value.GetHashCode());
        }
    }

    public void Relest()
    {

    }

    public void SetOBJ(GameObject _text)
    {
        parentGO.SetActive(true);
        textObj = _text;
        contentInputField.text = textObj.GetComponent<TextMesh>().text;
        // Inverse of the mapping in Update: the FontStyle value becomes the dropdown index.
        fontStyleDropdown.value = textObj.GetComponent<TextMesh>().fontStyle.GetHashCode();
        sizeInputField.text = textObj.GetComponent<TextMesh>().fontSize.ToString();
        colorButton.GetComponent<Image>().color = textObj.GetComponent<TextMesh>().color;
    }

    public GameObject Create()
    {
        GameObject newObj = Instantiate(createObj);

        // Same naming, marker-child and parenting steps as SoundUI.Create, without the audio
        // setup.
        newObj.name = GetExml.GetAttribute("3dtext") + sum++;
        GameObject model = new GameObject();
        model.name = "model:" + createObj.name;
        model.transform.SetParent(newObj.transform);

        GameObject needsave = new GameObject();
        needsave.name = "needsave:true";
        needsave.transform.SetParent(newObj.transform);

        GameObject uuid = new GameObject();
        uuid.name = "uuid:" + System.Guid.NewGuid().ToString();

        uuid.transform.SetParent(newObj.transform);

        GameObject synchro = new GameObject();
        synchro.name = "synchro:false";
        synchro.transform.SetParent(newObj.transform);

        newObj.SetActive(true);
        newObj.GetComponent<MeshRenderer>().enabled = true;
        newObj.GetComponent<BoxCollider>().enabled = true;
        ParentObj.Instance.SetParent(null, newObj);
        newObj.transform.localPosition = Vector3.one;
        newObj.transform.localScale = Vector3.one;
        SetOBJ(newObj);
        return newObj;
    }
}
