// Stand-in for Unity's UnityEngine.Renderer and MeshRenderer (the engine is not rebuilt here): they keep their
// materials and enabled state and give the world bounds of what they would draw; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled { get; set; } = true;

        // A placeholder stands for art made in the editor, which always has a material.
        Material[] Shared()
        {
            if (shared.Length == 0 && gameObject != null && gameObject.isPlaceholder) SetShared(new[] { new Material() });
            return shared;
        }
        void SetShared(Material[] value) { shared = (Material[])value.Clone(); }

        public Material sharedMaterial { get { return Shared().FirstOrDefault(); } set { SetShared(new[] { value }); } }
        public Material[] sharedMaterials { get { return (Material[])Shared().Clone(); } set { SetShared(value); } }
        // As Unity: reading material(s) gives this renderer its own copies of the shared materials.
        public Material material
        {
            get { return Shared().Length == 0 ? null : Instance(0); }
            set { SetShared(new[] { value }); }
        }
        public Material[] materials
        {
            get { return Enumerable.Range(0, Shared().Length).Select(Instance).ToArray(); }
            set { SetShared(value); }
        }
        Material Instance(int i)
        {
            if (shared[i] != null && shared[i].owner != this)
                shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)", owner = this };
            return shared[i];
        }

        internal virtual Bounds LocalBounds() { return new Bounds(); }
        public Bounds bounds { get { return Physics.WorldBox(transform, LocalBounds()); } }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            TextMesh text = gameObject.GetComponentStrict(typeof(TextMesh)) as TextMesh;
            if (text != null) return text.LocalBounds();
            MeshFilter filter = gameObject.GetComponentStrict(typeof(MeshFilter)) as MeshFilter;
            return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds();
        }
    }
}
