using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The editor against the web service stand-in, started on a free port (jobs 3, 19, 20).</summary>
public class ServiceTests : GameTest
{
    readonly Server server;

    public ServiceTests()
    {
        server = Server.Start(0, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
        string settings = Path.Combine(Application.streamingAssetsPath, "Exml.xml");
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("127.0.0.1:8360", "127.0.0.1:" + server.Port));
    }

    public override void Dispose()
    {
        base.Dispose();
        server.Dispose();
    }

    /// <summary>The start screen up to the project window, where the user signs in.</summary>
    all_project SignInWindow()
    {
        LoadScene("Login");
        Assert.True(Runtime.RunUntil(() => all_project.url_root != null, 20));
        Runtime.Frame();
        return GameObject.Find("Select_project_window_Bg").GetComponent<all_project>();
    }

    static string SignIn(all_project project, string user, string password)
    {
        Transform window = project.Select_project_window_LoginAccount.transform;
        window.Find("AccountInputField").GetComponent<InputField>().text = user;
        window.Find("PasswordInputField").GetComponent<InputField>().text = password;
        Text message = window.Find("Image/Text").GetComponent<Text>();
        string before = message.text;
        EventSystem.Click(window.Find("LoginButton").gameObject);
        Runtime.RunUntil(() => all_project.nickName != null || message.text != before, 10);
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
        Assert.True(File.Exists(all_project.filePath + "account.txt"));
    }

    [Fact]
    public void SignInRefusesEmptyFieldsAndAWrongPassword()
    {
        all_project window = SignInWindow();
        Assert.Equal("账号/密码不能为空!对不起，请您输入用户名和密码", SignIn(window, "teacher", ""));
        Assert.Equal("对不起，您输入用户名/密码错误！", SignIn(window, "teacher", "wrong"));
        Assert.Null(all_project.nickName);
        Assert.False(File.Exists(all_project.filePath + "account.txt"));
    }
}
