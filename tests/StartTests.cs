using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's start: the start screen's spinning object; the README's example session: start screen, sign in, new VR project, editor, a toolbar title, cube, save, quit.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartScreensObjectSpins()
    {
        LoadScene("Login");
        Transform spinner = GameObject.Find("Container").GetComponentInChildren<Tween>().transform;
        Runtime.Run(1f);
        // Only movement is checked: any turn over 10° from identity within a second passes.
        Assert.True(Quaternion.Angle(Quaternion.identity, spinner.rotation) > 10f);
    }

    [Fact]
    public void ExampleSessionReachesTheEditorInsertsACubeAndSaves()
    {
        string repo = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "stubs", "Player", "example-vr.txt"))) repo = Path.GetDirectoryName(repo);
        // Forward slashes, like the script's /tmp path that this replaces.
        string player = Path.Combine(Work, "player").Replace('\\', '/');
        string session = File.ReadAllText(Path.Combine(repo, "stubs", "Player", "example-vr.txt")).Replace("/tmp/cyderel-player", player);
        var output = new StringWriter();
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        try
        {
            Console.SetIn(new StringReader(session));
            Console.SetOut(output);
            Player.Main(new[] { player });   // on a copy of the test's Assets, whose settings point at the test's service
        }
        finally
        {
            // Restored in finally, so a throwing Main still leaves later tests with the real
            // console.
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        string shown = output.ToString();
        Assert.Contains("Canvas/LoginUI/Text: 100%", shown);
        Assert.Contains("Canvas/Select_project_window_Bg/Select_project_window_project_name: [Demo]", shown);
        // The expected toolbar comes from Create.config's vr/ui1 items, so the check follows the
        // config.
        var toolbar = XDocument.Load(Path.Combine(Work, "Assets", "Scripts", "xml", "Create.config"))
            .Root.Element("vr").Element("ui1").Elements("item").Select(i => (string)i.Element("Iconpath"));
        // "\r" is dropped so the "\n" match holds with Windows line ends.
        foreach (string op in toolbar) Assert.Contains("Canvas/SceneUI/TitleImage/Mask/Grid/" + op + "\n", shown.Replace("\r", ""));
        Assert.Contains("Canvas/SceneUI/ToolbarImage/TitleImage/Text: 立方体", shown);   // the title of the button under the pointer
        Assert.Contains("ParentObj/BOX", shown);
        Assert.Contains("BOX", File.ReadAllText(Path.Combine(player, "Demo", "Demo.xml")));
    }
}
