// Stand-in for Unity's mouse messages to scene objects (the engine is not rebuilt here): when the left button goes down,
// the MonoBehaviours on the object whose collider lies under the mouse (a ray from the main camera) get OnMouseDown.
namespace UnityEngine
{
    public static partial class Runtime
    {
        static void SendMouseEvents()
        {
            Camera cam = Camera.main;
            if (cam == null || !Input.GetMouseButtonDown(0)) return;
            if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) return;
            // Unity also sends OnMouseUp and other mouse messages.
            foreach (Component c in hit.collider.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Send(mb, "OnMouseDown");
        }
    }
}
