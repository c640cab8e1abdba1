/*
 * Runs the help panel: either close button sends an "inactive" state for the help operation
 * through test_global._a, and the public button opens the help forum page in the system browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARHelpUI : MonoBehaviour
{
    public static ARHelpUI Instance;

    private GameObject parentGO;
    private Button closeButton1;
    private Button closeButton2;

    public Button but;
    private string url;

    void Awake()
    {
        parentGO = gameObject;
        Instance = this.GetComponent<ARHelpUI>();

        closeButton1 = parentGO.transform.Find("CloseButton1").GetComponent<Button>();
        closeButton2 = parentGO.transform.Find("CloseButton2").GetComponent<Button>();

        url = "http://forum.example/forum-2-1.html";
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
        but.onClick.AddListener(() =>
        {
            Application.OpenURL(url);
        });
    }

    void Update()
    {
    }

    void OnClose()
    {
        test_global._a("cyderel.ARHelp_op", "inactive", null);
    }
}
