/*
 * Drives a quit-confirmation dialog that is shown by scaling it to one and hidden by scaling it to
 * zero; isBo records whether it is open. Init moves it to the end of its parent's child list so it
 * draws above its siblings. Confirm sends a scene-save message and then reuses cancel's shutdown:
 * set SceneUI.quitConfirmed, close any go_connect session and connection, and quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuitHintUI : MonoBehaviour
{
    //全局变量
    private GameObject parentGO;
    public bool isBo;
    public static QuitHintUI Instance;
    private Button confirmButton;
    private Button cancelButton;
    private Button closeButton;
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = parentGO.GetComponent<QuitHintUI>();
        confirmButton = parentGO.transform.Find("ConfirmButton").GetComponent<Button>();
        cancelButton = parentGO.transform.Find("CancelButton").GetComponent<Button>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        parentGO.transform.localScale = Vector3.zero;
        isBo = false;
    }
    void Start()
    {
        // Invoking cancel's onClick runs its shutdown listener after the save message, so both
        // buttons share one exit path.
        confirmButton.onClick.AddListener(delegate ()
        {
            //确认按钮点击逻辑
            test_global._a("cyderel.scene_to_xml_op", "active", null);
            //保存后退出（同不保存退出）
            cancelButton.onClick.Invoke();
        });
        cancelButton.onClick.AddListener(delegate ()
        {
            //取消按钮点击逻辑
            SceneUI.quitConfirmed = true;
            if (go_connect.session != null)
            {
                go_connect.session.Close();
            }
            if (go_connect.connection != null)
            {
                go_connect.connection.Close();
            }
            Application.Quit();
        });
        closeButton.onClick.AddListener(delegate ()
        {
            SceneUI.quitConfirmed = false;
            isBo = false;
            //关闭按钮点击逻辑
            parentGO.transform.localScale = Vector3.zero;
        });
    }
    void Update()
    {

    }
    public void Init()
    {
        // An index equal to childCount is clamped to the last position.
        parentGO.transform.SetSiblingIndex(parentGO.transform.parent.childCount);
        isBo = true;
        parentGO.transform.localScale = Vector3.one;
    }
}
