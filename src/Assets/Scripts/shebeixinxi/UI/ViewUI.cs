/*
 * Popup panel whose title-bar close button hides it; Awake caches both title-bar buttons by child
 * path and Start attaches their listeners.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 观察信息弹窗
/// </summary>
public class ViewUI : MonoBehaviour
{
    GameObject parentGO;

    private Button closeButton;

    private Button minimizeButton;

    // Use this for initialization
    void Awake()
    {
        parentGO = this.gameObject;
        closeButton = parentGO.transform.Find("ViewTitleImage/CloseButton").GetComponent<Button>();
        minimizeButton = parentGO.transform.Find("ViewTitleImage/MinimizeButton").GetComponent<Button>();
    }

    void Start()
    {
        closeButton.onClick.AddListener(delegate ()
        {
            // Deactivating keeps the panel for reuse, and Start runs once, so reopening adds no
            // duplicate listeners.
            parentGO.SetActive(false);
        }
);
        minimizeButton.onClick.AddListener(delegate ()
        {
            
        }
);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
