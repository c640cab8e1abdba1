/*
 * Edits the materials of one selected object. SetOBJ destroys the previous per-material toggles
 * and reads the object's sync marker. It then gathers the materials of the object's MeshRenderer
 * and of its children and grandchildren into materList, and GetMaterial builds one grouped toggle
 * per material. Choosing a toggle makes that material current (mat and initMat); the colour button
 * hands it to ColorUI, and the material button prepares it for a new texture from SelectSpritetUI,
 * applied in SetReplace. Awake finds every child control by name and must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 编辑界面
/// </summary>
public class CompileUI : MonoBehaviour
{
    public static CompileUI Instance;
    private int sumInt;
    private GameObject parentGO, gameObj, gridObj, materialButton, attributeToggle;
    private RawImage rawIma;
    private Button colorButton;
    private Image colorAImage;
    private Material mat;
    private Material initMat;
    private Texture tex;
    /// <summary>
    /// Toggles built by GetMaterial, destroyed and cleared on each SetOBJ; the first one holds the
    /// ToggleGroup that the rest join.
    /// </summary>
    private List<GameObject> ObjList = new List<GameObject>();
    /// <summary>
    /// Materials of the current object in gathering order; the toggle named n selects entry n-1.
    /// </summary>
    private List<Material> materList = new List<Material>();
    private Dictionary<int, Material> rawDic = new Dictionary<int, Material>();
    private Toggle toggle;
    void Awake()
    {
        parentGO = gameObject;
        Instance = parentGO.GetComponent<CompileUI>();

        gridObj = parentGO.transform.Find("Mask/Grid").gameObject;

        materialButton = parentGO.transform.Find("MaterialButton").gameObject;
        attributeToggle = parentGO.transform.Find("Mask/Grid/AttributeToggle").gameObject;
        toggle = parentGO.transform.Find("Toggle").GetComponent<Toggle>();
        toggle.isOn = false;
        colorButton = parentGO.transform.Find("ColorButton").GetComponent<Button>();
        colorAImage = parentGO.transform.Find("ColorButton/ABack/Image").GetComponent<Image>();
        Relest();
    }
    void Start()
    {
        colorButton.onClick.AddListener(delegate ()
        {
            test_global._a("cyderel.Color_op", "active", null);
            ColorUI.Instance.SetColor(colorButton.GetComponent<Image>(), colorAImage, gameObj, "material", initMat);
        });

        materialButton.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            rawIma = materialButton.transform.Find("Image").GetComponent<RawImage>();
            // Records which material the next texture choice applies to; SetReplace does nothing
            // until rawIma has been set here.
            initMat = mat;
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, null, null,false);
        });
    }

    void Update()
    {

    }
    public void Relest()
    {

    }
    public void SetOBJ(GameObject go)
    {
        gameObj = go;
        parentGO.SetActive(true);
        foreach (GameObject obj in ObjList)
        {
            Destroy(obj);
        }
        ObjList.Clear();

        // Sync state is kept in the name of a child, "synchro:false" or "synchro:true"; with
        // neither child the toggle keeps its previous value.
        if (null != go.transform.Find("synchro:false"))
        {
            toggle.isOn = false;
        }
        else if (null != go.transform.Find("synchro:true"))
        {
            toggle.isOn = true;
        }

        // materList is cleared here before SetMaterial appends, so it holds only this object's
        // materials.
        materList.Clear();
        if (go.GetComponent<MeshRenderer>())
        {
            // The colour button shows the first material's RGB at full opacity; alpha appears as
            // the fill of colorAImage, but only for the "Standard (Specular setup)2" shader.
            colorButton.GetComponent<Image>().color = new Color(go.GetComponent<MeshRenderer>().materials[0].color.r, go.GetComponent<MeshRenderer>().materials[0].color.g, go.GetComponent<MeshRenderer>().materials[0].color.b, 1);
            if (go.GetComponent<MeshRenderer>().materials[0].shader == Shader.Find("Standard (Specular setup)2"))
            {
                colorAImage.fillAmount = go.GetComponent<MeshRenderer>().materials[0].color.a;
            }

            SetMaterial(go.GetComponent<MeshRenderer>().materials);
        }
        // Only children and grandchildren are searched; renderers deeper in the hierarchy are not
        // listed.
        foreach (Transform child in go.transform)
        {
            if (child.GetComponent<MeshRenderer>())
            {
                SetMaterial(child.GetComponent<MeshRenderer>().materials);
            }
            if (child.childCount > 0)
            {
                foreach (Transform child2 in child)
                {
                    if (child2.GetComponent<MeshRenderer>())
                    {
                        SetMaterial(child2.GetComponent<MeshRenderer>().materials);
                    }
                }
            }
        }

        GetMaterial();
        // Flipping the toggle renames the marker child, so the sync state stays on the object
        // itself.
        toggle.onValueChanged.AddListener(delegate (bool var)
        {
            if (var)
            {
                if (null != gameObj.transform.Find("synchro:false"))
                {
                    gameObj.transform.Find("synchro:false").name = "synchro:true";
                }
            }
            else
            {
                if (null != gameObj.transform.Find("synchro:true"))
                {
                    gameObj.transform.Find("synchro:true").name = "synchro:false";
                }
            }

        });

        if (ObjList.Count >= 1)
        {
            // Turns the first toggle on, so the first material shows as selected.
            ObjList[0].GetComponent<Toggle>().isOn = true;
        }

    }
    private void SetMaterial(Material[] matList)
    {
        rawDic.Clear();
        // initMat ends up as the first material of the last renderer visited until a toggle
        // listener or button changes it.
        initMat = matList[0];
        foreach (Material material in matList)
        {
            materList.Add(material);
        }
    }

    public int GetMaterial()
    {
        for (int i = 0; i < materList.Count; i++)
        {
            int j = i;
            GameObject go = Instantiate(attributeToggle);
            go.SetActive(true);
            // The toggle's name holds its 1-based number, which the listener parses back to an
            // index: toggle "3" selects materList[2].
            go.name = (i + 1).ToString();
            go.transform.Find("Label").GetComponent<Text>().text = "元素" + (i + 1);

            go.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool var)
            {
                materialButton.transform.Find("Image").GetComponent<RawImage>().texture = materList[int.Parse(go.name) - 1].mainTexture;
                colorButton.GetComponent<Image>().color = materList[int.Parse(go.name) - 1].color;
                mat = materList[int.Parse(go.name) - 1];
                initMat = mat;
            });

            go.transform.SetParent(gridObj.transform);

            // The first toggle gets a ToggleGroup and each later one joins it, so only one
            // material is selected at a time; the first material is also made current and
            // previewed.
            if (i == 0)
            {
                if (go.GetComponent<ToggleGroup>() == null)
                {
                    go.AddComponent<ToggleGroup>();
                }
                go.GetComponent<Toggle>().group = go.GetComponent<ToggleGroup>();
                materialButton.transform.Find("Image").GetComponent<RawImage>().texture = materList[0].mainTexture;
                mat = materList[0];
            }
            else
            {
                go.GetComponent<Toggle>().group = ObjList[0].GetComponent<ToggleGroup>();
            }

            ObjList.Add(go);
        }

        // Always returns 1.
        return 1;
    }

    public void SetReplace(Texture _tex)
    {
        // A texture goes to both the preview and the current material, and is renamed with a
        // "_textured" suffix ("wood" becomes "wood_textured"); a null texture clears both.
        if (_tex != null && rawIma != null)
        {
            rawIma.texture = _tex;
            mat.mainTexture = _tex;
            mat.mainTexture.name = _tex.name + "_textured";
        }
        else if (rawIma != null)
        {
            rawIma.texture = null;
            mat.mainTexture = null;
        }
    }
}
