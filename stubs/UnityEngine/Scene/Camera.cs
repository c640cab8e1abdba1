// Stand-in for Unity's UnityEngine.Camera (the engine is not rebuilt here): nothing is rendered, but the camera's
// projection is real: points go between world, viewport and screen through its transform, field of view or
// orthographic size, clip planes and viewport rect on the screen.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    [System.Flags]
    public enum CameraType { Game = 1, SceneView = 2, Preview = 4, VR = 8, Reflection = 16 }

    public class Camera : Behaviour
    {
        float? aspectValue;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public CameraType cameraType { get; set; } = CameraType.Game;
        public bool useOcclusionCulling { get; set; } = true;

        public static Camera main
        {
            get
            {
                return GameObject.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && !c.destroyed);
            }
        }

        // The viewport rect, clamped to the screen, in pixels.
        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
                return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
            }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        // Width over height of the pixel rect unless set; ResetAspect goes back to that.
        public float aspect
        {
            get { Rect p = pixelRect; return aspectValue ?? (p.height > 0f ? p.width / p.height : 1f); }
            set { aspectValue = value; }
        }
        public void ResetAspect() { aspectValue = null; }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = transform.worldToLocalMatrix;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
        }

        // Screen points are in pixels from the bottom left, z the distance in world units in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector3 ndc = projectionMatrix.MultiplyPoint(c);
            Rect p = pixelRect;
            return new Vector3(p.x + (ndc.x + 1f) * 0.5f * p.width, p.y + (ndc.y + 1f) * 0.5f * p.height, -c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 a, b;
            Unproject(position, out a, out b);
            float t = (-position.z - a.z) / (b.z - a.z);
            return cameraToWorldMatrix.MultiplyPoint3x4(a + (b - a) * t);
        }
        // The ray from the near clip plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 a, b;
            Unproject(position, out a, out b);
            Matrix4x4 toWorld = cameraToWorldMatrix;
            Vector3 near = toWorld.MultiplyPoint3x4(a);
            return new Ray(near, toWorld.MultiplyPoint3x4(b) - near);
        }
        // The camera-space points on the near and far clip planes that show at the screen point.
        void Unproject(Vector3 screen, out Vector3 near, out Vector3 far)
        {
            Rect p = pixelRect;
            float x = (screen.x - p.x) / p.width * 2f - 1f, y = (screen.y - p.y) / p.height * 2f - 1f;
            Matrix4x4 inv = projectionMatrix.inverse;
            near = inv.MultiplyPoint(new Vector3(x, y, -1f));
            far = inv.MultiplyPoint(new Vector3(x, y, 1f));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(WorldToScreenPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(ViewportToScreenPoint(position)); }
    }

    // Unity's old GUI layer on a camera (removed in later versions): nothing to do here.
    public sealed class GUILayer : Behaviour { }
}
