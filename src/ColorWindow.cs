/*
 * Colour window for a UI Text on the AR content page. Open binds the text, brings the window to
 * the front and loads the text's colour into the palette fields. Each field edit then applies the
 * new colour, and when the text's parent has an EditObj, the byte components are also stored in
 * its data model.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字颜色窗口：用调色板取色，设置AR内容页中UI文字的颜色
/// </summary>
public class ColorWindow : MonoBehaviour
{
    public Text text;                        //设置颜色的文字

    private GameObject parentGO;
    private Palette palette;                 //调色板
    private Button closeButton;              //关闭按钮
    private bool isSet;                      //正在显示当前颜色

    void Awake()
    {
        parentGO = gameObject;
        palette = parentGO.transform.Find("Palette").GetComponent<Palette>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
    }

    void Start()
    {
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
            parentGO.SetActive(false);
        });
    }

    /// <summary>
    /// 打开窗口并显示文字当前的颜色
    /// </summary>
    public void Open(Text _text)
    {
        text = _text;
        parentGO.SetActive(true);
        parentGO.transform.SetAsLastSibling();

        Color32 c32 = text.color;
        // isSet blocks OnColor while the three fields are filled, because each text assignment
        // fires onValueChanged.
        isSet = true;
        palette.image_preview.color = text.color;
        palette.input_R.text = c32.r.ToString();
        palette.input_G.text = c32.g.ToString();
        palette.input_B.text = c32.b.ToString();
        isSet = false;
    }

    //取色后设置文字颜色，并记入文字的数据模型
    private void OnColor()
    {
        byte r, g, b;
        // A field that is not a whole number from 0 to 255, such as an empty field during typing
        // or "256", makes the edit be ignored.
        if (isSet || !byte.TryParse(palette.input_R.text, out r) || !byte.TryParse(palette.input_G.text, out g) || !byte.TryParse(palette.input_B.text, out b))
        {
            return;
        }
        // Alpha is kept from the text's current colour as a byte, so only RGB changes.
        Color32 c32 = new Color32(r, g, b, ((Color32)text.color).a);
        text.color = c32;

        EditObj editObj = text.transform.parent.GetComponent<EditObj>();
        if (null != editObj)
        {
            editObj.dataModel.color_r = c32.r;
            editObj.dataModel.color_g = c32.g;
            editObj.dataModel.color_b = c32.b;
            editObj.dataModel.color_a = c32.a;
        }
    }
}
