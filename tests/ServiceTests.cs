/*
 * Runs the login scene and the editor against a server on a local port, signing in through the
 * project window's fields and buttons. The tests check the nickname and the saved account file,
 * the online catalogue and its downloads, posting feedback, and opening a project again on later
 * starts. SignInWindow waits for the service address before handing back the window. SignIn
 * reports the shown message, or null when no message is up. Catalogue and FeedbackForm build on
 * SignedInEditor, which must sign in before the UI scene loads. Several tests dispose the server
 * or restart mid-test to see how failures and later sessions behave.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The editor against the web service stand-in.</summary>
public class ServiceTests : GameTest
{
    /// <summary>The start screen up to the project window, where the user signs in.</summary>
    all_project SignInWindow()
    {
        LoadScene("Login");
        // A set all_project.url_root marks the Login scene as ready to sign in; the second
        // argument bounds the wait.
        Assert.True(Runtime.RunUntil(() => all_project.url_root != null, 20));
        Runtime.Frame();
        return GameObject.Find("Select_project_window_Bg").GetComponent<all_project>();
    }

    /// <summary>
    /// Fills both fields and clicks login, then waits until either a nickname appears or the
    /// message text changes. A second failure with an unchanged message keeps the wait running to
    /// its limit of 10. The result is read from the message image either way, since RunUntil's
    /// result is ignored here.
    /// </summary>
    static string SignIn(all_project project, string user, string password)
    {
        Transform window = project.Select_project_window_LoginAccount.transform;
        window.Find("AccountInputField").GetComponent<InputField>().text = user;
        window.Find("PasswordInputField").GetComponent<InputField>().text = password;
        Text message = window.Find("Image/Text").GetComponent<Text>();
        string before = message.text;
        EventSystem.Click(window.Find("LoginButton").gameObject);
        Runtime.RunUntil(() => all_project.nickName != null || message.text != before, 10);
        // A hidden message image means success to these tests; callers confirm it by checking
        // all_project.nickName.
        return window.Find("Image").gameObject.activeSelf ? message.text : null;
    }

    [Fact]
    public void SigningInShowsTheNickname()
    {
        all_project window = SignInWindow();
        Assert.Null(SignIn(window, "teacher", "teach123"));
        Assert.Equal("李老师", all_project.nickName);
        Text nick = window.ProjectBack.transform.Find("Select_project_window_enter/Text").GetComponent<Text>();
        Assert.Equal("...", nick.text);   // StartScript.TextSize cuts it to the button's 30 pixels
        Assert.False(string.IsNullOrEmpty(all_project.userId));
        // Signing in writes account.txt under all_project.filePath, and the password must not
        // appear in the PlayerPrefs file.
        Assert.True(File.Exists(all_project.filePath + "account.txt"));
        Assert.DoesNotContain("teach123", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

        File.SetLastWriteTime(all_project.filePath + "account.txt", DateTime.Now.AddDays(-1));   // yesterday's token
        Restart();   // the next day's start fills in the account, not the password
        window = SignInWindow();
        Transform fields = window.Select_project_window_LoginAccount.transform;
        Assert.Equal("teacher", fields.Find("AccountInputField").GetComponent<InputField>().text);
        // On the later start only the account is filled, so the password is typed again to sign
        // in.
        Assert.Equal("", fields.Find("PasswordInputField").GetComponent<InputField>().text);
        Assert.Null(SignIn(window, "teacher", "teach123"));
        Assert.Equal("李老师", all_project.nickName);
    }

    [Fact]
    public void SignInWhileTheServiceIsDownStopsQuietlyAndWorksOnceItIsBack()
    {
        all_project window = SignInWindow();
        // With the server gone the click fails quietly: SignIn returns null, no nickname is set
        // and nothing is logged as an error.
        server.Dispose();
        Assert.Null(SignIn(window, "teacher", "teach123"));
        Assert.Null(all_project.nickName);
        Assert.Empty(Runtime.Errors);
        // A new server on the same port, serving the data folder beside the test binaries, lets
        // the same window sign in without being reopened.
        using (Server.Start(server.Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
            Assert.Null(SignIn(window, "teacher", "teach123"));
        Assert.Equal("李老师", all_project.nickName);
    }

    [Fact]
    public void SignInRefusesEmptyFieldsAndAWrongPassword()
    {
        all_project window = SignInWindow();
        // An empty password and a wrong password each return the window's message; neither sets a
        // nickname or writes account.txt.
        Assert.Equal("账号/密码不能为空!对不起，请您输入用户名和密码", SignIn(window, "teacher", ""));
        Assert.Equal("对不起，您输入用户名/密码错误！", SignIn(window, "teacher", "wrong"));
        Assert.Null(all_project.nickName);
        Assert.False(File.Exists(all_project.filePath + "account.txt"));
    }

    /// <summary>The signed-in editor of an AR project.</summary>
    void SignedInEditor()
    {
        Assert.Null(SignIn(SignInWindow(), "teacher", "teach123"));
        // LoginUI.value picks the project type the UI scene opens with: AR here, VR in the
        // resources test.
        LoginUI.value = "AR";
        LoadScene("UI");
    }

    /// <summary>The online resources of the signed-in AR editor, opened on the first page of goods: its tiles.</summary>
    Transform[] Catalogue()
    {
        SignedInEditor();
        Assert.True(Runtime.RunUntil(() => DataBase.Instance.typeStrDic.Count == 2, 10));   // the AR categories of the service's data
        test_global._a("cyderel.Environment_op", "active");
        Transform grid = GameObject.Find("Canvas/EnvironmentObjUI/Mask/Grid/ContentMask/ContentGrid").transform;
        // A tile counts as shown when it is an active child of the grid other than ContentParent.
        Func<Transform[]> shown = () => grid.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name != "ContentParent").ToArray();
        // Four tiles are not enough: each tile's ch_name must also be filled before the page
        // counts as loaded.
        Assert.True(Runtime.RunUntil(() => shown().Length == 4 && shown().All(t => t.GetComponent<DownLoad>().ch_name != ""), 10));
        return shown();
    }

    [Fact]
    public void TheCatalogueShowsTheFirstPageOfGoodsAndDownloadsAModelIntoTheProject()
    {
        Transform[] shown = Catalogue();
        Assert.Equal(new[] { "交通", "家具" }, DataBase.Instance.typeStrDic.Keys.OrderBy(k => k));
        Assert.Equal(new[] { "木制", "办公" }, DataBase.Instance.typeStrDic["家具"].Single(c => c.CategoryName == "椅子").LableList);
        Assert.Equal(new[] { "木椅", "办公椅", "长凳", "摇椅" }, shown.Select(t => t.GetComponent<DownLoad>().ch_name));
        Assert.Equal("共2页，跳转至:", GameObject.Find("Canvas/EnvironmentObjUI/PageGrid/GoToImage/Text").GetComponent<Text>().text);

        // to the second page and back: the tiles are used again, and a click downloads once
        Transform chair = shown[0];
        // Paging forward and back reuses the same tile object, so the first tile's ch_name changes
        // to the second page's first good and then returns to 木椅.
        EventSystem.Click(GameObject.Find("Canvas/EnvironmentObjUI/PageGrid/PageDownButton"));
        Assert.True(Runtime.RunUntil(() => chair.GetComponent<DownLoad>().ch_name == "高脚凳", 10));
        EventSystem.Click(GameObject.Find("Canvas/EnvironmentObjUI/PageGrid/PageUpButton"));
        Assert.True(Runtime.RunUntil(() => chair.GetComponent<DownLoad>().ch_name == "木椅", 10));
        Runtime.Run(1);
        EventSystem.Click(chair.Find("DownLoadButton").gameObject);
        Assert.True(Runtime.RunUntil(() => chair.Find("CompleteImage").gameObject.activeSelf, 10));
        // The downloaded model lands in Model/Chair under the project path, with Name.txt holding
        // the tile's display name.
        Assert.True(File.Exists(all_project.btn_path + "Model/Chair/Chair.obj"));
        Assert.Equal("木椅", File.ReadAllText(all_project.btn_path + "Model/Chair/Name.txt"));
        Runtime.Run(1);
        // Assert.Single with a value checks that the zip was requested exactly once, even after
        // another second of frames.
        Assert.Single(server.Requests, "/arvr-web/f/models/Chair.zip");
    }

    /// <summary>The service stops answering during a download (13 seconds, the player at ten frames a second), then drops it.</summary>
    [Fact]
    public void ADownloadKeepsItsBarUntilItEndsAndOneThatFailsOffersTheDownloadAgain()
    {
        Transform chair = Catalogue()[0];
        server.Dispose();
        // A bare listener on the freed port accepts connections but never answers, so the download
        // hangs instead of failing at once.
        TcpListener silent = new TcpListener(IPAddress.Loopback, server.Port);
        silent.Start();
        EventSystem.Click(chair.Find("DownLoadButton").gameObject);
        // At 0.1 per frame, Run(13) covers about 130 frames; finally restores 0.02 so a failed
        // assertion does not leave the slow rate behind.
        Runtime.FrameTime = 0.1f;
        try { Runtime.Run(13); }
        finally { Runtime.FrameTime = 0.02f; }
        Assert.True(chair.Find("SliderBackImage").gameObject.activeSelf);
        Assert.False(chair.Find("CompleteImage").gameObject.activeSelf);

        // Stopping the listener drops the held connection; the tile returns to its download
        // button, hides the bar and leaves no Model/Chair folder.
        silent.Stop();
        Assert.True(Runtime.RunUntil(() => chair.Find("DownLoadButton").gameObject.activeSelf, 5));
        Assert.False(chair.Find("SliderBackImage").gameObject.activeSelf);
        Assert.False(chair.Find("CompleteImage").gameObject.activeSelf);
        Assert.False(Directory.Exists(all_project.btn_path + "Model/Chair"));
    }

    /// <summary>The online resources open empty, without errors, when the service refuses the label list (an address it does not have), and when it is gone (no token).</summary>
    [Fact]
    public void TheOnlineResourcesOpenEmptyWhenTheServiceCannotGiveTheCatalogue()
    {
        string settings = Path.Combine(Application.streamingAssetsPath, "Exml.xml");
        // Rewrites the settings file in streaming assets so the label-list request goes to a path
        // the server does not serve.
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("/f/goods/lables", "/f/goods/none"));
        foreach (bool gone in new[] { false, true })
        {
            // The second pass restarts without signing in and disposes the server, so the
            // catalogue cannot be fetched at all.
            if (gone) { Restart(); server.Dispose(); }
            LoginUI.value = "VR";
            LoadScene("UI");
            Runtime.Run(2);
            test_global._a("cyderel.Environment_op", "active");
            Runtime.Run(1);
            Assert.Empty(DataBase.Instance.typeStrDic);
            // Only TypeAButton remains in the type grid: with an empty typeStrDic no category
            // button is added.
            Assert.Equal(new[] { "TypeAButton" }, GameObject.Find("Canvas/EnvironmentObjUI/Mask/Grid/TypeContentGrid/TypeAGrid").transform.Cast<Transform>().Select(t => t.name));
            Assert.Empty(Runtime.Errors);
        }
    }

    /// <summary>The feedback form of the signed-in editor, with a phone number as the contact.</summary>
    yijian FeedbackForm()
    {
        SignedInEditor();
        test_global._a("cyderel.yijian_op", "active");
        yijian form = GameObject.Find("Canvas/yijian").GetComponent<yijian>();
        Runtime.Frame();
        form.yj_lianxi.GetComponent<InputField>().text = "13912345678";
        return form;
    }

    [Fact]
    public void FeedbackReachesTheService()
    {
        yijian form = FeedbackForm();
        form.yj_neirong.GetComponent<InputField>().text = "希望增加更多模型";
        EventSystem.Click(form.transform.Find("yijian/SaveButton").gameObject);
        // server.Feedback holds one field dictionary per accepted post; contacts, content and
        // userId are compared with the form and the signed-in user.
        Assert.True(Runtime.RunUntil(() => server.Feedback.Count == 1, 10));
        Assert.Equal("13912345678", server.Feedback[0]["contacts"]);
        Assert.Equal("希望增加更多模型", server.Feedback[0]["content"]);
        Assert.Equal(all_project.userId, server.Feedback[0]["userId"]);
        Assert.True(form.transform.Find("HintImage/TriumphText").gameObject.activeSelf);
    }

    [Fact]
    public void FeedbackRefusedByTheServiceIsShownAsAnErrorAndAnExpiredTokenIsRenewed()
    {
        yijian form = FeedbackForm();   // no content: the service refuses it
        Transform hint = form.transform.Find("HintImage");
        EventSystem.Click(form.transform.Find("yijian/SaveButton").gameObject);
        Runtime.Run(1f);
        Assert.Empty(server.Feedback);
        // A refused post shows ErrorText rather than TriumphText, and the hint's button leads back
        // to the form.
        Assert.True(hint.Find("ErrorText").gameObject.activeSelf);
        Assert.False(hint.Find("TriumphText").gameObject.activeSelf);
        EventSystem.Click(hint.Find("Button").gameObject);
        Assert.True(form.yj.activeInHierarchy);   // back to the form

        File.SetLastWriteTime(all_project.filePath + "account.txt", DateTime.Now.AddDays(-1));   // yesterday's token
        form.yj_neirong.GetComponent<InputField>().text = "希望增加更多模型";
        EventSystem.Click(form.transform.Find("yijian/SaveButton").gameObject);
        // With the account file dated a day back, the post still arrives once and the success hint
        // follows.
        Assert.True(Runtime.RunUntil(() => server.Feedback.Count == 1, 10));
        Assert.True(Runtime.RunUntil(() => hint.Find("TriumphText").gameObject.activeSelf, 10));
    }

    /// <summary>The editor's objects once the project's scene has loaded: name, and the type of a light.</summary>
    static string[] Scene()
    {
        // The wait ends once ParentObj exists and the loader's cancall is back to zero; on failure
        // the message lists the logged errors.
        Assert.True(Runtime.RunUntil(() => GameObject.Find("ParentObj") != null && cyderel.xml_to_scene_op.cancall == 0, 20), string.Join("\n", Runtime.Errors));
        // Each entry is the child's name followed by the types of any lights under it, e.g.
        // "PanelLightObj Point" for the inserted point light and "BOX" for the cube.
        return GameObject.Find("ParentObj").transform.Cast<Transform>()
            .Select(t => string.Join(" ", t.GetComponentsInChildren<Light>().Select(l => (object)l.type).Prepend(t.name))).ToArray();
    }

    /// <summary>A project made in the project window, then opened on later starts from the recent list and through 打开.</summary>
    [Fact]
    public void AProjectMadeOnOneStartOpensOnTheNextFromTheRecentListAndThroughOpen()
    {
        all_project window = SignInWindow();
        Assert.Null(SignIn(window, "teacher", "teach123"));   // no recent projects: the new-project panel
        EventSystem.Click(window.Select_project_window_NewProject.transform.Find("VRButton").gameObject);
        window.Select_project_window_project_name.GetComponent<InputField>().text = "Demo";
        window.Select_project_window_project_path.GetComponent<InputField>().text = Work + "/Demo/";
        // Creating the project opens the editor; the next Scene call waits for its scene to load.
        EventSystem.Click(window.Select_project_window_NewProject.transform.Find("CreateButton").gameObject);
        Scene();
        Transform toolbar = GameObject.Find("Canvas/SceneUI/TitleImage/Mask/Grid").transform;
        EventSystem.Click(toolbar.Find("NewCube_op").gameObject);
        EventSystem.Click(toolbar.Find("MainLight_op").gameObject);
        // MainLight_op opens the light choices, and its Point entry inserts a point light.
        EventSystem.Click(toolbar.Find("MainLight_op/Image/Point").gameObject);
        Runtime.Run(0.1f);
        string[] made = Scene();
        Assert.Equal(new[] { "BOX", "PanelLightObj Point" }, made.Skip(1));   // after the start point
        // Saves the scene through the toolbar so the later starts have something to open.
        EventSystem.Click(toolbar.Find("scene_to_xml_op").gameObject);

        Restart();
        Assert.Null(SignIn(window = SignInWindow(), "teacher", "teach123"));   // the recent list
        EventSystem.Click(window.Select_project_window_project.transform.Find("VRButton").gameObject);   // the VR projects
        Player.Do("click Canvas/Select_project_window_Bg/Demo.xmlanniu");   // the pointer on the tile: but_anxia checks it
        // The reopened scene must list the same names and light types as before the save.
        Assert.Equal(made, Scene());

        Restart();
        Assert.Null(SignIn(window = SignInWindow(), "teacher", "teach123"));
        // The third start opens the same project through the file dialog instead of the recent
        // list.
        Open(window, Work + "/Demo", "Demo.xml");
        Assert.Equal(made, Scene());
    }

    /// <summary>打开: a scene file picked in the file dialog.</summary>
    static void Open(all_project window, string folder, string file)
    {
        EventSystem.Click(window.ProjectBack.transform.Find("Select_project_window_Open").gameObject);
        Runtime.Frame();
        Transform dialog = GameObject.Find("Canvas/SaveUI").transform;
        dialog.Find("PathInputField").GetComponent<InputField>().text = folder;
        // Setting text from code does not raise onEndEdit, so it is invoked by hand to make the
        // dialog list the folder.
        dialog.Find("PathInputField").GetComponent<InputField>().onEndEdit.Invoke(folder);
        // Picks the one active list entry whose label equals the file name; Single fails if none
        // or several match.
        EventSystem.Click(dialog.Find("Hierarchy/Mask/Grid").Cast<Transform>().Single(b => b.gameObject.activeSelf && b.Find("Text").GetComponent<Text>().text == file).gameObject);
        EventSystem.Click(dialog.Find("OpenButton").gameObject);
    }

    [Fact]
    public void ASceneFileWithoutItsProjectTypeFileLeavesTheProjectWindowOpen()
    {
        all_project window = SignInWindow();
        Assert.Null(SignIn(window, "teacher", "teach123"));
        Directory.CreateDirectory(Work + "/Old");
        File.WriteAllText(Work + "/Old/Old.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>");   // no Old.txt beside it
        Open(window, Work + "/Old", "Old.xml");
        Runtime.Frame();
        // One frame after Open, the project window must still be active: a scene file with no type
        // file beside it is not opened.
        Assert.True(window.gameObject.activeInHierarchy);
    }
}
