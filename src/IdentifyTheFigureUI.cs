/*
 * Lets the user pick the image to be recognised. The picker gets identifyObj's first material and
 * the path field, and the field's listener and Update push the texture name and path into
 * ARCameraInit.Instance (nameStr and pathStr). SetOBJ binds the panel to an object and fills the
 * field from its texture, falling back to the saved identify data held by UICreateXml.
 */
using UnityEngine;
using UnityEngine.UI;

public class IdentifyTheFigureUI : MonoBehaviour
{
    public static IdentifyTheFigureUI Instance;

    private GameObject parentGO;
    public GameObject identifyObj;
    private InputField pathInputField;
    private Button addButton;
    private RawImage identifyRawImage;
    public UICreateXml.IdentifyData _identifyData;
    void Awake()
    {
        Instance = GetComponent<IdentifyTheFigureUI>();
        parentGO = gameObject;
        pathInputField = parentGO.transform.Find("PathInputField").GetComponent<InputField>();
        addButton = parentGO.transform.Find("AddButton").GetComponent<Button>();
        identifyRawImage = parentGO.transform.Find("IdentifyRawImage").GetComponent<RawImage>();
        // Saved identify data is taken once, in Awake, from the UICreateXml instance.
        _identifyData = UICreateXml.CreateInstance()._identifyData;
    }

    void Start()
    {
        addButton.onClick.AddListener(delegate
        {
            SelectSpritetUI.Instance.SetTexture(identifyObj.GetComponent<MeshRenderer>().materials[0], identifyObj.name, null, pathInputField, true);
        });

        pathInputField.onValueChanged.AddListener(delegate (string var) {

            identifyRawImage.texture= identifyObj.GetComponent<MeshRenderer>().materials[0].mainTexture;

            // The placeholder carries the full chosen path; once it differs from the default, it
            // is stored with every occurrence of all_project.btn_path removed.
            if (pathInputField.transform.Find("Placeholder").GetComponent<Text>().text!= "Enter text...")
            {
                ARCameraInit.Instance.pathStr = pathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
            }
           
            // Any "_textured" suffix is dropped: "cat_textured" gives nameStr "cat".
            ARCameraInit.Instance.nameStr = identifyRawImage.texture.name.Replace("_textured", string.Empty);
        });

       
    }

    void Update()
    {
        // Runs every frame and overwrites pathStr while the field is non-empty, adding "Texture\\"
        // when it is absent: "cat.png" becomes "Texture\\cat.png", and "Texture\\cat.png" is kept.
        if (pathInputField.text!= string.Empty)
        {
            if (pathInputField.text.IndexOf("Texture\\")>=0)
            {
                ARCameraInit.Instance.pathStr = pathInputField.text;
            }
            else
            {
                ARCameraInit.Instance.pathStr = "Texture\\" + pathInputField.text;
            }
           
        }


    }

    public void SetInitValue(GameObject obj)
    {
        identifyRawImage.texture = obj.GetComponent<MeshRenderer>().materials[0].mainTexture;
        if (identifyRawImage.texture != null)
        {
            // A texture whose name is empty apart from the suffix falls back to the saved name,
            // with a placeholder path built from all_project.btn_path.
            if (identifyRawImage.texture.name.Replace("_textured", string.Empty) == string.Empty)
            {
                pathInputField.text = _identifyData.IdentifyTexture_name;
                pathInputField.transform.Find("Placeholder").GetComponent<Text>().text = all_project.btn_path + _identifyData.IdentifyTexture_path;

            }
            else
            {
                pathInputField.text = identifyRawImage.texture.name.Replace("_textured", string.Empty);
            }
        }
    }
    public void Relest()
    {

    }
    public void SetOBJ(GameObject obj)
    {
        identifyObj = obj;
        SetInitValue(obj);
    }

    public GameObject Create()
    {
        return gameObject;
    }
}
