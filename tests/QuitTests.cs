/*
 * Drives the editor's quit prompt through clicks and Application.Quit. A quit request first shows
 * the prompt, scaled from zero to one, without quitting. Confirming saves the scene and then
 * quits. Closing the prompt hides it again, and the next quit brings it back as the last child.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Quitting the editor: the prompt (QuitHintUI) that SceneUI's close button and Application.Quit bring up, save and quit, close.</summary>
public class QuitTests : GameTest
{
    /// <summary>The editor's canvas with the toolbar (SceneUI) and the quit prompt, as the UI scene holds them.</summary>
    static Transform Editor()
    {
        Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
        GameObject sceneUI = GameObject.Placeholder("SceneUI", true), prompt = GameObject.Placeholder("QuitHintUI", true);
        sceneUI.transform.SetParent(canvas);
        prompt.transform.SetParent(canvas);
        sceneUI.AddComponent<SceneUI>();
        prompt.AddComponent<QuitHintUI>();
        // One frame runs before returning, so callers read QuitHintUI.Instance and the prompt's
        // scale only after both components have run.
        Runtime.Frame();
        return sceneUI.transform;
    }

    [Fact]
    public void TheCloseButtonAsksFirstAndConfirmingSavesAndQuits()
    {
        Transform sceneUI = Editor(), prompt = QuitHintUI.Instance.transform;
        new GameObject("ParentObj");
        cyderel.xml_to_scene_op.path = Work + "/scene.xml";
        Assert.Equal(Vector3.zero, prompt.localScale);

        EventSystem.Click(sceneUI.Find("TitleImage/CloseButton").gameObject);
        // The close button alone must not quit; the prompt opening is the whole effect.
        Assert.False(Application.quitRequested);
        Assert.Equal(Vector3.one, prompt.localScale);
        EventSystem.Click(prompt.Find("ConfirmButton").gameObject);

        Assert.Contains("cyderel.scene_to_xml_op", test_global.strList);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ClosingThePromptKeepsTheEditorAndTheNextQuitShowsItInFrontAgain()
    {
        Editor();
        Transform prompt = QuitHintUI.Instance.transform;
        Application.Quit();
        EventSystem.Click(prompt.Find("CloseButton").gameObject);
        Assert.Equal(Vector3.zero, prompt.localScale);
        // A sibling added after the prompt takes the last index, so the final check shows that the
        // next quit moves the prompt back in front.
        new GameObject("ColorUI").transform.SetParent(prompt.parent);

        Application.Quit();
        Assert.False(Application.quitRequested);
        Assert.Equal(Vector3.one, prompt.localScale);
        Assert.Equal(prompt.parent.childCount - 1, prompt.GetSiblingIndex());
    }
}
