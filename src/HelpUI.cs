/*
 * Help panel whose two close buttons both send "inactive" for cyderel.Help_op through
 * test_global._a. The panel does not hide itself here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帮助面板
/// </summary>
public class HelpUI : MonoBehaviour
{
    public static HelpUI Instance;

    private GameObject parentGO;
    private Button closeButton1;
    private Button closeButton2;

    void Awake()
    {
        parentGO = gameObject;
        Instance = this.GetComponent<HelpUI>();

        closeButton1 = parentGO.transform.Find("CloseButton1").GetComponent<Button>();
        closeButton2 = parentGO.transform.Find("CloseButton2").GetComponent<Button>();
    }

    void Start()
    {
        closeButton1.onClick.AddListener(() =>
        {
            OnClose();
        });
        closeButton2.onClick.AddListener(() =>
        {
            OnClose();
        });
    }

    void OnClose()
    {
        test_global._a("cyderel.Help_op", "inactive", null);
    }
}
