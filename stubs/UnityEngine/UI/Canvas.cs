// Stand-in for Unity's UnityEngine.Canvas and UnityEngine.UI.CanvasScaler (the engine is not rebuilt here). A root canvas
// that is not in world space covers the screen: its RectTransform is sized to Screen.width x Screen.height (divided by the
// CanvasScaler's scaleFactor, which becomes its scale) and centred on the screen, so that under it world positions are
// screen pixels. Nothing is drawn. (Unity's Canvas is a Behaviour; here it is a MonoBehaviour so that the player loop
// refits it when the screen or the scale factor changes.)
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : MonoBehaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.gameObject.GetComponentStrict(typeof(Canvas)) is Canvas c && c.enabled) return false;
                return true;
            }
        }

        public float scaleFactor
        {
            get { var s = (UI.CanvasScaler)gameObject.GetComponentStrict(typeof(UI.CanvasScaler)); return s != null && s.enabled && s.scaleFactor > 0f ? s.scaleFactor : 1f; }
        }

        void OnEnable() { Fit(); }
        void Update() { Fit(); }

        internal void Fit()
        {
            if (!(transform is RectTransform rt) || renderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            float s = scaleFactor;
            var size = new Vector2(Screen.width / s, Screen.height / s);
            if (rt.sizeDelta != size || rt.anchorMin != Vector2.zero || rt.anchorMax != Vector2.zero || rt.pivot != new Vector2(0.5f, 0.5f))
                rt.Edit(() => { rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.zero; rt.pivot = new Vector2(0.5f, 0.5f); rt.sizeDelta = size; });
            if (rt.localScale != new Vector3(s, s, s)) rt.localScale = new Vector3(s, s, s);
            if (rt.rotation != Quaternion.identity) rt.rotation = Quaternion.identity;
            var centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            if (rt.position != centre) rt.position = centre;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        float scaleFactorValue = 1f;
        public float scaleFactor
        {
            get { return scaleFactorValue; }
            set { scaleFactorValue = Mathf.Max(0.01f, value); (gameObject.GetComponentStrict(typeof(Canvas)) as Canvas)?.Fit(); }
        }
    }
}
