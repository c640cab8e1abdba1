// Stand-in for Unity's immediate-mode GUI (the engine is not rebuilt here), only as far as the scripts' OnGUI methods use
// it: nothing is drawn; a button reports a click when the mouse button was released inside it this frame.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text)
        {
            // GUI rectangles are in screen points from the top left; Input.mousePosition is from the bottom left.
            Vector3 mouse = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }
    }
}

namespace UnityEngine
{
    public static class GUIUtility
    {
        /// <summary>The system clipboard (kept in the process: there is no desktop clipboard here).</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        int selectStart, selectEnd;
        public string text = "";
        public void SelectAll() { selectStart = 0; selectEnd = text.Length; }
        public void Copy() { GUIUtility.systemCopyBuffer = text.Substring(selectStart, selectEnd - selectStart); }
    }
}
