/*
 * Runs a top bar that switches between a scene mode and an environment mode, disabling the button
 * of whichever mode is active. Awake caches child objects by path, then Start sets scene mode and
 * wires both buttons. The scene button shows BackImage2 and calls
 * EnvironmentObjUI.Instance.Release, while GetEnvironment hides it and calls Init on that same
 * object. Other scripts reach the bar through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顶部按钮栏UI
/// </summary>
public class UIScene : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is only usable once this object has woken.
    /// </summary>
    public static UIScene Instance;

    private GameObject parentGO;

    private GameObject backObj;

    private Button sceneButton;
    private Button environmentButton;

    private Button privotButton;

    public GameObject arBackImage;

    // Use this for initialization
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = parentGO.GetComponent<UIScene>();
        // Find returns null for a missing path and the chained call then throws, so these child
        // names must exist.
        backObj = parentGO.transform.Find("BackImage2").gameObject;
        sceneButton = parentGO.transform.Find("SceneButton").GetComponent<Button>();
        environmentButton = parentGO.transform.Find("EnvironmentButton").GetComponent<Button>();
        privotButton = parentGO.transform.Find("BackImage2/2DButton").GetComponent<Button>();

        arBackImage = parentGO.transform.Find("ARBackImage").gameObject;
    }

    void Start()
    {

        // ARBackImage is shown only when LoginUI.value equals "AR" exactly.
        if (LoginUI.value == "AR")
        {
            arBackImage.SetActive(true);
        }
        else {
            arBackImage.SetActive(false);
        }

        // The environment button stays hidden until Init is called.
        backObj.SetActive(true);
        environmentButton.gameObject.SetActive(false);
        sceneButton.interactable = false;
        sceneButton.onClick.AddListener(delegate ()
        {
            sceneButton.interactable = false;
            environmentButton.interactable = true;
            backObj.SetActive(true);
            EnvironmentObjUI.Instance.Release();
        }
);
        environmentButton.onClick.AddListener(delegate ()
        {
            GetEnvironment();
        }
        );
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Used both by the environment button and by outside callers.
    /// </summary>
    public void GetEnvironment()
    {
        environmentButton.interactable = false;
        sceneButton.interactable = true;
        backObj.SetActive(false);
        EnvironmentObjUI.Instance.Init();
    }

    /// <summary>
    /// 切换到传入VR保存的环境
    /// </summary>
    public void Init()
    {
        // Unlike GetEnvironment, this reveals the environment button and does not call
        // EnvironmentObjUI.Instance.Init.
        environmentButton.gameObject.SetActive(true);
        environmentButton.interactable = false;
        sceneButton.interactable = true;
        backObj.SetActive(false);
    }
}
