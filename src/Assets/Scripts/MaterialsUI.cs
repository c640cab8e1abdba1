/*
 * Builds one editable panel per material in a scrollable grid and binds its fields to that
 * material. Awake finds the hidden button and detail-panel templates and resets the static list of
 * created panels. Each SetMaterial call clones a fresh button/panel pair through GetPanel, fills
 * it from the material, and adds listeners that write tiling and offset edits straight back to the
 * material. Clicking a panel's button shows or hides its detail panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;//Json

public class MaterialsUI : MonoBehaviour
{
    private GameObject parentGO;
	/// <summary>
	/// Scratch target for float.TryParse that all four input listeners share; each listener reads
	/// it straight after writing it.
	/// </summary>
	private float float_out;
	private int int_out;

    private Text materialNameText;
    private Button closeButton;

    private Button materialButton;
    private Button albedoColorButton;
    private Button metallicColorButton;
    private Button albedoButton;
    private RawImage materialRawImage;
    private RawImage albedoRawImage;
    private RawImage metallicRawImage;
    private InputField tilingXInputField;
    private InputField tilingYInputField;
    private InputField offsetXInputField;
    private InputField offsetYInputField;

    private GameObject buttonObj;
    private GameObject imageObj;
    private GameObject gridPanelObj;

    private Material mat;

    /// <summary>
    /// Each created button/detail pair, in creation order. It is static, so every MaterialsUI sees
    /// one list, and each Awake replaces it with an empty one.
    /// </summary>
    public static List<MaterialObj> materialObjList;
    private void Awake ()
    {
        parentGO = gameObject;
        closeButton = transform.Find("CloseButton").GetComponent<Button>();
        // The button and image under Grid/Panel act as templates that GetPanel clones.
        buttonObj = transform.Find("Grid/Panel/IconButton").gameObject; 
        imageObj = transform.Find("Grid/Panel/Image").gameObject;
        gridPanelObj = transform.Find("Grid/Panel").gameObject;
        materialObjList = new List<MaterialObj>();
    }

    void Start ()
    {
        closeButton.onClick.AddListener(delegate ()
        {
            test_global._a("cyderel.Materials_op","inactive",null);
        });

        albedoButton.onClick.AddListener(delegate ()
        {
        });
    }

	void Update ()
    {
        
    }

    public void GetPanel()
    {
        MaterialObj obj = new MaterialObj();
        // Clones copy the template's active state, so they are switched on below once they have
        // been moved into the grid.
        GameObject button = Instantiate(buttonObj);
        GameObject image = Instantiate(imageObj);
        // Setting transform.parent keeps the world transform, which can leave an odd local scale,
        // so the next two lines reset it to one.
        button.transform.parent = gridPanelObj.transform;
        image.transform.parent = gridPanelObj.transform;
        button.transform.localScale = Vector3.one;
        image.transform.localScale = Vector3.one;
        button.SetActive(true);
        image.SetActive(true);
        obj.GetObj(button, image);
        materialObjList.Add(obj);
        // These fields are overwritten on every call and afterwards point only at the newest
        // clone's controls; SetMaterial reads them right after calling this method.
        materialNameText = button.transform.Find("IconMaterialNameText").GetComponent<Text>();
        materialButton = button.GetComponent<Button>();
        materialRawImage = button.transform.Find("IconMaterialRawImage").GetComponent<RawImage>();

        albedoColorButton = image.transform.Find("AlbedoColorButton").GetComponent<Button>();
        metallicColorButton = image.transform.Find("MetallicColorButton").GetComponent<Button>();
        albedoRawImage = image.transform.Find("AlbedoRawImage").GetComponent<RawImage>();
        albedoButton = albedoRawImage.GetComponent<Button>();
        metallicRawImage = image.transform.Find("MetallicRawImage").GetComponent<RawImage>();
        tilingXInputField = image.transform.Find("TilingXInputField/InputField").GetComponent<InputField>();
        tilingYInputField = image.transform.Find("TilingYInputField/InputField").GetComponent<InputField>();
        offsetXInputField = image.transform.Find("OffsetXInputField/InputField").GetComponent<InputField>();
        offsetYInputField = image.transform.Find("OffsetYInputField/InputField").GetComponent<InputField>();

        // Captures the local image and not a field, so each button toggles only its own detail
        // panel.
        materialButton.onClick.AddListener(delegate ()
        {
            image.SetActive(!image.activeSelf);
        });
    }

    public void SetMaterial(Material _material)
    {
        // Must run first, because the fields set below belong to the clone that it creates.
        GetPanel();
        mat = _material;

        // 图片
        if (_material.mainTexture != null)
        {
            materialRawImage.texture = _material.mainTexture;
            albedoRawImage.texture = _material.mainTexture;
        }
        // 名称
        materialNameText.text = _material.name;
        // 颜色
        albedoRawImage.color = _material.color;
        albedoColorButton.GetComponent<Image>().color = _material.color;
        // 平铺
        tilingXInputField.text = _material.mainTextureScale.x.ToString();
        tilingYInputField.text = _material.mainTextureScale.y.ToString();
        // 偏移
        offsetXInputField.text = _material.mainTextureOffset.x.ToString();
        offsetYInputField.text = _material.mainTextureOffset.y.ToString();

        // 每个材质面板的平铺和偏移只改它自己的材质
        InputField tilingX = tilingXInputField, tilingY = tilingYInputField, offsetX = offsetXInputField, offsetY = offsetYInputField;
        tilingX.onValueChanged.AddListener(delegate(string var)
        {
            // Unparsable text (for example "", "-" or "1.5a") is replaced with the material's
            // current value. Writing the text fires this listener again, this time with parsable
            // text, so the material is set to the value it already holds.
            if (float.TryParse(tilingX.text, out float_out) == true)
            {
                // Only the X component changes; Y is read back from the material so that a
                // concurrent Y edit is kept.
                _material.mainTextureScale = new Vector2(float_out, _material.mainTextureScale.y);
            }
            else
            {
                tilingX.text = _material.mainTextureScale.x.ToString();
            }
        });

        tilingY.onValueChanged.AddListener(delegate (string var)
        {
            if (float.TryParse(tilingY.text, out float_out) == true)
            {
                // Same parse-or-revert pattern as tiling X, changing only the Y scale.
                _material.mainTextureScale = new Vector2(_material.mainTextureScale.x, float_out);
            }
            else
            {
                tilingY.text = _material.mainTextureScale.y.ToString();
            }
        });

        offsetX.onValueChanged.AddListener(delegate (string var)
        {
            if (float.TryParse(offsetX.text, out float_out) == true)
            {
                // Same parse-or-revert pattern, writing only the X offset.
                _material.mainTextureOffset = new Vector2(float_out, _material.mainTextureOffset.y);
            }
            else
            {
                offsetX.text = _material.mainTextureOffset.x.ToString();
            }
        });

        offsetY.onValueChanged.AddListener(delegate (string var)
        {
            if (float.TryParse(offsetY.text, out float_out) == true)
            {
                // Same parse-or-revert pattern, writing only the Y offset.
                _material.mainTextureOffset = new Vector2(_material.mainTextureOffset.x, float_out);
            }
            else
            {
                offsetY.text = _material.mainTextureOffset.y.ToString();
            }
        });
    }

    /// <summary>
    /// Pairs one cloned icon button with its detail panel; GetObj simply stores both.
    /// </summary>
    public class MaterialObj
    {
        public GameObject iconButtonObj;
        public GameObject iconContentObj;

        public MaterialObj()
        {
        }

        public void GetObj(GameObject _iconButtonObj,GameObject _iconContentObj)
        {
            iconButtonObj = _iconButtonObj;
            iconContentObj = _iconContentObj;
        }
    }
}
