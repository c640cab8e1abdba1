// Stand-in for Unity's built-in primitives behind GameObject.CreatePrimitive (the engine is not rebuilt here):
// an object with the primitive's mesh (built here, low-poly where Unity's is round), a renderer with the default
// material and the matching collider.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Runtime
    {
        static readonly Dictionary<PrimitiveType, Mesh> primitiveMeshes = new Dictionary<PrimitiveType, Mesh>();
        static Material defaultMaterial;

        internal static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            if (!primitiveMeshes.TryGetValue(type, out Mesh mesh) || mesh == null) primitiveMeshes[type] = mesh = PrimitiveMesh(type);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            if (defaultMaterial == null) defaultMaterial = new Material();
            go.AddComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>().radius = 0.5f; break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    var capsule = go.AddComponent<CapsuleCollider>();
                    capsule.center = Vector3.zero; capsule.radius = 0.5f; capsule.height = 2f; capsule.direction = 1;
                    break;
                // Plane and quad get a box fitted to their flat mesh here, where Unity gives those
                // two a MeshCollider; a cube gets a unit box, as in Unity.
                default:
                    var box = go.AddComponent<BoxCollider>();
                    box.center = mesh.bounds.center; box.size = mesh.bounds.size;
                    break;
            }
            return go;
        }

        static Mesh PrimitiveMesh(PrimitiveType type)
        {
            var v = new List<Vector3>();
            var uv = new List<Vector2>();
            var t = new List<int>();
            switch (type)
            {
                case PrimitiveType.Cube:
                    foreach (Vector3 n in new[] { Vector3.forward, Vector3.back, Vector3.up, Vector3.down, Vector3.right, Vector3.left })
                        Face(v, uv, t, n * 0.5f, n);
                    break;
                case PrimitiveType.Quad: Face(v, uv, t, Vector3.zero, Vector3.back); break;
                case PrimitiveType.Plane:
                    for (int j = 0; j <= 10; j++)
                        for (int i = 0; i <= 10; i++) { v.Add(new Vector3(5f - i, 0f, 5f - j)); uv.Add(new Vector2(i / 10f, j / 10f)); }
                    for (int j = 0; j < 10; j++)
                        for (int i = 0; i < 10; i++)
                        {
                            int a = j * 11 + i;
                            t.AddRange(new[] { a, a + 11, a + 1, a + 11, a + 12, a + 1 });
                        }
                    break;
                case PrimitiveType.Sphere: Lathe(v, uv, t, Arc(0f, 0.5f, -90f, 90f, 8)); break;
                case PrimitiveType.Capsule:
                    var profile = Arc(-0.5f, 0.5f, -90f, 0f, 4);
                    profile.AddRange(Arc(0.5f, 0.5f, 0f, 90f, 4));
                    Lathe(v, uv, t, profile);
                    break;
                case PrimitiveType.Cylinder:
                    Lathe(v, uv, t, new List<Vector2> { new Vector2(0f, -1f), new Vector2(0.5f, -1f), new Vector2(0.5f, -1f),
                        new Vector2(0.5f, 1f), new Vector2(0.5f, 1f), new Vector2(0f, 1f) });
                    break;
            }
            var mesh = new Mesh { name = type.ToString(), vertices = v.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
            mesh.RecalculateNormals();
            // The seam copy of a pole or cap centre is in no triangle: it takes its neighbour's normal.
            Vector3[] nm = mesh.normals;
            for (int i = 0; i < nm.Length; i++) if (nm[i] == Vector3.zero) nm[i] = i > 0 && nm[i - 1] != Vector3.zero ? nm[i - 1] : nm[i + 1];
            mesh.normals = nm;
            return mesh;
        }

        // A unit square centred at c facing n, wound clockwise seen from the front as Unity's meshes are.
        static void Face(List<Vector3> v, List<Vector2> uv, List<int> t, Vector3 c, Vector3 n)
        {
            Vector3 u = n.y != 0f ? Vector3.right : Vector3.Cross(Vector3.up, n), w = Vector3.Cross(u, n);
            int s = v.Count;
            v.Add(c - u * 0.5f - w * 0.5f); v.Add(c + u * 0.5f - w * 0.5f); v.Add(c - u * 0.5f + w * 0.5f); v.Add(c + u * 0.5f + w * 0.5f);
            uv.Add(new Vector2(0f, 0f)); uv.Add(new Vector2(1f, 0f)); uv.Add(new Vector2(0f, 1f)); uv.Add(new Vector2(1f, 1f));
            t.AddRange(new[] { s, s + 2, s + 1, s + 2, s + 3, s + 1 });
        }

        // Points (radius, height) on a circle arc about the y axis at height y0, from angle a0 to a1 in degrees.
        static List<Vector2> Arc(float y0, float r, float a0, float a1, int steps)
        {
            var p = new List<Vector2>();
            for (int i = 0; i <= steps; i++)
            {
                float a = (a0 + (a1 - a0) * i / steps) * Mathf.Deg2Rad;
                p.Add(new Vector2(r * Mathf.Cos(a), y0 + r * Mathf.Sin(a)));
            }
            return p;
        }

        // Turns a profile (radius, height), listed from the bottom up, round the y axis in 16 steps.
        static void Lathe(List<Vector3> v, List<Vector2> uv, List<int> t, List<Vector2> profile)
        {
            const int seg = 16;
            for (int j = 0; j < profile.Count; j++)
                for (int k = 0; k <= seg; k++)
                {
                    float a = 2f * Mathf.PI * k / seg;
                    v.Add(new Vector3(profile[j].x * Mathf.Cos(a), profile[j].y, profile[j].x * Mathf.Sin(a)));
                    uv.Add(new Vector2((float)k / seg, (float)j / (profile.Count - 1)));
                }
            for (int j = 0; j + 1 < profile.Count; j++)
            {
                if (profile[j] == profile[j + 1]) continue;
                for (int k = 0; k < seg; k++)
                {
                    int a = j * (seg + 1) + k, b = a + 1, c = a + seg + 1, d = c + 1;
                    t.AddRange(new[] { a, c, b, b, c, d });
                }
            }
        }
    }
}
