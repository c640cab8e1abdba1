// Stand-in for Unity's UI graphics (the engine is not rebuilt here): Graphic, MaskableGraphic, Image, RawImage and Text in
// UnityEngine.UI, with Font, FontStyle and TextAnchor in UnityEngine. They keep their properties and are not drawn;
// Text measures its preferred size from its characters and font size.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        // No fonts are rendered here: the font made from the system's font of that name keeps the name.
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform ?? GetComponent<RectTransform>(); } }
        public virtual Texture mainTexture { get { return null; } }
        public virtual void SetNativeSize() { }

        protected void SetSize(float width, float height)
        {
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(width, height);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : null; } }
        public override void SetNativeSize()
        {
            // Unity divides the sprite's rect by its pixels per unit over the canvas's reference
            // value; here the rect's pixels are used as they are.
            if (m_Sprite != null) SetSize(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public override Texture mainTexture { get { return m_Texture; } }
        public override void SetNativeSize()
        {
            // Unity scales the texture's size by uvRect; here the whole texture size is used.
            if (m_Texture != null) SetSize(m_Texture.width, m_Texture.height);
        }
    }

    public class Text : MaskableGraphic
    {
        static readonly Font arial = new Font("Arial");

        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font = arial;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] float m_LineSpacing = 1f;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        // Unity rebuilds the text's mesh when the font texture changes; nothing is drawn here.
        public void FontTextureChanged() { }

        // The Placeholder of a placeholder InputField (one made from Unity's menu) shows Unity's "Enter text..." unless set otherwise.
        protected override void Awake()
        {
            if (gameObject.isPlaceholder && name == "Placeholder" && m_Text.Length == 0 && transform.parent != null
                && transform.parent.gameObject.GetComponents<InputField>().Length > 0) m_Text = "Enter text...";
        }

        // Each character is half the font size wide, or the whole font size for wide (CJK) characters; the widest line counts.
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in Lines())
                {
                    float w = 0f;
                    foreach (char c in line) w += m_FontSize * (c >= '\u1100' ? 1f : 0.5f);
                    widest = Math.Max(widest, w);
                }
                return widest;
            }
        }
        public float preferredHeight { get { return Lines().Length * m_FontSize * m_LineSpacing; } }

        string[] Lines() { return m_Text.Replace("\r\n", "\n").Split('\n'); }
    }
}
