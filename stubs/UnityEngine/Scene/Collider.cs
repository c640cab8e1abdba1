// Stand-in for Unity's UnityEngine.Collider and its box, sphere, capsule and mesh kinds (the engine is not rebuilt
// here): no physics simulation; each collider gives a world box that Physics.Raycast tests rays against.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;

        internal virtual Bounds LocalBox() { return new Bounds(); }
        internal virtual bool HasShape() { return true; }
        /// <summary>
        /// Unlike Unity, which reports an empty box for a disabled collider or one on an inactive
        /// object, this always builds the box from the transform and the shape.
        /// </summary>
        public Bounds bounds { get { return Physics.WorldBox(transform, LocalBox()); } }

        // The mesh on this object, which a new collider fits itself around, as in Unity.
        internal Bounds? MeshBounds()
        {
            MeshFilter filter = gameObject.GetComponentStrict(typeof(MeshFilter)) as MeshFilter;
            return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : (Bounds?)null;
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 centerValue, sizeValue = Vector3.one;
        bool fitted;

        void Fit()
        {
            if (fitted) return;
            fitted = true;
            Bounds? b = MeshBounds();
            if (b.HasValue) { centerValue = b.Value.center; sizeValue = b.Value.size; }
        }
        public Vector3 center { get { Fit(); return centerValue; } set { fitted = true; centerValue = value; } }
        public Vector3 size { get { Fit(); return sizeValue; } set { fitted = true; sizeValue = value; } }
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        Vector3 centerValue;
        float radiusValue = 0.5f;
        bool fitted;

        void Fit()
        {
            if (fitted) return;
            fitted = true;
            Bounds? b = MeshBounds();
            if (b.HasValue)
            {
                Vector3 e = b.Value.extents;
                centerValue = b.Value.center;
                radiusValue = Mathf.Max(e.x, Mathf.Max(e.y, e.z));
            }
        }
        public Vector3 center { get { Fit(); return centerValue; } set { fitted = true; centerValue = value; } }
        public float radius { get { Fit(); return radiusValue; } set { fitted = true; radiusValue = value; } }
        /// <summary>
        /// Rays here meet this whole cube, of side twice the radius, and get a cube face's normal,
        /// where Unity hits the round surface.
        /// </summary>
        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * 2f * radius); }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 centerValue;
        float radiusValue = 0.5f, heightValue = 2f;
        int directionValue = 1;
        bool fitted;

        // Along the mesh's longest side, the radius from the other two, as Unity fits a new capsule.
        void Fit()
        {
            if (fitted) return;
            fitted = true;
            Bounds? b = MeshBounds();
            if (!b.HasValue) return;
            Vector3 v = b.Value.extents;
            float[] e = { v.x, v.y, v.z };
            centerValue = b.Value.center;
            directionValue = e[1] >= e[0] && e[1] >= e[2] ? 1 : e[0] >= e[2] ? 0 : 2;
            heightValue = 2f * e[directionValue];
            radiusValue = Mathf.Max(e[(directionValue + 1) % 3], e[(directionValue + 2) % 3]);
        }
        public Vector3 center { get { Fit(); return centerValue; } set { fitted = true; centerValue = value; } }
        public float radius { get { Fit(); return radiusValue; } set { fitted = true; radiusValue = value; } }
        public float height { get { Fit(); return heightValue; } set { fitted = true; heightValue = value; } }
        public int direction { get { Fit(); return directionValue; } set { fitted = true; directionValue = value; } }
        internal override Bounds LocalBox()
        {
            float[] s = { 2f * radius, 2f * radius, 2f * radius };
            // As with the sphere, rays meet this box and not the capsule's rounded ends, unlike
            // Unity.
            s[direction] = Mathf.Max(height, 2f * radius);
            return new Bounds(center, new Vector3(s[0], s[1], s[2]));
        }
    }

    public class MeshCollider : Collider
    {
        Mesh meshValue;
        bool meshSet;

        public bool convex { get; set; }
        // Until one is given, the collider takes the mesh of the object's MeshFilter, as Unity does when it is added.
        public Mesh sharedMesh
        {
            get
            {
                if (!meshSet) { meshSet = true; meshValue = (gameObject.GetComponentStrict(typeof(MeshFilter)) as MeshFilter)?.sharedMesh; }
                return meshValue;
            }
            set { meshSet = true; meshValue = value; }
        }
        internal override Bounds LocalBox() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); }
        internal override bool HasShape() { return sharedMesh != null; }
    }
}
