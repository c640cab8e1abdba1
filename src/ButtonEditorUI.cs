/*
 * Lets the user pick the texture for one of four AR camera buttons and records the chosen path in
 * ARCameraInit. Awake caches the child controls by name. SetButtonObj must then be called to
 * choose the target button before the add button is clicked. When the input field changes, the
 * path is read from its placeholder and saved under the key that the dropdown index selects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEditorUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component, so other scripts can reach the panel through the class.
    /// </summary>
    public static ButtonEditorUI Instance;

    private GameObject parentGO, backObj;
    private Button addTextureButton;
    private Dropdown typeDropdown;
    private InputField texturePathInputField;
    void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<ButtonEditorUI>();
        // The controls are found by child name, so renaming a child makes Awake throw a null
        // reference.
        typeDropdown = parentGO.transform.Find("TypeDropdown").GetComponent<Dropdown>();
        texturePathInputField = parentGO.transform.Find("TexturePathInputField").GetComponent<InputField>();
        addTextureButton = parentGO.transform.Find("AddTextureButton").GetComponent<Button>();
    }

    void Start()
    {
        // backObj stays null until SetButtonObj runs, so a click before that call throws.
        addTextureButton.onClick.AddListener(delegate ()
        {
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, backObj.GetComponent<Image>(), texturePathInputField, true);
        });
        texturePathInputField.onValueChanged.AddListener(delegate (string var) {
            // The "Enter text..." placeholder acts as a marker. SetButtonObj writes it before
            // setting the text, so the change events it triggers are ignored here.
            if (texturePathInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
            {
                // Index 0 is return, 1 restoration, 2 photograph and 3 camera. Any other index
                // stores nothing.
                switch (typeDropdown.value)
                {
                    case 0:
                        // btn_path is turned into backslash form and removed from the placeholder
                        // text. For example, with btn_path "a/b", the text "a\b\x.png" becomes
                        // "\x.png".
                        ARCameraInit.Instance.returnTexturePath = texturePathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                        ARCameraInit.Instance.SetPathList("ReturnButton", ARCameraInit.Instance.returnTexturePath);
                        break;
                    case 1:
                        ARCameraInit.Instance.restorationTexturePath = texturePathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                        ARCameraInit.Instance.SetPathList("RestorationButton", ARCameraInit.Instance.restorationTexturePath);
                        break;
                    case 2:
                        ARCameraInit.Instance.photographTexturePath = texturePathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                        ARCameraInit.Instance.SetPathList("PhotographButton", ARCameraInit.Instance.photographTexturePath);
                        break;
                    case 3:
                        ARCameraInit.Instance.cameraTexturePath = texturePathInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                        ARCameraInit.Instance.SetPathList("CameraButton", ARCameraInit.Instance.cameraTexturePath);
                        break;
                }
            }
            

        });
    }

    void Update()
    {

    }
    public void SetButtonObj(GameObject _backObj)
    {
        backObj = _backObj;
        // Without a sprite, the field is cleared and the marker placeholder is not set.
        if (_backObj.GetComponent<Image>().sprite != null)
        {
            texturePathInputField.transform.Find("Placeholder").GetComponent<Text>().text = "Enter text...";
            // A sprite with an empty name falls back to the values in uiXmlData. ReturnButton and
            // any other name leave the text as it was.
            if (_backObj.GetComponent<Image>().sprite.name != string.Empty)
            {
                texturePathInputField.text = _backObj.GetComponent<Image>().sprite.name;
            }
            else
            {
                switch (_backObj.name)
                {
                    case "RestorationButton":
                        texturePathInputField.text = ARCompileUI.Instance.uiXmlData.RestorationToggle;
                        break;
                    case "PhotographButton":
                        texturePathInputField.text = ARCompileUI.Instance.uiXmlData.PhotographToggle;
                        break;
                    case "CameraButton":
                        texturePathInputField.text = ARCompileUI.Instance.uiXmlData.CameraToggle;
                        break;
                }
            }
        }
        else
        {
            texturePathInputField.text = string.Empty;
        }
    }

    public void Init()
    {

    }

    public void Relest()
    {

    }
    public void SetOBJ(GameObject obj, int _typeInt)
    {
        parentGO.SetActive(true);
        typeDropdown.value = _typeInt;
    }

    public GameObject Create()
    {
        // Shows this panel with the dropdown on type 1 (restoration) and returns its own
        // GameObject.
        SetOBJ(gameObject, 1);
        return gameObject;
    }
}
