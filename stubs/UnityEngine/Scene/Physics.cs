// Stand-in for Unity's UnityEngine.Physics, RaycastHit and LayerMask (the engine is not rebuilt here): rays are tested
// against the world boxes of the enabled colliders on active objects, honouring the layer mask; no simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = Hits(ray, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        // A ray that starts inside a collider does not hit it, as in Unity.
        static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Collider col) || c.destroyed || !col.enabled || !col.HasShape()) continue;
                    Bounds box = col.bounds;
                    if (!box.IntersectRay(ray, out float d) || d < 0f || d > maxDistance) continue;
                    Vector3 p = ray.GetPoint(d);
                    yield return new RaycastHit { point = p, distance = d, normal = FaceNormal(box, p), collider = col };
                }
            }
        }

        // The outward normal of the box face the point lies on: the axis where the point is nearest the face.
        static Vector3 FaceNormal(Bounds box, Vector3 p)
        {
            Vector3 q = p - box.center, e = box.extents;
            float x = e.x > 0 ? Mathf.Abs(q.x) / e.x : 1f, y = e.y > 0 ? Mathf.Abs(q.y) / e.y : 1f, z = e.z > 0 ? Mathf.Abs(q.z) / e.z : 1f;
            if (x >= y && x >= z) return new Vector3(Mathf.Sign(q.x), 0f, 0f);
            if (y >= z) return new Vector3(0f, Mathf.Sign(q.y), 0f);
            return new Vector3(0f, 0f, Mathf.Sign(q.z));
        }

        // The world axis-aligned box around the eight corners of a local box.
        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 c = local.center, e = local.extents;
            var b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the ones the project's scripts name (8 selectable objects, 12 locked ones).
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "transform"; names[9] = "sounds"; names[10] = "wujian"; names[11] = "rps"; names[12] = "lock";
        }

        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
