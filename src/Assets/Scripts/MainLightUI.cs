/*
 * Shows a panel that edits a Unity Light. The Light sits on lightObj, the child named LightObj of
 * the object passed to SetOBJ. Awake finds every control by path, hides the property rows and
 * deactivates the panel. Start registers listeners that keep each slider and its input field in
 * step and push the value into the Light. SetOBJ chooses SetDirectionalLight, SetPointLight or
 * SetSpotLight from the light's type; each of those shows the rows that type uses and calls
 * LightInIt. LightInIt copies the Light's current values into the controls and fills lightObjList
 * with lightObj's siblings, which SetType and the range and angle listeners then show or rescale
 * by position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainLightUI : MonoBehaviour
{
    public static bool isInput_result;
    public static MainLightUI Instance;
    /// <summary>
    /// Scratch output for every TryParse in this class. Each handler writes it before reading it,
    /// so no value carries over between handlers.
    /// </summary>
    private float float_result;
    private int int_result;
    private GameObject parentGO;
    /// <summary>
    /// The children of lightObj's parent, collected by LightInIt. Entries are addressed by position
    /// (1, 2, 4, 5, 6), so the order of the children under that parent matters.
    /// </summary>
    private List<GameObject> lightObjList;
    private Slider spotAngleSlider, intensitySlider, bounceIntensitySlider, strengthSlider, biasSlider, normalBiasSlider, nearPlaneSlider;
    private Button colorButton;
    private Image colorAImage;
    private Dropdown typeDropdown, shadowTypeDropdown;

    private InputField rangeInputField, spotAngleInputField, intensityInputField, bounceIntensityInputField, strengthInputField, biasInputField, normalBiasInputField, nearPlaneInputField;
    /// <summary>
    /// Each *TextObj is a property row holding its slider and/or field; shadowsTypeObj groups the
    /// strength, bias, normal bias and near plane rows.
    /// </summary>
    private GameObject typeTextObj, rangeTextObj, spotAngleTextObj, colorTextObj, intensityTextObj, bounceIntensityTextObj, shadowTypeTextObj, shadowsTypeObj, lightObj, lightObjParent;

    /// <summary>
    /// Every row except ColorText starts hidden and the whole panel is deactivated, so nothing
    /// shows until a Set*Light method turns rows back on.
    /// </summary>
    void Awake()
    {
        parentGO = this.gameObject;
        isInput_result = true;
        lightObjList = new List<GameObject>();
        colorButton = parentGO.transform.Find("Panel/Grid/ColorText/ColorButton").GetComponent<Button>();
        colorAImage = parentGO.transform.Find("Panel/Grid/ColorText/ColorButton/ABack/Image").GetComponent<Image>();

        typeTextObj = parentGO.transform.Find("Panel/Grid/TypeText").gameObject;
        typeDropdown = parentGO.transform.Find("Panel/Grid/TypeText/TypeDropdown").GetComponent<Dropdown>();
        typeTextObj.SetActive(false);

        colorTextObj = parentGO.transform.Find("Panel/Grid/ColorText").gameObject;

        rangeTextObj = parentGO.transform.Find("Panel/Grid/RangeText").gameObject;
        rangeInputField = parentGO.transform.Find("Panel/Grid/RangeText/InputField").GetComponent<InputField>();
        rangeTextObj.SetActive(false);

        spotAngleSlider = parentGO.transform.Find("Panel/Grid/SpotAngleText/SpotAngleSlider").GetComponent<Slider>();
        spotAngleInputField = parentGO.transform.Find("Panel/Grid/SpotAngleText/SpotAngleInputField").GetComponent<InputField>();
        spotAngleTextObj = parentGO.transform.Find("Panel/Grid/SpotAngleText").gameObject;
        spotAngleTextObj.SetActive(false);


        intensitySlider = parentGO.transform.Find("Panel/Grid/IntensityText/IntensitySlider").GetComponent<Slider>();
        intensityInputField = parentGO.transform.Find("Panel/Grid/IntensityText/IntensityInputField").GetComponent<InputField>();
        intensityTextObj = parentGO.transform.Find("Panel/Grid/IntensityText").gameObject;
        intensityTextObj.SetActive(false);

        bounceIntensitySlider = parentGO.transform.Find("Panel/Grid/BounceIntensityText/BounceIntensitySlider").GetComponent<Slider>();
        bounceIntensityInputField = parentGO.transform.Find("Panel/Grid/BounceIntensityText/BounceIntensityInputField").GetComponent<InputField>();
        bounceIntensityTextObj = parentGO.transform.Find("Panel/Grid/BounceIntensityText").gameObject;
        bounceIntensityTextObj.SetActive(false);

        strengthSlider = parentGO.transform.Find("Panel/Grid/ShadowsType/StrengthText/StrengthSlider").GetComponent<Slider>();
        strengthInputField = parentGO.transform.Find("Panel/Grid/ShadowsType/StrengthText/StrengthInputField").GetComponent<InputField>();
        biasSlider = parentGO.transform.Find("Panel/Grid/ShadowsType/BiasText/BiasSlider").GetComponent<Slider>();
        biasInputField = parentGO.transform.Find("Panel/Grid/ShadowsType/BiasText/BiasInputField").GetComponent<InputField>();
        normalBiasSlider = parentGO.transform.Find("Panel/Grid/ShadowsType/NormalBiasText/NormalBiasSlider").GetComponent<Slider>();
        normalBiasInputField = parentGO.transform.Find("Panel/Grid/ShadowsType/NormalBiasText/NormalBiasInputField").GetComponent<InputField>();
        nearPlaneSlider = parentGO.transform.Find("Panel/Grid/ShadowsType/NearPlaneText/NearPlaneSlider").GetComponent<Slider>();
        nearPlaneInputField = parentGO.transform.Find("Panel/Grid/ShadowsType/NearPlaneText/NearPlaneInputField").GetComponent<InputField>();
        shadowTypeDropdown = parentGO.transform.Find("Panel/Grid/ShadowTypeText/ShadowTypeDropdown").GetComponent<Dropdown>();
        shadowTypeTextObj = parentGO.transform.Find("Panel/Grid/ShadowTypeText").gameObject;
        shadowTypeTextObj.SetActive(false);
        shadowsTypeObj = parentGO.transform.Find("Panel/Grid/ShadowsType").gameObject;
        shadowsTypeObj.SetActive(false);


        // Instance is assigned only after all lookups succeed, so a missing child leaves it unset.
        Instance = parentGO.GetComponent<MainLightUI>();

        Relest();

        parentGO.SetActive(false);
    }
    /// <summary>
    /// Each slider and field pair follows one pattern. The slider maps 0..1 onto a fixed factor and
    /// writes the result into the field. The field parses its text, sets the slider to the value
    /// divided by that factor, and writes the value into the Light. Setting one control fires the
    /// other's listener, so an edit in either updates both controls and the Light. None of these
    /// listeners checks lightObj, so the panel expects a light to be selected before any control
    /// changes.
    /// </summary>
    void Start()
    {
        typeDropdown.onValueChanged.AddListener(delegate(int var)
        {
            // The int argument is ignored; the dropdown's own value is read instead.
            SetType(typeDropdown.value);
        });

        rangeInputField.onValueChanged.AddListener(delegate(string var)
        {
            // Only text that parses changes the range; any other text stays in the field and the
            // Light keeps its old range.
            if (float.TryParse(rangeInputField.text, out float_result))
            {
                lightObj.GetComponent<Light>().range = float_result;
                if (lightObjList.Count >= 5)
                {
                    // Entry 1 is scaled evenly to 2.2 times the range; a range of 5 gives a scale
                    // of 11 on every axis.
                    lightObjList[1].transform.localScale = new Vector3(lightObj.GetComponent<Light>().range * 2.2f, lightObj.GetComponent<Light>().range * 2.2f, lightObj.GetComponent<Light>().range * 2.2f);
                }
                if (lightObjList.Count >= 5)
                {
                    // Entry 2 takes the range on x and spotAngle / 30 × range on y and z; a range
                    // of 10 with a 60° angle gives (10, 20, 20).
                    lightObjList[2].transform.localScale = new Vector3(lightObj.GetComponent<Light>().range, lightObj.GetComponent<Light>().spotAngle / 30f * lightObj.GetComponent<Light>().range, lightObj.GetComponent<Light>().spotAngle / 30f * lightObj.GetComponent<Light>().range);
                }
            }
        });

        spotAngleSlider.onValueChanged.AddListener(delegate(float var)
        {
            // A slider at zero gives an angle of 1 instead of 0; otherwise 0..1 maps to 0..179, so
            // 0.5 gives 89.5.
            if (spotAngleSlider.value == 0)
            {

                lightObj.GetComponent<Light>().spotAngle = 1;
            }
            else
            {
                lightObj.GetComponent<Light>().spotAngle = spotAngleSlider.value * 179;
            }

            // The resulting angle is written back so that the field shows exactly what the Light
            // holds.
            spotAngleInputField.text = lightObj.GetComponent<Light>().spotAngle.ToString();
            if (lightObjList.Count >= 5)
            {
                lightObjList[2].transform.localScale = new Vector3(lightObj.GetComponent<Light>().range, lightObj.GetComponent<Light>().spotAngle / 30f * lightObj.GetComponent<Light>().range, lightObj.GetComponent<Light>().spotAngle / 30f * lightObj.GetComponent<Light>().range);
            }
        });

        spotAngleInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(spotAngleInputField.text, out float_result))
            {
                spotAngleSlider.value = float_result / 179;
            }
            else
            {
                // Text that does not parse, including an empty field, resets the slider, the Light
                // and the field to an angle of 1. Rewriting the field fires this listener again,
                // this time with "1".
                spotAngleSlider.value = (float)1 / 179;
                float_result = 1;
                spotAngleInputField.text = "1";
            }
            lightObj.GetComponent<Light>().spotAngle = float_result;
            if (lightObjList.Count >= 5)
            {
                lightObjList[2].transform.localScale = new Vector3(lightObj.GetComponent<Light>().range, lightObj.GetComponent<Light>().spotAngle / 30f * lightObj.GetComponent<Light>().range, lightObj.GetComponent<Light>().spotAngle / 30f * lightObj.GetComponent<Light>().range);
            }
        });

        intensitySlider.onValueChanged.AddListener(delegate(float var)
        {
            // Slider 0..1 maps to intensity 0..8; 0.25 gives 2.
            lightObj.GetComponent<Light>().intensity = intensitySlider.value * 8;
            intensityInputField.text = lightObj.GetComponent<Light>().intensity.ToString();
        });

        intensityInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(intensityInputField.text, out float_result))
            {
                intensitySlider.value = float_result / 8;
            }
            else
            {
                // Text that does not parse resets the slider, the Light and the field to 0.
                intensitySlider.value = 0;
                float_result = 0;
                intensityInputField.text = "0";
            }
            lightObj.GetComponent<Light>().intensity = float_result;
        });


        bounceIntensitySlider.onValueChanged.AddListener(delegate(float var)
        {
            // Uses the same 0..8 mapping as intensity, so slider 0.5 gives 4.
            lightObj.GetComponent<Light>().bounceIntensity = bounceIntensitySlider.value * 8;
            bounceIntensityInputField.text = lightObj.GetComponent<Light>().bounceIntensity.ToString();
        });

        bounceIntensityInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(bounceIntensityInputField.text, out float_result))
            {
                bounceIntensitySlider.value = float_result / 8;
            }
            else
            {
                // The fallback for text that does not parse matches the intensity field:
                // everything returns to 0.
                bounceIntensitySlider.value = 0;
                float_result = 0;
                bounceIntensityInputField.text = "0";
            }
            lightObj.GetComponent<Light>().bounceIntensity = float_result;
        });

        shadowTypeDropdown.onValueChanged.AddListener(delegate(int var)
        {
            // Indices 0, 1 and 2 map to None, Hard and Soft; only Hard and Soft show the shadow
            // detail rows.
            switch (shadowTypeDropdown.value)
            {
                case 0:
                    shadowsTypeObj.SetActive(false);
                    lightObj.GetComponent<Light>().shadows = LightShadows.None;
                    break;
                case 1:
                    lightObj.GetComponent<Light>().shadows = LightShadows.Hard;
                    shadowsTypeObj.SetActive(true);
                    break;
                case 2:
                    lightObj.GetComponent<Light>().shadows = LightShadows.Soft;
                    shadowsTypeObj.SetActive(true);
                    break;
                default:
                    break;
            }
        });

        strengthSlider.onValueChanged.AddListener(delegate(float var)
        {
            // Strength uses the slider value 0..1 as it is, with no factor.
            lightObj.GetComponent<Light>().shadowStrength = strengthSlider.value;
            strengthInputField.text = lightObj.GetComponent<Light>().shadowStrength.ToString();
        });

        strengthInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(strengthInputField.text, out float_result))
            {
                strengthSlider.value = float_result;
            }
            else
            {
                strengthSlider.value = 0;
                float_result = 0;
                strengthInputField.text = "0";
            }
            lightObj.GetComponent<Light>().shadowStrength = float_result;
        });

        biasSlider.onValueChanged.AddListener(delegate(float var)
        {
            // Bias uses a factor of 2, so slider 0.5 gives 1.
            lightObj.GetComponent<Light>().shadowBias = biasSlider.value * 2;
            biasInputField.text = lightObj.GetComponent<Light>().shadowBias.ToString();
        });

        biasInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(biasInputField.text, out float_result))
            {
                biasSlider.value = float_result / 2;
            }
            else
            {
                biasSlider.value = 0;
                float_result = 0;
                biasInputField.text = "0";
            }
            lightObj.GetComponent<Light>().shadowBias = float_result;
        });


        normalBiasSlider.onValueChanged.AddListener(delegate(float var)
        {
            // Normal bias uses a factor of 3, so slider 0.5 gives 1.5.
            lightObj.GetComponent<Light>().shadowNormalBias = normalBiasSlider.value * 3;
            normalBiasInputField.text = lightObj.GetComponent<Light>().shadowNormalBias.ToString();
        });

        normalBiasInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(normalBiasInputField.text, out float_result))
            {
                normalBiasSlider.value = float_result / 3;
            }
            else
            {
                normalBiasSlider.value = 0;
                float_result = 0;
                normalBiasInputField.text = "0";
            }
            lightObj.GetComponent<Light>().shadowNormalBias = float_result;
        });

        nearPlaneSlider.onValueChanged.AddListener(delegate(float var)
        {
            // A slider at zero gives 0.1 rather than 0; otherwise the factor is 10, so slider 0.5
            // gives 5.
            if (nearPlaneSlider.value == 0)
            {
                lightObj.GetComponent<Light>().shadowNearPlane = 0.1f;
            }
            else
            {
                lightObj.GetComponent<Light>().shadowNearPlane = nearPlaneSlider.value * 10;
            }
            nearPlaneInputField.text = lightObj.GetComponent<Light>().shadowNearPlane.ToString();
        });

        nearPlaneInputField.onValueChanged.AddListener(delegate(string var)
        {
            if (float.TryParse(nearPlaneInputField.text, out float_result))
            {
                nearPlaneSlider.value = float_result / 10;
            }
            else
            {
                // The fallback slider value 0.01 equals 0.1 / 10, so the slider agrees with the
                // 0.1 written to the field and the Light.
                nearPlaneSlider.value = 0.01f;
                float_result = 0.1f;
                nearPlaneInputField.text = "0.1";
            }
            lightObj.GetComponent<Light>().shadowNearPlane = float_result;
        });

        colorButton.onClick.AddListener(delegate
        {
            test_global._a("cyderel.Color_op", "active", null);
            // ColorUI receives the button's Image, colorAImage and lightObj, with the string
            // "light" as the target kind.
            ColorUI.Instance.SetColor(colorButton.GetComponent<Image>(), colorAImage, lightObj, "light", null);
        });


    }

    /// <summary>
    /// Hides every sibling except the one named LightObj. It then shows the rows and the sibling
    /// entry for the chosen index and sets the Light's type: 0 is directional (entry 4), 1 is point
    /// (entry 5) and 2 is spot (entry 6). Any other index hides the siblings and changes nothing
    /// else.
    /// </summary>
    public void SetType(int _typeDropdown)
    {
        foreach (GameObject item in lightObjList)
        {
            if (item.name != "LightObj")
            {
                item.SetActive(false);
            }
        }

        switch (_typeDropdown)
        {
            case 0:
                // A directional light has no range or cone angle, so both rows are hidden.
                rangeTextObj.SetActive(false);
                spotAngleTextObj.SetActive(false);

                if (lightObjList.Count >= 5)
                {
                    lightObjList[4].SetActive(true);
                }
                lightObj.GetComponent<Light>().type = UnityEngine.LightType.Directional;
                break;
            case 1:
                // A point light has a range but no cone, so only the range row is shown.
                rangeTextObj.SetActive(true);
                spotAngleTextObj.SetActive(false);
                if (lightObjList.Count >= 5)
                {
                    lightObjList[5].SetActive(true);
                }
                lightObj.GetComponent<Light>().type = UnityEngine.LightType.Point;
                break;
            case 2:
                rangeTextObj.SetActive(true);
                spotAngleTextObj.SetActive(true);
                if (lightObjList.Count >= 5)
                {
                    lightObjList[6].SetActive(true);
                }
                lightObj.GetComponent<Light>().type = UnityEngine.LightType.Spot;
                break;

            default:
                break;
        }
    }
    void Update()
    {
        if (lightObj != null)
        {
            UpTransform();
        }
    }
    public void Relest()
    { }
    public void UpTransform()
    {

    }
    /// <summary>
    /// Each text assignment below fires that field's listener, which also sets the slider and
    /// writes the value back into the Light. lightObjList is filled last, so while these fields are
    /// first set, the Count &gt;= 5 checks in the range and angle listeners skip rescaling.
    /// </summary>
    public void LightInIt()//初始化灯光属性
    {
        if (lightObj != null)
        {
            colorButton.GetComponent<Image>().color = lightObj.GetComponent<Light>().color;

            //Intensity
            intensityInputField.text = lightObj.GetComponent<Light>().intensity.ToString();
            if (float.TryParse(intensityInputField.text, out float_result))
            {
                intensitySlider.value = float_result / 8;
            }

            //BounceIntensity
            bounceIntensityInputField.text = lightObj.GetComponent<Light>().bounceIntensity.ToString();
            if (float.TryParse(bounceIntensityInputField.text, out float_result))
            {
                bounceIntensitySlider.value = float_result / 8;
            }

            //Range
            rangeInputField.text = lightObj.GetComponent<Light>().range.ToString();

            //SpotAngle
            spotAngleInputField.text = lightObj.GetComponent<Light>().spotAngle.ToString();
            // The angle is parsed as an int, so a fractional angle such as 45.5 fails here and the
            // slider keeps the value the field listener already gave it.
            if (int.TryParse(spotAngleInputField.text, out int_result))
            {
                spotAngleSlider.value = int_result / 179f;
            }

            //ShadowType
            shadowTypeDropdown.captionText.text = lightObj.GetComponent<Light>().shadows.ToString();
            switch (lightObj.GetComponent<Light>().shadows)
            {
                case LightShadows.None:
                    shadowTypeDropdown.captionText.text = "无阴影";
                    shadowTypeDropdown.value = 0;
                    shadowsTypeObj.SetActive(false);
                    break;
                case LightShadows.Hard:
                    shadowTypeDropdown.captionText.text = "硬阴影";
                    shadowTypeDropdown.value = 1;
                    shadowsTypeObj.SetActive(true);
                    break;
                case LightShadows.Soft:
                    shadowTypeDropdown.captionText.text = "软阴影";
                    shadowTypeDropdown.value = 2;
                    shadowsTypeObj.SetActive(true);
                    break;
                default:
                    break;
            }
            strengthInputField.text = lightObj.GetComponent<Light>().shadowStrength.ToString();
            if (float.TryParse(strengthInputField.text, out float_result))
            {
                strengthSlider.value = float_result;
            }

            biasInputField.text = lightObj.GetComponent<Light>().shadowBias.ToString();
            if (float.TryParse(biasInputField.text, out float_result))
            {
                biasSlider.value = float_result / 2;
            }
            normalBiasInputField.text = lightObj.GetComponent<Light>().shadowNormalBias.ToString();
            if (float.TryParse(normalBiasInputField.text, out float_result))
            {
                normalBiasSlider.value = float_result / 3;
            }
            nearPlaneInputField.text = lightObj.GetComponent<Light>().shadowNearPlane.ToString();
            if (float.TryParse(nearPlaneInputField.text, out float_result))
            {
                nearPlaneSlider.value = float_result / 10;
            }

            // Adds every child of the parent, lightObj included, in hierarchy order; these are the
            // entries the other methods pick by position.
            foreach (Transform item in lightObj.transform.parent)
            {
                lightObjList.Add(item.gameObject);
            }
        }
    }

    /// <summary>
    /// Starts a fresh list, shows the panel and the rows a directional light uses, and sets
    /// typeDropdown to 0. That fires SetType when the index changes, while the list is still empty.
    /// It reads lightObj, so it relies on SetOBJ having set it, and it shows entry 4 after
    /// LightInIt fills the list.
    /// </summary>
    public void SetDirectionalLight(GameObject _lightObj)//控制方向光
    {
        lightObjList = new List<GameObject>();
        parentGO.SetActive(true);

        lightObjParent = _lightObj.transform.parent.gameObject;
        typeDropdown.captionText.text = "方向光";
        typeDropdown.value = 0;
        typeTextObj.SetActive(true);
        colorTextObj.SetActive(true);
        intensityTextObj.SetActive(true);
        shadowTypeTextObj.SetActive(true);
        LightInIt();
        lightObjList[4].SetActive(true);
    }


    /// <summary>
    /// Follows the same order as the directional case, adds the range row and shows entry 5 once
    /// LightInIt has filled the list.
    /// </summary>
    public void SetPointLight(GameObject _lightObj)//控制点光源
    {
        lightObjList = new List<GameObject>();
        parentGO.SetActive(true);

        lightObj = _lightObj;
        lightObjParent = _lightObj.transform.parent.gameObject;
        typeDropdown.captionText.text = "点光";
        typeDropdown.value = 1;
        typeTextObj.SetActive(true);
        rangeTextObj.SetActive(true);
        colorTextObj.SetActive(true);
        intensityTextObj.SetActive(true);
        shadowTypeTextObj.SetActive(true);
        LightInIt();
        lightObjList[5].SetActive(true);
    }

    /// <summary>
    /// Follows the same order again with both the range and angle rows, and shows entry 6 once
    /// LightInIt has filled the list.
    /// </summary>
    public void SetSpotLight(GameObject _lightObj)//控制聚光灯
    {
        lightObjList = new List<GameObject>();
        parentGO.SetActive(true);

        lightObj = _lightObj;
        lightObjParent = _lightObj.transform.parent.gameObject;
        typeDropdown.captionText.text = "聚光";
        typeDropdown.value = 2;
        typeTextObj.SetActive(true);
        rangeTextObj.SetActive(true);
        spotAngleTextObj.SetActive(true);
        colorTextObj.SetActive(true);
        intensityTextObj.SetActive(true);
        shadowTypeTextObj.SetActive(true);
        LightInIt();
        lightObjList[6].SetActive(true);
    }

    /// <summary>
    /// _lightObj must have a child named LightObj that carries a Light; the panel edits that child.
    /// An area light matches no Set*Light call, so the rows keep their state and the list stays
    /// empty, but the color button and the panel visibility are still updated.
    /// </summary>
    public void SetOBJ(GameObject _lightObj)//通过传入参数判断灯光类型并传入控制的面板内容
    {
        lightObj = _lightObj.transform.Find("LightObj").gameObject;

        Hitinfo.Instance.GetTransform(lightObj, false);

        lightObjList = new List<GameObject>();
        switch (lightObj.GetComponent<Light>().type)
        {
            case UnityEngine.LightType.Area:
                break;
            case UnityEngine.LightType.Directional:
                SetDirectionalLight(lightObj);
                break;
            case UnityEngine.LightType.Point:
                SetPointLight(lightObj);
                break;
            case UnityEngine.LightType.Spot:
                SetSpotLight(lightObj);
                break;
        }
        colorButton.GetComponent<Image>().color = lightObj.GetComponent<Light>().color;
        parentGO.SetActive(true);
    }
}
