/*
 * Lets the palette edit the colour of a light, a material or a 3D text mesh. SetColor records the
 * target and loads its current colour into the R, G and B fields. Each later field edit goes
 * through OnColor, which writes the colour to the target and updates the caller's swatch and alpha
 * images. kindStr chooses where the colour is read and written. The close button sends "inactive"
 * for cyderel.Color_op through test_global._a.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 颜色面板：用调色板取色，设置灯光、材质或3D文字的颜色
/// </summary>
public class ColorUI : MonoBehaviour
{
    public static ColorUI Instance;

    private GameObject parentGO;
    private Palette palette;                 //调色板
    private Button closeButton;              //关闭按钮

    private Image colorImage;                //颜色按钮的图片
    private Image alphaImage;                //透明度图片
    private GameObject targetObj;            //设置颜色的物体
    private string kindStr;                  //类型：light、material、text
    private Material material;               //设置颜色的材质
    private bool isSet;                      //正在显示当前颜色

    void Awake()
    {
        parentGO = gameObject;
        Instance = this.GetComponent<ColorUI>();
        palette = parentGO.transform.Find("Palette").GetComponent<Palette>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
    }

    void Start()
    {
        // All three fields share one handler, so a change to any of R, G or B rewrites the whole
        // colour.
        palette.input_R.onValueChanged.AddListener(delegate (string var)
        {
            OnColor();
        });
        palette.input_G.onValueChanged.AddListener(delegate (string var)
        {
            OnColor();
        });
        palette.input_B.onValueChanged.AddListener(delegate (string var)
        {
            OnColor();
        });
        closeButton.onClick.AddListener(delegate ()
        {
            test_global._a("cyderel.Color_op", "inactive", null);
        });
    }

    /// <summary>
    /// 打开面板：记下要设置颜色的物体并显示它当前的颜色
    /// </summary>
    public void SetColor(Image button, Image alpha, GameObject target, string kind, Material mat)
    {
        colorImage = button;
        alphaImage = alpha;
        targetObj = target;
        kindStr = kind;
        material = mat;

        Color32 c32 = GetColor();
        // isSet stays true while the fields are filled, because setting each text fires
        // onValueChanged. Without it, the target would be written with a half-updated colour, such
        // as the new R with the old G and B.
        isSet = true;
        palette.image_preview.color = GetColor();
        palette.input_R.text = c32.r.ToString();
        palette.input_G.text = c32.g.ToString();
        palette.input_B.text = c32.b.ToString();
        isSet = false;
    }

    //当前颜色
    private Color GetColor()
    {
        switch (kindStr)
        {
            case "light":
                return targetObj.GetComponent<Light>().color;
            case "material":
                return material.color;
            case "text":
                return targetObj.GetComponent<TextMesh>().color;
        }
        // A kind other than light, material or text reads as white.
        return Color.white;
    }

    //取色后设置颜色
    private void OnColor()
    {
        byte r, g, b;
        if (isSet || !byte.TryParse(palette.input_R.text, out r) || !byte.TryParse(palette.input_G.text, out g) || !byte.TryParse(palette.input_B.text, out b))
        {
            return;
        }
        Color c = new Color32(r, g, b, 255);
        // The palette edits only RGB, so alpha is kept from the current colour. The swatch shows
        // the colour opaque, and alphaImage's fill amount shows the alpha.
        c.a = GetColor().a;
        switch (kindStr)
        {
            case "light":
                targetObj.GetComponent<Light>().color = c;
                break;
            case "material":
                material.color = c;
                break;
            case "text":
                targetObj.GetComponent<TextMesh>().color = c;
                break;
        }
        colorImage.color = new Color(c.r, c.g, c.b, 1);
        alphaImage.fillAmount = c.a;
    }
}
