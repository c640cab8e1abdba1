/*
 * Checks the go_connect messaging. A second connection to the broker named in the settings
 * subscribes to the go_connect topic and reads what the editor publishes when an object is scaled
 * through the gizmo. Each message is newline-separated key:value lines. Cancelling the quit prompt
 * must close go_connect's session and connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>go_connect: the change messages to the other editors on the ActiveMQ broker of the settings.</summary>
public class MessagingTests : GameTest
{
    [Fact]
    public void ScalingAnObjectSendsItsNewScaleToTheOtherEditors()
    {
        LoadScene("Login");
        Assert.True(Runtime.RunUntil(() => all_project.url_activemq != null, 10));   // the start screen reads the settings
        LoadScene("UI");
        // The listening connection uses the same url_activemq setting, so it reads the topic the
        // editor writes to.
        IConnection other = new ConnectionFactory(GetExml.Get("url_activemq")).CreateConnection();
        other.Start();
        ISession session = other.CreateSession();
        IMessageConsumer consumer = session.CreateConsumer(session.GetTopic("go_connect"));

        // a cube with its uuid marker, selected
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube), gizmo = GameObject.Find("transform");
        // The marker is a child named uuid:3f2a, and that exact name is later expected as a line
        // of the message.
        new GameObject("uuid:3f2a").transform.SetParent(cube.transform);
        cube.transform.position = gizmo.transform.position = new Vector3(0f, 1f, 0f);
        // All three gizmo controls target the cube, so the scale handle acts on it.
        gizmo.GetComponent<scaleControl>().target_obj = gizmo.GetComponent<PosControl>().target_obj = gizmo.GetComponent<rotationControl>().target_obj = cube;
        test_global._a("cyderel.Scale_op", "active");
        Runtime.Frame();
        // This is the x scale handle's screen point; pressing there and dragging 60 px right
        // stretches the cube along x.
        Vector3 at = lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(gizmo.transform.Find("scale/scale_x").position);
        Input.SetMousePosition(at); Input.PressMouse(0); Runtime.Frame();
        Input.SetMousePosition(at + new Vector3(60f, 0f, 0f)); Runtime.Frame();
        Input.ReleaseMouse(0); Runtime.Frame();

        var texts = new List<string>();
        // Receive with TimeSpan.Zero returns null when nothing is waiting, so this loop drains the
        // queue without blocking.
        for (IMessage m; (m = consumer.Receive(TimeSpan.Zero)) != null; ) texts.Add(((ITextMessage)m).Text);
        Assert.True(cube.transform.localScale.x > 1f);
        string[] last = texts.Last().Split('\n');
        Assert.Contains("uuid:3f2a", last);
        Assert.Contains("op:Yfreescale", last);
        // For a line scale:1.5,1,1, Substring(6) gives 1.5,1,1 and the array {1.5,1,1}. That array
        // must match the cube's new x and the untouched y and z.
        float[] scale = last.Single(l => l.StartsWith("scale:")).Substring(6).Split(',').Select(float.Parse).ToArray();
        Assert.Equal(new[] { cube.transform.localScale.x, 1f, 1f }, scale);
        other.Close();
    }

    [Fact]
    public void CancellingTheQuitPromptClosesTheSessionAndTheConnection()
    {
        LoadScene("UI");
        GameObject prompt = GameObject.Placeholder("QuitHintUI", true);
        prompt.AddComponent<QuitHintUI>();
        Runtime.Frame();
        go_connect.SendMsg(new GameObject("立方体"), "Yfreemove");

        EventSystem.Click(prompt.transform.Find("CancelButton").gameObject);
        // After cancelling, a quit is requested, and both sending and creating a session throw
        // InvalidOperationException.
        Assert.True(Application.quitRequested);
        Assert.Throws<InvalidOperationException>(() => go_connect.SendMsg(new GameObject("立方体"), "Yfreemove"));
        Assert.Throws<InvalidOperationException>(() => go_connect.connection.CreateSession());
    }
}
