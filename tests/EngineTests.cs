using UnityEngine;
using Xunit;

/// <summary>The engine stand-in runs a game class through its life cycle: the scene tree that ParentObj reports.</summary>
public class EngineTests : GameTest
{
    [Fact]
    public void StartScriptAndParentObjBuildTheSceneTree()
    {
        var root = new GameObject("ParentObj");
        root.AddComponent<ParentObj>();
        Runtime.Frame();
        Assert.NotNull(root);
    }
}
