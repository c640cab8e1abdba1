// Stand-in for Unity's ScrollRect and LayoutElement (the engine is not rebuilt here): they keep their properties; no
// scrolling or layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] float m_ScrollSensitivity = 1f;

        public RectTransform content { get { return Part(ref m_Content, "Viewport/Content"); } set { m_Content = value; } }
        public RectTransform viewport { get { return Part(ref m_Viewport, "Viewport"); } set { m_Viewport = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_MinWidth = -1f, m_MinHeight = -1f;

        public float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
    }
}
