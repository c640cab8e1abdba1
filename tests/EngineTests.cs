using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The helpers the jobs rest on (job 27): the scene tree that ParentObj keeps, the markers StartScript writes.</summary>
public class EngineTests : GameTest
{
    [Fact]
    public void ParentObjReportsTheSceneTreeWithItsMarkers()
    {
        var root = new GameObject("ParentObj");
        root.AddComponent<ParentObj>();
        var model = new GameObject("BOX");
        Assert.Equal("true", StartScript.insert_value(model, "needsave", "true"));
        Assert.Equal("update", StartScript.insert_value(model, "needsave", "true"));
        Runtime.Frame();

        ParentObj.ParentObjEvent += go => { };
        ParentObj.Instance.SetParent(null, model);

        Assert.Same(root.transform, model.transform.parent);
        Assert.Contains(model, ParentObj.parentObjList);
        var boxData = ParentObj.objList.Single();
        Assert.Same(model, boxData.GetObj());
        Assert.Equal("needsave:true", boxData.GetData().Single().GetObj().name);
        Assert.False(boxData.GetData().Single().GetObj().activeSelf);
    }
}
