/*
 * Tests the OBJ import path against a freshly opened VR project. The constructor builds new
 * ParentObj and ParentObjcopy objects for each test, and WriteModel puts .obj and .mtl text under
 * the project's Model folder. Each test then triggers an op or a scene load and inspects the
 * resulting meshes, materials, layers and colliders. Inserted models land under ParentObj, while
 * scene loading leaves hidden templates under ParentObjcopy.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>OBJ reads a project's .obj into meshes, materials and a collider.</summary>
public class ObjLoaderTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own pair of these objects.
    /// </summary>
    readonly GameObject parentObj, parentObjcopy;

    // A new project made from the template folders, as all_project.create_file makes it; the scene's ParentObj and ParentObjcopy.
    public ObjLoaderTests()
    {
        OpenProject("VR");
        parentObj = new GameObject("ParentObj");
        parentObj.AddComponent<ParentObj>();
        parentObjcopy = new GameObject("ParentObjcopy");
        // One frame is run so the newly added components get an update before the test body
        // starts.
        Runtime.Frame();
    }

    void WriteModel(string name, string obj, string mtl = null)
    {
        // The path is btn_path plus "Model/", so btn_path must end with a separator. The file is
        // written to Model/<name>/<name>.obj.
        string dir = Directory.CreateDirectory(all_project.btn_path + "Model/" + name).FullName + "/";
        File.WriteAllText(dir + name + ".obj", obj);
        // A matching .mtl is written only when mtl text is given.
        if (mtl != null) File.WriteAllText(dir + name + ".mtl", mtl);
    }

    [Fact]
    public void NewCubeInsertsTheProjectsBoxUnderParentObj()
    {
        test_global._a("cyderel.NewCube_op", "active");
        Runtime.Run(0.1f);

        // The project's box is picked out as the only ParentObj child whose mesh has 8 vertices.
        GameObject box = parentObj.transform.Cast<Transform>().Select(t => t.gameObject)
            .Single(g => g.GetComponent<MeshFilter>() != null && g.GetComponent<MeshFilter>().sharedMesh.vertexCount == 8);
        // 36 triangle indices make 12 triangles, two for each of the six faces.
        Assert.Equal(36, box.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
        Assert.Equal("Obj", box.tag);
        Assert.Equal(8, box.layer);
        Assert.True(box.GetComponent<MeshRenderer>().enabled);
        // Hitinfo's click ray (layer "transform") finds it
        Assert.True(Physics.Raycast(new Ray(new Vector3(0.2f, 5, 0.1f), Vector3.down), out RaycastHit hit, 100f, LayerMask.GetMask("transform")));
        Assert.Same(box, hit.collider.gameObject);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void OpeningASceneWaitsUntilItsModelsAreLoadedAsHiddenTemplates()
    {
        // pair has four vertices. Group a has one face and group b has two, so b's mesh must have
        // 6 triangle indices.
        WriteModel("pair", "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 0 0 1\ng a\nf 1 2 3\ng b\nf 1 2 4\nf 1 3 4\n");
        xml_to_scene.path = all_project.btn_path + "scene.xml";
        File.WriteAllText(xml_to_scene.path, "<root><modellist name=\"BOX.obj\"/><modellist name=\"pair.obj\"/></root>");
        var loader = new GameObject("xml_to_scene").AddComponent<xml_to_scene>();
        loader.loading_bar = GameObject.Placeholder("ProgressBarUI_xml_loader", true);
        // The loader's coroutine is started by hand on a new xml_to_scene object pointed at the
        // scene.xml just written.
        loader.StartCoroutine(loader.download_methd());

        // the wait: on_download until the models are loaded
        Assert.True(Runtime.RunUntil(() => xml_to_scene.now_status == xml_to_scene.download_status.on_download, 5f));
        Assert.True(Runtime.RunUntil(() => xml_to_scene.now_status != xml_to_scene.download_status.on_download, 5f));
        // A download_list_count of 0 shows that every listed model has been taken off the download
        // list.
        Assert.Equal(0, xml_to_scene.download_list_count);
        GameObject box = parentObjcopy.transform.Find("BOX.obj").gameObject;
        Assert.Equal(8, box.GetComponent<MeshFilter>().sharedMesh.vertexCount);
        // Templates keep their renderer and box collider disabled.
        Assert.False(box.GetComponent<MeshRenderer>().enabled);
        Assert.False(box.GetComponent<BoxCollider>().enabled);
        // a template's groups are child objects
        Transform pair = parentObjcopy.transform.Find("pair.obj");
        Assert.Equal(new[] { "a", "b" }, pair.Cast<Transform>().Select(t => t.name));
        Assert.Equal(6, pair.Find("b").GetComponent<MeshFilter>().sharedMesh.triangles.Length);
    }

    [Fact]
    public void ImportReadsPolygonsNegativeIndicesGroupsAndMtl()
    {
        // With four vertices, the quad's indices -4 to -1 refer to vertices 1 to 4. The quad
        // splits into two triangles (6 indices) in submesh 0, and the plain triangle gives 3
        // indices in submesh 1. The 7 vertices are the quad's 4 corners plus the triangle's 3.
        WriteModel("part", "mtllib part.mtl\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nvt 0 0\nvn 0 0 1\n"
            + "g quad\nusemtl red\nf -4/1/1 -3/1/1 -2/1/1 -1/1/1\ng tri\nusemtl none\nf 1 2 3\n",
            "newmtl red\nKd 1 0 0\nmap_Kd null.png\n");
        // The png named by map_Kd is copied beside the model so the material's texture can load.
        File.Copy(Application.dataPath + "/LightPrefabs/ImagePrefabs/null.png", all_project.btn_path + "Model/part/null.png");

        test_global._a("cyderel.create_obj_op", "active");
        cyderel.create_obj_op.create(all_project.btn_path + "Model/part/part.obj", null);
        Runtime.Run(0.1f);

        GameObject model = parentObj.transform.GetChild(0).gameObject;
        Mesh mesh = model.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(2, mesh.subMeshCount);
        Assert.Equal(6, mesh.GetTriangles(0).Length);
        Assert.Equal(3, mesh.GetTriangles(1).Length);
        Assert.Equal(7, mesh.vertexCount);
        Assert.Equal(new Vector3(1, 1, 0), mesh.bounds.size);
        Material[] mats = model.GetComponent<MeshRenderer>().sharedMaterials;
        Assert.Equal(Color.red, mats[0].color);
        Assert.Equal("null.png", mats[0].mainTexture.name);
        // usemtl none names no newmtl entry, so the second material stays white.
        Assert.Equal(Color.white, mats[1].color);
    }

    /// <summary>A model of more than 65535 distinct corners loads whole (32-bit indices).</summary>
    [Fact]
    public void LargeModelKeepsAllItsVertices()
    {
        var obj = new System.Text.StringBuilder();
        // 21846 triangles of 3 new vertices each give 65538 vertices. The largest index, 65537, is
        // beyond the 16-bit limit of 65535.
        for (int i = 0; i < 21846; i++) obj.Append($"v {i} 0 0\nv {i} 1 0\nv {i} 0 1\nf {3 * i + 1} {3 * i + 2} {3 * i + 3}\n");
        WriteModel("big", obj.ToString());

        test_global._a("cyderel.create_obj_op", "active");
        cyderel.create_obj_op.create(all_project.btn_path + "Model/big/big.obj", null);
        Runtime.Run(0.1f);

        Mesh mesh = parentObj.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(65538, mesh.vertexCount);
        Assert.Equal(65537, mesh.triangles.Max());
    }
}
