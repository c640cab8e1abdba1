// Stand-in for Unity's UnityEngine.Mesh and MeshFilter (the engine is not rebuilt here): geometry kept in arrays,
// bounds and normals computed from it; nothing is uploaded or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0], normalArray = new Vector3[0];
        Vector2[] uvArray = new Vector2[0];
        int[][] submeshes = { new int[0] };
        Bounds boundsValue;
        internal MeshFilter owner;

        public Mesh() { }

        // As Unity: 16-bit indices (the default) address 65535 vertices at most; more are refused with an error.
        public Rendering.IndexFormat indexFormat { get; set; }
        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set
            {
                if (value.Length > 65535 && indexFormat == Rendering.IndexFormat.UInt16) { Debug.LogError("Mesh.vertices is too large. A mesh may not have more than 65535 vertices."); return; }
                vertexArray = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }
        public Vector3[] normals { get { return (Vector3[])normalArray.Clone(); } set { normalArray = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }
        public int vertexCount { get { return vertexArray.Length; } }
        public int[] triangles
        {
            get { return submeshes.SelectMany(s => s).ToArray(); }
            set { submeshes = new[] { (int[])value.Clone() }; RecalculateBounds(); }
        }
        public int subMeshCount
        {
            get { return submeshes.Length; }
            set
            {
                var list = submeshes.ToList();
                while (list.Count < value) list.Add(new int[0]);
                submeshes = list.Take(value).ToArray();
            }
        }
        public Bounds bounds { get { return boundsValue; } set { boundsValue = value; } }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        /// <summary>
        /// Only channel 0 is kept: UVs for any other channel are dropped without a word in this
        /// stub, unlike Unity, which stores channels 1 to 7 as well.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); }
        /// <summary>
        /// Triangle indices are not checked against the vertex count in this stub, unlike Unity,
        /// which refuses indices past the vertex array with an error. A bad index is stored and
        /// fails only later, in RecalculateNormals.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= submeshes.Length) throw new System.IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
            var copy = (int[][])submeshes.Clone();
            copy[submesh] = (int[])triangles.Clone();
            submeshes = copy;
            RecalculateBounds();
        }
        public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles.ToArray(), submesh); }
        public int[] GetTriangles(int submesh) { return (int[])submeshes[submesh].Clone(); }

        public void Clear()
        {
            vertexArray = new Vector3[0]; normalArray = new Vector3[0]; uvArray = new Vector2[0];
            submeshes = new[] { new int[0] };
            boundsValue = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0) { boundsValue = new Bounds(); return; }
            var b = new Bounds(vertexArray[0], Vector3.zero);
            foreach (Vector3 v in vertexArray) b.Encapsulate(v);
            boundsValue = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertexArray.Length];
            foreach (int[] tris in submeshes)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    Vector3 a = vertexArray[tris[i]], b = vertexArray[tris[i + 1]], c = vertexArray[tris[i + 2]];
                    Vector3 face = Vector3.Cross(b - a, c - a);
                    n[tris[i]] += face; n[tris[i + 1]] += face; n[tris[i + 2]] += face;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normalArray = n;
        }

        internal Mesh Copy()
        {
            var m = (Mesh)Instantiate(this);
            m.name = name + " Instance";
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh meshValue;

        public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }
        // As Unity: reading mesh gives this filter its own copy of a shared mesh the first time.
        public Mesh mesh
        {
            get
            {
                if (meshValue != null && meshValue.owner != this) { meshValue = meshValue.Copy(); meshValue.owner = this; }
                return meshValue;
            }
            set { meshValue = value; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}
