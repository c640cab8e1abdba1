// Stand-in for Unity's UnityEngine.Material and Shader (the engine is not rebuilt here): a material keeps its shader
// and named properties (colours, textures with offset and scale, numbers, keywords); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        internal Shader() { }

        // There is no shader library here: any name gives a shader of that name, the same one each time.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it does not know, but this one never
            // does, so code that checks for a missing shader never takes that path.
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
        Dictionary<string, Texture> textures = new Dictionary<string, Texture> { { "_MainTex", null } };
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        HashSet<string> keywords = new HashSet<string>();
        int renderQueueValue = -1;
        internal Renderer owner;

        internal Material() : this(Shader.Find("Standard")) { name = "Default-Material"; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
            floats = new Dictionary<string, float>(source.floats);
            keywords = new HashSet<string>(source.keywords);
            renderQueueValue = source.renderQueueValue;
            globalIlluminationFlags = source.globalIlluminationFlags;
        }

        public Shader shader { get; set; }
        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; } = MaterialGlobalIlluminationFlags.EmissiveIsBlack;
        // -1 means "the shader's queue"; the stand-in's shaders all use the geometry queue, 2000.
        public int renderQueue { get { return renderQueueValue < 0 ? 2000 : renderQueueValue; } set { renderQueueValue = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { colors.TryGetValue(name, out Color c); return c; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { textures.TryGetValue(name, out Texture t); return t; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { floats.TryGetValue(name, out float f); return f; }
        public void SetInt(string name, int value) { floats[name] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    [System.Flags]
    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, AnyEmissive = 3, EmissiveIsBlack = 4 }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero, One, DstColor, SrcColor, OneMinusDstColor, SrcAlpha, OneMinusSrcColor, DstAlpha, OneMinusDstAlpha, SrcAlphaSaturate, OneMinusSrcAlpha }
}
