/*
 * Runs a login dialog: it wires the login, cancel and close buttons, and lets Tab switch focus
 * between the account and password fields.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SignInUI : MonoBehaviour
{
    public static SignInUI Instance;
    private GameObject parentGO;
    private InputField accountInputField;
    private InputField passwordInputField;
    private Image errorImage;
    private Button loginButton;
    private Button cancelButton;
    private Button closeButton;

    private void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<SignInUI>();
        errorImage = parentGO.transform.Find("ErrorImage").GetComponent<Image>();
        loginButton = parentGO.transform.Find("LoginButton").GetComponent<Button>();
        cancelButton = parentGO.transform.Find("CancelButton").GetComponent<Button>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        accountInputField = parentGO.transform.Find("AccountInputField").GetComponent<InputField>();
        passwordInputField = parentGO.transform.Find("PasswordInputField").GetComponent<InputField>();
    }

    private void Start()
    {
        // Login stores the account name in PlayerPrefs and removes any stored password. It then
        // passes the credentials, the logout button with its label, and the error image to
        // all_project's GetAccountIE coroutine, which runs on this component.
        loginButton.onClick.AddListener(()=> 
        {
            PlayerPrefs.SetString("username", accountInputField.text);
            PlayerPrefs.DeleteKey("password");
            StartCoroutine(all_project.Instance.GetAccountIE(accountInputField.text, passwordInputField.text, SceneUI.Instance.logoutButton, SceneUI.Instance.logoutButton.transform.Find("Text").GetComponent<Text>(), errorImage));
        });
        cancelButton.onClick.AddListener(() =>
        {
            GetClose();
        });
        closeButton.onClick.AddListener(() =>
        {
            GetClose();
        });
    }
    private void Update()
    {
        // Tab moves focus from either field to the other; with neither field focused it does
        // nothing.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (accountInputField.isFocused)
            {
                passwordInputField.Select();
            }
            else if (passwordInputField.isFocused)
            {
                accountInputField.Select();
            }
        }
    }

    /// <summary>
    /// Hides the dialog; both the cancel and the close button call this.
    /// </summary>
    public void GetClose()
    {
        parentGO.SetActive(false);
    }
}
