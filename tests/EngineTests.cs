/*
 * Tests two helpers. One checks that StartScript.insert_value marks an object and that
 * ParentObj.SetParent then files that object and its marker in ParentObj's static lists. The other
 * checks that StartScript.SetCopy merges a template tree into a destination folder that already
 * exists.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The helpers the editor rests on: the scene tree that ParentObj keeps, the markers StartScript writes, its copy of the template folders.</summary>
public class EngineTests : GameTest
{
    [Fact]
    public void ParentObjReportsTheSceneTreeWithItsMarkers()
    {
        var root = new GameObject("ParentObj");
        root.AddComponent<ParentObj>();
        var model = new GameObject("BOX");
        // The first write of a key returns the value given. Every later write of the same key
        // returns "update", whether or not the value changes.
        Assert.Equal("true", StartScript.insert_value(model, "needsave", "true"));
        Assert.Equal("update", StartScript.insert_value(model, "needsave", "true"));
        Assert.Equal("update", StartScript.insert_value(model, "needsave", "false"));   // a new value replaces the old
        Assert.Equal("update", StartScript.insert_value(model, "needsave", "true"));
        Runtime.Frame();

        ParentObj.ParentObjEvent += go => { };
        ParentObj.Instance.SetParent(null, model);

        Assert.Same(root.transform, model.transform.parent);
        Assert.Contains(model, ParentObj.parentObjList);
        var boxData = ParentObj.objList.Single();
        Assert.Same(model, boxData.GetObj());
        // The marker is a child object named "key:value" that carries the last value written, and
        // it is inactive.
        Assert.Equal("needsave:true", boxData.GetData().Single().GetObj().name);
        Assert.False(boxData.GetData().Single().GetObj().activeSelf);
    }

    [Fact]
    public void TemplatesCopiedIntoAFolderThatIsThereAlreadyLandInItWithTheirSubfolders()
    {
        // The destination is the "Model" folder, and it already holds an empty "chair" folder, so
        // the copy has to merge into it.
        string from = Path.Combine(Work, "templates"), to = Directory.CreateDirectory(Path.Combine(Work, "project", "Model", "chair")).Parent.FullName;
        Directory.CreateDirectory(Path.Combine(from, "chair", "map"));
        File.WriteAllText(Path.Combine(from, "chair", "chair.obj"), "v 0 0 0\n");
        File.WriteAllText(Path.Combine(from, "chair", "map", "wood.jpg"), "jpg");
        StartScript.SetCopy(from, to, "VR");
        Assert.True(File.Exists(Path.Combine(to, "chair", "chair.obj")));
        Assert.True(File.Exists(Path.Combine(to, "chair", "map", "wood.jpg")));
    }
}
