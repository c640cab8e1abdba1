/*
 * Checks the two configuration readers the editor depends on. GetExml resolves setting keys and
 * captions. CreateXml writes a project's Create.config and fills the static menu dictionaries
 * typeARDict, typeVRDict and typeDict from it. The menu tests build a project folder under Work,
 * run GetCreateXml, and match each menu op against a class in the test_global assembly. Because
 * the dictionaries are static, one test clears them and loads again. The last test edits a copy of
 * the shipped config and clicks the rebuilt toolbar in the UI scene through Player.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The settings and the menu config the editor is built from.</summary>
public class SettingsAndMenuTests : GameTest
{
    [Fact]
    public void GetExmlGivesTheServiceAddressesAndTheCaptions()
    {
        // url_root has to resolve to the test's local service.
        Assert.StartsWith("http://127.0.0.1:", GetExml.Get("url_root"));
        Assert.Equal("PanelLightObj", GetExml.GetAttribute("PanelLightObj"));
        // An unknown key comes back as null, not as an exception.
        Assert.Null(GetExml.Get("no_such_key"));
    }

    [Theory]
    [InlineData("ar", "AR_op")]
    [InlineData("vr", "manyou_op")]
    public void CreateXmlBuildsTheMenuOfEachProjectType(string type, string own)
    {
        // The trailing slash matters, because Create.config is appended to this folder path
        // directly.
        string project = Path.Combine(Work, type) + "/";
        Directory.CreateDirectory(project);
        CreateXml.CreateInstance().GetCreateXml(project, type);

        Assert.True(File.Exists(project + "Create.config"));
        // The project type picks which static dictionary GetCreateXml fills, while typeDict is
        // read for either type.
        var menus = type == "ar" ? CreateXml.typeARDict : CreateXml.typeVRDict;
        var items = menus.Values.SelectMany(l => l).ToList();
        Assert.Contains(items, i => i.Iconpath == own);
        Assert.Contains(items, i => i.Iconpath == "Move_op" && i.Icontype == "操作");
        // Toolbar items and their sub-items are gathered so that every name ending in _op can be
        // looked up as a class of that name in the cyderel namespace; the message names any op
        // that has no class.
        var ops = items.Select(i => i.Iconpath).Concat(CreateXml.typeDict.Values.SelectMany(l => l).Select(i => i.TIconpath));
        foreach (string op in ops.Where(p => p.EndsWith("_op")))
            Assert.True(typeof(test_global).Assembly.GetType("cyderel." + op) != null, op);
        // The main-light op has one sub-item per Unity light type, and sorting makes the check
        // independent of the order in the config.
        var lights = CreateXml.typeDict.Values.SelectMany(l => l).Where(i => i.TIconpath == "MainLight_op");
        Assert.Equal(new[] { "Directional", "Point", "Spot" }, lights.Select(i => i.TIid).OrderBy(n => n));

        // Clearing the static dictionaries and loading a second time must give the same item
        // count, so the reload neither loses items nor duplicates them.
        CreateXml.typeARDict.Clear(); CreateXml.typeVRDict.Clear();
        CreateXml.CreateInstance().GetCreateXml(project, type);
        Assert.Equal(items.Count, (type == "ar" ? CreateXml.typeARDict : CreateXml.typeVRDict).Values.Sum(l => l.Count));
    }

    /// <summary>A project's menu config whose insert menu has an id other than 0 (13, the free one): the toolbar that SceneUI
    /// builds from it still gives the menu's buttons their op.</summary>
    [Fact]
    public void InsertMenuButtonsRunTheirOpUnderAnyMenuId()
    {
        OpenProject("VR");
        string config = File.ReadAllText(Application.dataPath + "/Scripts/xml/Create.config");
        // Only the zero ids change; everything else comes from the shipped config.
        File.WriteAllText(all_project.btn_path + "Create.config", config.Replace("<lid>0</lid>", "<lid>13</lid>").Replace("<Iid>0</Iid>", "<Iid>13</Iid>"));
        CreateXml.CreateInstance().GetCreateXml(all_project.btn_path, "vr");
        LoadScene("UI");

        Player.Do("click Canvas/SceneUI/TitleImage/Mask/Grid/Tool_op");
        Player.Do("click Canvas/SceneUI/TitleImage/Mask/Grid/Tool_op/Image/Text");   // 3D文字
        // The new object takes the 3dtext caption plus a counter starting at 1, and it is the last
        // entry under ParentObj.
        Assert.Equal(GetExml.GetAttribute("3dtext") + "1", ParentObj.parentObjList.Last().name);
        // The button's dropdown Image closes once a sub-item has been chosen.
        Assert.False(GameObject.Find("Canvas/SceneUI/TitleImage/Mask/Grid/Tool_op").transform.Find("Image").gameObject.activeSelf);
    }
}
