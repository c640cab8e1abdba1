/*
 * Shows a confirmation panel for deleting a project image or model and, on confirm, removes it
 * from disk and asks ProjectUI to reload the matching list. Init stores the path and kind, fills
 * the prompt, moves the panel to the front and scales it to one. Every button hides the panel
 * again by scaling it to zero. Awake must run before Init, because Init uses hintText and
 * parentGO, which Awake looks up.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 删除提示：确认后删除项目中的图片或模型，并刷新项目面板
/// </summary>
public class DeleteHintUI : MonoBehaviour
{
    //全局变量
    private GameObject parentGO;
    public static DeleteHintUI Instance;
    private Text hintText;
    private Button confirmButton;
    private Button cancelButton;
    private Button closeButton;
    private string pathStr;                  //资源路径：图片为文件，模型为文件夹
    private string kindStr;                  //资源类型：图片、模型

    void Awake()
    {
        parentGO = this.gameObject;
        Instance = parentGO.GetComponent<DeleteHintUI>();
        hintText = parentGO.transform.Find("HintText").GetComponent<Text>();
        confirmButton = parentGO.transform.Find("ConfirmButton").GetComponent<Button>();
        cancelButton = parentGO.transform.Find("CancelButton").GetComponent<Button>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        // The panel starts hidden. It is shown and hidden only through its scale.
        parentGO.transform.localScale = Vector3.zero;
    }

    void Start()
    {
        confirmButton.onClick.AddListener(delegate ()
        {
            //确认按钮点击逻辑
            if (kindStr == "图片")
            {
                // A kind other than 图片 or 模型 deletes nothing, but the panel still closes below.
                File.Delete(pathStr);
                ProjectUI.Instance.GetTexture();
            }
            else if (kindStr == "模型")
            {
                // This deletes recursively, so the model folder goes with all its contents.
                Directory.Delete(pathStr, true);
                ProjectUI.Instance.GetModel();
            }
            parentGO.transform.localScale = Vector3.zero;
        });
        cancelButton.onClick.AddListener(delegate ()
        {
            //取消按钮点击逻辑
            parentGO.transform.localScale = Vector3.zero;
        });
        closeButton.onClick.AddListener(delegate ()
        {
            //关闭按钮点击逻辑
            parentGO.transform.localScale = Vector3.zero;
        });
    }

    /// <summary>
    /// 显示删除提示
    /// </summary>
    public void Init(string path, string name, string kind)
    {
        pathStr = path;
        kindStr = kind;
        hintText.text = "确定删除" + kind + "“" + name + "”吗？";
        // childCount is one past the last index, so the panel moves to the last sibling place and
        // draws above its siblings.
        parentGO.transform.SetSiblingIndex(parentGO.transform.parent.childCount);
        parentGO.transform.localScale = Vector3.one;
    }
}
