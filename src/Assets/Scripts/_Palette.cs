/*
 * While a pointer is held on this object, each frame reads the palette texture's pixel under it,
 * tints the preview with that color and writes its 0–255 RGB values into the three input fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Palette : MonoBehaviour ,IPointerDownHandler, IPointerUpHandler
{
    public Image image_palette;
    public Image image_preview;
    public InputField input_R;
    public InputField input_G;
    public InputField input_B;
    private bool isDown;
    #region // 接口方法.
    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }
    #endregion

    void Update()
    {
        if (isDown)
        {
            // The pointer's screen offset from the transform position is used directly as the
            // pixel coordinate, and the casts drop any fractions.
            SetColor((int)(Input.mousePosition.x - transform.position.x), (int)(Input.mousePosition.y - transform.position.y));
        }
    }

    void SetColor(int x, int y)
    {
        Color c = (image_palette.mainTexture as Texture2D).GetPixel(x, y);

        image_preview.color = c;
        // Each channel scales from 0–1 to 0–255 and is rounded, so 1.0 gives 255.
        Color32 c32 = new Color32((byte)Mathf.RoundToInt(c.r * 255), (byte)Mathf.RoundToInt(c.g * 255), (byte)Mathf.RoundToInt(c.b * 255), 255);
        input_R.text = c32.r.ToString();
        input_G.text = c32.g.ToString();
        input_B.text = c32.b.ToString();
    }
}
