// Stand-in for Unity's UnityEngine.TextMesh (the engine is not rebuilt here): 3D text keeps its settings, and its
// renderer's bounds come from a plain measure of the text (no glyphs are made).
using System.Linq;

namespace UnityEngine
{
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }

        // A line is fontSize/10 units high (the font's size 13 when fontSize is 0); a character is half as wide,
        // a wide (CJK) one as wide as the line is high. The anchor places the block around the object's origin.
        internal Bounds LocalBounds()
        {
            float line = (fontSize > 0 ? fontSize : 13) * 0.1f;
            string[] lines = (text ?? "").Split('\n');
            float w = lines.Max(l => l.Sum(ch => ch >= 0x2E80 ? 1f : 0.5f)) * line, h = lines.Length * line;
            int a = (int)anchor;
            float x = a % 3 == 0 ? w / 2f : a % 3 == 1 ? 0f : -w / 2f;
            float y = a / 3 == 0 ? -h / 2f : a / 3 == 1 ? 0f : h / 2f;
            return new Bounds(new Vector3(x, y, 0f), new Vector3(w, h, 0f));
        }
    }
}
