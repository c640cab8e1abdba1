/*
 * Loads a Wavefront OBJ model at runtime: a coroutine reads objPath, parses vertices, texture
 * coordinates, normals, groups and faces into instance lists, then reads the named mtllib file and
 * each diffuse texture from the same folder, and finally builds Unity meshes. With usemultobj and
 * more than one non-empty group, each group becomes a child object; otherwise all parts become
 * submeshes of this object. go_create shows the result at tem_position and stores model values
 * through StartScript.insert_value when "needsave" is empty, while go_load keeps renderers and
 * collider disabled and then decrements xml_to_scene.download_list_count. parse_obj and parse_mtl
 * fill the fields that create and build read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// 运行时加载obj模型
/// </summary>
public class OBJ : MonoBehaviour
{
    /// <summary>
    /// The folder is taken up to the last '/', so the MTL and textures are looked up with '/'
    /// separators; with no '/' the folder part is empty.
    /// </summary>
    public string objPath;
    public Vector3 tem_position;
    /// <summary>
    /// 多个组(o/g)各成一个子物体，否则合成一个网格的多个子网格
    /// </summary>
    public bool usemultobj;

    #region 数据
    /// <summary>
    /// 组里同一材质的一段面：每三个角一个三角形，角为 v/vt/vn 的下标(从0起，-1为没有)
    /// </summary>
    class Part
    {
        public string material;
        /// <summary>
        /// Each int[] is {v, vt, vn}, and every three entries in a row form one triangle.
        /// </summary>
        public List<int[]> corners = new List<int[]>();
    }
    class Group
    {
        public string name;
        public List<Part> parts = new List<Part>();
    }

    /// <summary>
    /// Vertex data is shared across all groups because face indices count through the whole file,
    /// not per group.
    /// </summary>
    List<Vector3> vs = new List<Vector3>();
    List<Vector3> vns = new List<Vector3>();
    List<Vector2> vts = new List<Vector2>();
    List<Group> groups = new List<Group>();
    string mtllib;
    Dictionary<string, Material> mats = new Dictionary<string, Material>();
    /// <summary>
    /// Texture file names are relative to the OBJ's folder and are loaded after the MTL is parsed.
    /// </summary>
    Dictionary<Material, string> textures = new Dictionary<Material, string>();
    Material defaultMat;
    #endregion

    #region 加载
    /// <summary>
    /// 加载模型并放到场景里(tem_position)
    /// </summary>
    public void go_create()
    {
        StartCoroutine(load(true));
    }

    /// <summary>
    /// 加载为隐藏的模板(ParentObjcopy下)，加载完xml_to_scene的下载数减一
    /// </summary>
    public void go_load()
    {
        StartCoroutine(load(false));
    }

    IEnumerator load(bool show)
    {
        string dir = objPath.Substring(0, objPath.LastIndexOf('/') + 1);
        WWW www = new WWW("file://" + objPath);
        yield return www;
        // On a read error nothing is built, but a go_load call still reaches the counter decrement
        // below.
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            parse_obj(www.text);
            // Textures are fetched only when the OBJ names an mtllib; a failed MTL or texture read
            // is skipped, and the material keeps its colour.
            if (mtllib != null)
            {
                WWW mtl = new WWW("file://" + dir + mtllib);
                yield return mtl;
                if (mtl.error == null)
                {
                    parse_mtl(mtl.text);
                }
                //贴图文件在mtl旁边
                foreach (var t in textures)
                {
                    WWW tex = new WWW("file://" + dir + t.Value);
                    yield return tex;
                    if (tex.error == null)
                    {
                        t.Key.mainTexture = tex.texture;
                        t.Key.mainTexture.name = t.Value;
                    }
                }
            }
            create(show);
            if (show)
            {
                transform.localPosition = tem_position;
                //新插入的模型存入工程(AssetsOnDrag复制的模板已带这些节点)
                if (xml_to_scene.get_field_value(gameObject, "needsave") == string.Empty)
                {
                    StartScript.insert_value(gameObject, "needsave", "true");
                    StartScript.insert_value(gameObject, "model", objPath.Substring(objPath.LastIndexOf('/') + 1));
                    // A fresh Guid is made each time this branch runs.
                    StartScript.insert_value(gameObject, "uuid", System.Guid.NewGuid().ToString());
                    StartScript.insert_value(gameObject, "synchro", "false");
                    StartScript.insert_value(gameObject, "name", name);
                }
            }
        }
        if (!show)
        {
            xml_to_scene.download_list_count--;
        }
    }
    #endregion

    #region 解析
    static float f(string s)
    {
        // Invariant culture keeps "1.5" parsing as one and a half even where the system uses a
        // decimal comma.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string rest(string line, string[] s)
    {
        // Returns the text after the keyword, trimmed, keeping inner spaces; "usemtl Red Metal"
        // gives "Red Metal".
        return line.Substring(line.IndexOf(s[0]) + s[0].Length).Trim();
    }

    /// <summary>
    /// obj的下标从1起，负数从当前末尾往前数
    /// </summary>
    static int index(string s, int count)
    {
        if (s == string.Empty)
        {
            return -1;
        }
        int i = int.Parse(s);
        // "3" gives 2; "-1" with 10 entries so far gives 9, the last one; an empty field such as
        // the middle of "1//3" gives -1.
        return i < 0 ? count + i : i - 1;
    }

    void parse_obj(string text)
    {
        // Faces before any o/g line go into this first group, named after the GameObject.
        Group g = new Group { name = name };
        Part p = new Part();
        g.parts.Add(p);
        groups.Add(g);
        foreach (string line in text.Split('\n'))
        {
            // A null separator splits on any whitespace, including a trailing '\r', so CRLF files
            // parse the same as LF files.
            string[] s = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length == 0)
            {
                continue;
            }
            switch (s[0])
            {
                //obj是右手坐标，Unity是左手：x取反
                case "v":
                    vs.Add(new Vector3(-f(s[1]), f(s[2]), f(s[3])));
                    break;
                case "vt":
                    vts.Add(new Vector2(f(s[1]), f(s[2])));
                    break;
                case "vn":
                    vns.Add(new Vector3(-f(s[1]), f(s[2]), f(s[3])));
                    break;
                case "mtllib":
                    mtllib = rest(line, s);
                    break;
                case "o":
                case "g":
                    // A new group starts only when the current one already has faces; otherwise
                    // the name is just replaced, so o and g lines in a row merge. The new part
                    // keeps the current material.
                    if (g.parts.Exists(x => x.corners.Count > 0))
                    {
                        g = new Group();
                        p = new Part { material = p.material };
                        g.parts.Add(p);
                        groups.Add(g);
                    }
                    g.name = s.Length > 1 ? rest(line, s) : "default";
                    break;
                case "usemtl":
                    // usemtl opens a new part only after the current part has faces, so repeated
                    // usemtl lines change one part's material.
                    if (p.corners.Count > 0)
                    {
                        p = new Part();
                        g.parts.Add(p);
                    }
                    p.material = rest(line, s);
                    break;
                case "f":
                    int[][] c = new int[s.Length - 1][];
                    for (int i = 1; i < s.Length; i++)
                    {
                        string[] n = s[i].Split('/');
                        // Each corner is "v", "v/vt", "v//vn" or "v/vt/vn"; negative indices count
                        // back from the lists as they stand at this line.
                        c[i - 1] = new[] { index(n[0], vs.Count), n.Length > 1 ? index(n[1], vts.Count) : -1, n.Length > 2 ? index(n[2], vns.Count) : -1 };
                    }
                    //多边形按扇形分成三角形，x取反后绕序也反过来
                    for (int i = 1; i + 1 < c.Length; i++)
                    {
                        p.corners.Add(c[0]);
                        p.corners.Add(c[i + 1]);
                        p.corners.Add(c[i]);
                    }
                    break;
            }
        }
    }

    void parse_mtl(string text)
    {
        // Kd and map_Kd always apply to the material opened by the latest newmtl.
        Material m = null;
        foreach (string line in text.Split('\n'))
        {
            string[] s = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length == 0)
            {
                continue;
            }
            switch (s[0])
            {
                case "newmtl":
                    m = new Material(Shader.Find("Standard"));
                    m.name = rest(line, s);
                    // A repeated material name replaces the earlier entry in the dictionary.
                    mats[m.name] = m;
                    break;
                case "Kd":
                    m.color = new Color(f(s[1]), f(s[2]), f(s[3]));
                    break;
                case "map_Kd":
                    // The last token is used as the file, so option flags before it are skipped.
                    textures[m] = s[s.Length - 1];
                    break;
            }
        }
    }
    #endregion

    #region 生成
    void create(bool show)
    {
        // Keeps only groups that have at least one part with faces.
        List<Group> used = groups.FindAll(g => g.parts.Exists(x => x.corners.Count > 0));
        if (usemultobj && used.Count > 1)
        {
            foreach (Group g in used)
            {
                GameObject child = new GameObject(g.name);
                child.transform.SetParent(transform, false);
                build(g.parts, child, show);
            }
        }
        else
        {
            build(used.SelectMany(g => g.parts).ToList(), gameObject, show);
        }
        //点选用的碰撞体包住整个模型
        if (vs.Count > 0)
        {
            // Bounds cover every parsed vertex, including ones no face uses, and the collider
            // always goes on the root even when groups become children.
            Bounds b = new Bounds(vs[0], Vector3.zero);
            foreach (Vector3 v in vs)
            {
                b.Encapsulate(v);
            }
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.center = b.center;
            box.size = b.size;
            box.enabled = show;
        }
    }

    void build(List<Part> parts, GameObject go, bool show)
    {
        // Empty parts are dropped here so submesh i and material i below come from the same part.
        parts = parts.FindAll(x => x.corners.Count > 0);
        Dictionary<string, int> ids = new Dictionary<string, int>();
        List<Vector3> pos = new List<Vector3>();
        List<Vector3> nor = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        bool hasNormals = true;
        Mesh mesh = new Mesh();
        mesh.name = go.name;
        List<int[]> tris = new List<int[]>();
        foreach (Part p in parts)
        {
            int[] t = new int[p.corners.Count];
            for (int i = 0; i < t.Length; i++)
            {
                int[] c = p.corners[i];
                // Corners with the same v/vt/vn triple share one vertex, and a position used with
                // a different uv or normal becomes a new vertex.
                string key = c[0] + "/" + c[1] + "/" + c[2];
                if (!ids.TryGetValue(key, out t[i]))
                {
                    t[i] = ids[key] = pos.Count;
                    pos.Add(vs[c[0]]);
                    uv.Add(c[1] >= 0 ? vts[c[1]] : Vector2.zero);
                    nor.Add(c[2] >= 0 ? vns[c[2]] : Vector3.zero);
                    // One corner without a normal makes the whole mesh use recalculated normals.
                    hasNormals &= c[2] >= 0;
                }
            }
            tris.Add(t);
        }
        //超过65535个顶点时用32位索引
        mesh.indexFormat = pos.Count > 65535 ? UnityEngine.Rendering.IndexFormat.UInt32 : UnityEngine.Rendering.IndexFormat.UInt16;
        mesh.SetVertices(pos);
        // UVs are set only when the file has vt lines; corners without vt get (0, 0).
        if (vts.Count > 0)
        {
            mesh.SetUVs(0, uv);
        }
        mesh.subMeshCount = tris.Count;
        for (int i = 0; i < tris.Count; i++)
        {
            mesh.SetTriangles(tris[i], i);
        }
        if (hasNormals)
        {
            mesh.SetNormals(nor);
        }
        else
        {
            mesh.RecalculateNormals();
        }
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        // Materials follow part order, one per submesh.
        r.sharedMaterials = parts.Select(p => material(p.material)).ToArray();
        r.enabled = show;
    }

    Material material(string matName)
    {
        // Null or unknown names share one default Standard material, created on first use.
        if (matName != null && mats.ContainsKey(matName))
        {
            return mats[matName];
        }
        if (defaultMat == null)
        {
            defaultMat = new Material(Shader.Find("Standard"));
            defaultMat.name = "default";
        }
        return defaultMat;
    }
    #endregion
}
