/*
 * Drives the start-up window of an AR/VR project editor: it logs the user in, then lets them
 * reopen a listed project, create a new one or open a project file from disk. Start reads the
 * project list from config.txt, builds one button per existing project folder into separate AR and
 * VR lists, and opens the login panel first. GetAccountIE caches an authorization response in
 * account.txt, exchanges its token plus the typed credentials for a user record, and then reveals
 * the New, Open and enter buttons. SetUrl must have filled url, tokenUrl and filePath before any
 * login attempt. Every path ends by setting the shared static paths and type, calling
 * LoginUI.loginUI.SetScene and hiding this window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using cyderel;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class all_project : MonoBehaviour
{
	/// <summary>
	/// Static so other scripts can read the server addresses and paths after SetUrl has filled
	/// them.
	/// </summary>
	public static string url_root;

	public static string url_ip;

	public static string url_360vrs;

	public static string url_activemq;

	/// <summary>
	/// Template button that Start clones for each project entry; clones take its parent so they
	/// land in the same list layout.
	/// </summary>
	public GameObject copy_but;

	/// <summary>
	/// Base folder for account.txt and new projects; SetUrl derives it from the data path and
	/// OnEvent overwrites it with the folder picked in the save dialog.
	/// </summary>
	public static string filePath;

	public static string token;

	/// <summary>
	/// Reference to the component on this object, set in Awake so other scripts can reach this
	/// window.
	/// </summary>
	public static all_project Instance;

	public GameObject Select_project_window_project;

	public GameObject Select_project_window_NewProject;

	public GameObject Select_project_window_project_path;

	public GameObject Select_project_window_project_name;

	public GameObject Select_project_window_LoginAccount;

    public GameObject window_vr;

    public GameObject window_ar;

	public GameObject ProjectBack;

	private ArrayList arrlist = new ArrayList();

	public Image sceneNameImage1;

	public Image sceneNameImage2;

	/// <summary>
	/// Folder of the chosen project with a trailing slash; btn_pathorname is that folder plus the
	/// project's .xml file name.
	/// </summary>
	public static string btn_path;

	public static string btn_pathorname;

	/// <summary>
	/// Set by vr() and ar(); create_file reads it to pick the VR or AR project type.
	/// </summary>
	private bool is_vr;

	public static string nickName;

	public static string userId;

	/// <summary>
	/// Holds the config lines after Start, which GetAccountIE checks for emptiness to choose
	/// between the new-project panel and the project list; but_anxia and OpenEvent reuse it for the
	/// lines of a project's .txt type file.
	/// </summary>
	private string[] s;

	/// <summary>
	/// Project type read from the first line of a project's .txt file or chosen in create_file,
	/// passed to LoginUI.loginUI.SetScene.
	/// </summary>
	public static string type;

	private InputField accountInputField;

	private InputField passwordInputField;

	private Button loginButton;

	private Button cancelButton;

	private Button newARButton;

	private Button newVRButton;

	private Button projectARButton;

	private Button projectVRButton;

	/// <summary>
	/// Project buttons sorted by the type field of their config line so SetProjectType can show one
	/// group at a time.
	/// </summary>
	private List<GameObject> ARObjList;

	private List<GameObject> VRObjList;

	private string format;

	private string appId;

	private string secret;

	/// <summary>
	/// Lifetime in seconds of the cached authorization response, read from its content.expireIn
	/// field.
	/// </summary>
	private float expireIn;

	private string tokenUrl;

	private string url;

	/// <summary>
	/// The two fields that Tab switches between in Update; LoginAccount points them at account and
	/// password, create_project at project path and name.
	/// </summary>
	private InputField inputField1;

	private InputField inputField2;

	private void Awake()
	{
		Instance = GetComponent<all_project>();
		// Child lookups by name, so renaming these objects in the scene breaks Awake with a null
		// reference.
		accountInputField = Select_project_window_LoginAccount.transform.Find("AccountInputField").GetComponent<InputField>();
		passwordInputField = Select_project_window_LoginAccount.transform.Find("PasswordInputField").GetComponent<InputField>();
		newARButton = Select_project_window_NewProject.transform.Find("ARButton").GetComponent<Button>();
		newVRButton = Select_project_window_NewProject.transform.Find("VRButton").GetComponent<Button>();
		projectARButton = Select_project_window_project.transform.Find("ARButton").GetComponent<Button>();
		projectVRButton = Select_project_window_project.transform.Find("VRButton").GetComponent<Button>();
		ARObjList = new List<GameObject>();
		VRObjList = new List<GameObject>();
	}

	private void Start()
    {
        // Each line has the form path*name.xml*isVr*date*type, the format create_file appends.
        s = File.ReadAllLines(Application.dataPath + "/Resources/select_window/config.txt");
		for (int i = 0; i < s.Length; i++)
		{
			arrlist.Add(s[i]);
		}
		// Walking backwards makes the most recently appended project the first clone, so newer
		// projects sit higher in the list.
		for (int num = arrlist.Count - 1; num >= 0; num--)
		{
			string[] array = arrlist[num].ToString().Split('*');
			// Entries whose folder no longer exists get no button but stay in config.txt.
			if (Directory.Exists(array[0]))
			{
				GameObject projectButton = Instantiate(copy_but);
				projectButton.transform.parent = copy_but.transform.parent;
				projectButton.transform.localScale = Vector3.one;
				projectButton.transform.FindChild("Select_project_window_Btn_name").GetComponent<Text>().text = array[1];
				projectButton.transform.FindChild("Select_project_window_Btn_path").GetComponent<Text>().text = array[0];
				projectButton.transform.FindChild("Select_project_window_Btn_Time").GetComponent<Text>().text = array[3];
				projectButton.SetActive(true);
				projectButton.name = array[1] + "anniu";
				projectButton.GetComponent<Button>().onClick.AddListener(but_anxia);
				projectButton.transform.localPosition = new Vector3(0f, 0f, -10f);
				// A type other than VR or AR leaves the button active but in neither list, so
				// SetProjectType never hides it.
				if (array[4] == "VR")
				{
					VRObjList.Add(projectButton);
				}
				if (array[4] == "AR")
				{
					ARObjList.Add(projectButton);
				}
			}
		}
		sceneNameImage1.gameObject.SetActive(true);
		sceneNameImage2.gameObject.SetActive(false);
		loginButton = Select_project_window_LoginAccount.transform.Find("LoginButton").GetComponent<Button>();
		cancelButton = Select_project_window_LoginAccount.transform.Find("CancelButton").GetComponent<Button>();
		// The login panel is shown first; the New, Open and enter buttons stay hidden until
		// GetAccountIE succeeds.
		LoginAccount();
		Select_project_window_project.SetActive(false);
		// onEndEdit also fires when the field loses focus, so the Return check limits this
		// shortcut to pressing Enter in the password field.
		passwordInputField.onEndEdit.AddListener(delegate
		{
			if (Input.GetKeyDown(KeyCode.Return))
			{
                PlayerPrefs.SetString("username", accountInputField.text);
                PlayerPrefs.DeleteKey("password");
                StartCoroutine(GetAccountIE(accountInputField.text, passwordInputField.text, ProjectBack.transform.Find("Select_project_window_enter").GetComponent<Button>(), ProjectBack.transform.Find("Select_project_window_enter/Text").GetComponent<Text>(), Select_project_window_LoginAccount.transform.Find("Image").GetComponent<Image>()));
			}
		});
		newARButton.onClick.AddListener(delegate
		{
			ar();
		});
		newVRButton.onClick.AddListener(delegate
		{
			vr();
		});
		Select_project_window_NewProject.transform.Find("CreateButton").GetComponent<Button>().onClick.AddListener(create_file);
		ProjectBack.transform.Find("Select_project_window_New").GetComponent<Button>().onClick.AddListener(create_project);
		ProjectBack.transform.Find("Select_project_window_Open").GetComponent<Button>().onClick.AddListener(open_path);
		// Opens on the AR tab: AR buttons visible, AR tab button disabled to mark it as selected.
		SetProjectType(true);
		projectARButton.onClick.AddListener(delegate
		{
			SetProjectType(true);
		});
		projectVRButton.onClick.AddListener(delegate
		{
			SetProjectType(false);
		});
	}

	/// <summary>
	/// true shows the AR projects and false the VR ones; the tab button for the shown group is made
	/// non-interactable so it reads as selected.
	/// </summary>
	private void SetProjectType(bool isBo)
	{
		projectARButton.interactable = !isBo;
		projectVRButton.interactable = isBo;
		foreach (GameObject aRObj in ARObjList)
		{
			aRObj.SetActive(isBo);
		}
		foreach (GameObject vRObj in VRObjList)
		{
			vRObj.SetActive(!isBo);
		}
	}

	private IEnumerator SetWWW()
	{
		WWW w = new WWW("http://192.168.1.88:8080/arvr-web/f/down/client/down");
		yield return w;
		Debug.Log(w.text);
	}

	/// <summary>
	/// GetAccountIE builds its requests from url and tokenUrl and stores its cache under filePath,
	/// so this must run before any login attempt.
	/// </summary>
	public void SetUrl()
	{
		url_ip = GetExml.Get("url_ip");
		url_root = GetExml.Get("url_root");
		url_360vrs = GetExml.Get("url_360vrs");
		url_activemq = GetExml.Get("url_activemq");
		// Replacing "/Assets" puts filePath in the folder above the Unity data folder, ending with
		// a separator.
		filePath = Application.dataPath.Replace("/Assets", "/") + "/";
		url_activemq = GetExml.Get("url_activemq");
        url = url_root + "/api/authorize?format=json&interfaceId=100011&timestamp=20160129134502&appId=APP_ID_PLACEHOLDER&abilityId=100000&testFlag=0&version=1.0&token=";
        tokenUrl = url_root + GetExml.Get("tokenUrl");
		// Without a cached account.txt the remembered user name and the fields are cleared; with
		// one, only the saved user name is restored.
		if (!File.Exists(filePath + "account.txt"))
		{
            PlayerPrefs.DeleteKey("username");
            PlayerPrefs.DeleteKey("password");
            accountInputField.text = string.Empty;
			passwordInputField.text = string.Empty;
		}
        else if (PlayerPrefs.HasKey("username"))
        {
            accountInputField.text = PlayerPrefs.GetString("username");
        }
	}

	/// <summary>
	/// Click handler for the cloned project buttons; the clicked button is read from
	/// EventSystem.current.currentSelectedGameObject, so it only acts on a pointer over UI.
	/// </summary>
	public void but_anxia()
	{
		if (EventSystem.current.IsPointerOverGameObject())
		{
			btn_path = EventSystem.current.currentSelectedGameObject.transform.FindChild("Select_project_window_Btn_path").GetComponent<Text>().text.Replace("\\", "/");
			// The name text already carries the .xml extension from config.txt, so this yields the
			// full path of the project's xml file.
			btn_pathorname = btn_path + EventSystem.current.currentSelectedGameObject.transform.FindChild("Select_project_window_Btn_name").GetComponent<Text>().text.Replace("\\", "/");
			Debug.Log(btn_pathorname);
			xml_to_scene_op.path = btn_pathorname;
			string path = xml_to_scene_op.path;
			s = null;
			// The project type lives in a .txt file next to the .xml with the same base name, for
			// example demo.xml and demo.txt.
			if (File.Exists(path.Replace(".xml", ".txt")))
			{
				s = File.ReadAllLines(path.Replace(".xml", ".txt"));
			}
			// A missing or empty type file leaves the window open with nothing loaded.
			if (s != null && s.Length > 0)
			{
				type = s[0];
                LoginUI.loginUI.SetScene(type, btn_path);
                inputMessage.mypro_path = btn_path;
				base.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Chooses VR for the next project created; the VR button is disabled to mark it as the current
	/// choice, and ar() does the reverse.
	/// </summary>
	public void vr()
	{
		is_vr = true;
		newARButton.interactable = true;
		newVRButton.interactable = false;
	}

	public void ar()
	{
		is_vr = false;
		newARButton.interactable = false;
		newVRButton.interactable = true;
	}

	/// <summary>
	/// Rebuilds the path field from the name field, for example name "demo" gives filePath +
	/// "demo/".
	/// </summary>
	public void shishi()
    {
        Select_project_window_project_path.GetComponent<InputField>().text = filePath + Select_project_window_project_name.GetComponent<InputField>().text + "/";
    }

	/// <summary>
	/// Hides the error that create_file shows when the project folder already exists.
	/// </summary>
	public void xiaoshi()
	{
        Select_project_window_NewProject.transform.FindChild("error").gameObject.SetActive(false);
    }

	/// <summary>
	/// Shows the new-project panel with the New button dimmed and points Tab navigation at the path
	/// and name fields.
	/// </summary>
	public void create_project()
	{
		Select_project_window_project.SetActive(false);
		Select_project_window_LoginAccount.SetActive(false);
		SetColor(1);
		sceneNameImage1.gameObject.SetActive(true);
		sceneNameImage2.gameObject.SetActive(false);
        inputField1 = Select_project_window_project_path.GetComponent<InputField>();
        inputField2 = Select_project_window_project_name.GetComponent<InputField>();
		Select_project_window_NewProject.SetActive(true);
		// The panel's browse button marks the save step active, subscribes OnEvent and asks
		// WindowsTest for a save location seeded with the current path and name.
		Select_project_window_NewProject.transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate
		{
			test_global._a("cyderel.Save_op", "active", null);
            WindowsTest.OnEvent += OnEvent;
			WindowsTest.Instance.SetSavePath(Select_project_window_project_path.GetComponent<InputField>().text, Select_project_window_project_name.GetComponent<InputField>().text);
		}
		);
        // The default project name is the current tick count, a long number that changes between
        // calls, and the default path is filePath plus that name and a slash.
        Select_project_window_project_name.GetComponent<InputField>().text = System.DateTime.Now.Ticks.ToString();
        Select_project_window_project_path.GetComponent<InputField>().text = filePath + Select_project_window_project_name.GetComponent<InputField>().text + "/";
    }

	/// <summary>
	/// Handles the save dialog result. For example, if pathStr is "D:/work/demo.xml" and nameStr is
	/// "demo", btn_pathorname becomes "D:/work/demo/" and btn_path and filePath become "D:/work/".
	/// </summary>
	public void OnEvent()
	{
		btn_pathorname = WindowsTest.pathStr.Replace(".xml", "/");
		btn_path = btn_pathorname.Replace(WindowsTest.nameStr + "/", string.Empty);
		filePath = btn_path;
		Debug.Log(filePath);
		Select_project_window_project_path.GetComponent<InputField>().text = btn_pathorname;
		Select_project_window_project_name.GetComponent<InputField>().text = WindowsTest.nameStr;
    }

	/// <summary>
	/// Shows only the login panel, dims the enter button and wires the login and register buttons.
	/// </summary>
	public void LoginAccount()
	{
		SetColor(3);
		Select_project_window_NewProject.SetActive(false);
		Select_project_window_project.SetActive(false);
		sceneNameImage1.gameObject.SetActive(false);
		sceneNameImage2.gameObject.SetActive(true);
        ProjectBack.transform.Find("Select_project_window_New").gameObject.SetActive(false);
        ProjectBack.transform.Find("Select_project_window_Open").gameObject.SetActive(false);
        ProjectBack.transform.Find("Select_project_window_enter").gameObject.SetActive(false);
        Select_project_window_LoginAccount.transform.Find("Image").gameObject.SetActive(false);
		Select_project_window_LoginAccount.SetActive(true);
		inputField1 = accountInputField;
		inputField2 = passwordInputField;
		loginButton.onClick.AddListener(delegate
		{
			// Empty account or password is caught here and shows the error image without
			// contacting the server.
			if (accountInputField.text == string.Empty || passwordInputField.text == string.Empty)
			{
                Select_project_window_LoginAccount.transform.Find("Image").GetComponent<Image>().gameObject.SetActive(true);
                Select_project_window_LoginAccount.transform.Find("Image/Text").GetComponent<Text>().text = "账号/密码不能为空!对不起，请您输入用户名和密码";
			}
			else
			{
                // Only the user name is remembered; any stored password key is removed before each
                // attempt.
                PlayerPrefs.SetString("username", accountInputField.text);
                PlayerPrefs.DeleteKey("password");
                StartCoroutine(GetAccountIE(accountInputField.text, passwordInputField.text, ProjectBack.transform.Find("Select_project_window_enter").GetComponent<Button>(), ProjectBack.transform.Find("Select_project_window_enter/Text").GetComponent<Text>(), Select_project_window_LoginAccount.transform.Find("Image").GetComponent<Image>()));
            }
		});
		cancelButton.onClick.AddListener(delegate
		{
			// The cancel button opens the registration page in the browser.
			Application.OpenURL("http://cloud.example/arvr-web/f/register");
		});
	}

	/// <summary>
	/// Logs in in two steps: obtain an authorization token, then post the credentials with that
	/// token. _ima is the button that started the login, _tex its label and _error the image that
	/// shows failure text.
	/// </summary>
	public IEnumerator GetAccountIE(string _username, string _password, Button _ima, Text _tex, Image _error)
	{
		string text = string.Empty;
        System.DateTime time = System.DateTime.Now;
        JsonData jd;
        // A cached account.txt skips the token request; otherwise the response of tokenUrl is
        // fetched and, if it contains "response", written to that file.
        if (File.Exists(filePath + "account.txt"))
        {
            text = File.ReadAllText(filePath + "account.txt");
            jd = JsonMapper.ToObject(text);
        }
        else
        {
            WWW www = new WWW(tokenUrl);
            yield return www;
            yield return filePath;
            try
            {
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
            }
            catch
            {
            }
            // A network error or a response without "response" ends the coroutine silently with
            // nothing cached.
            if (www.error == null && _password != null)
            {
                if (www.text.IndexOf("response") >= 0)
                {
                    text = www.text;
                    File.WriteAllText(filePath + "account.txt", www.text, Encoding.UTF8);
                }
                else
                {
                    Debug.Log("访问网页失败！请重试");
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }
        jd = JsonMapper.ToObject(text);
        JsonData jsd = jd["response"];
        JsonData jsda = jsd["content"];
        JsonData jsonda = jsd["message"];
        expireIn = float.Parse(jsda["expireIn"].ToString());
        // The cached token expires expireIn seconds after account.txt was last written; for
        // example, a file written at 10:00 with expireIn 7200 stays valid until 12:00.
        System.DateTime datime = File.GetLastWriteTime(filePath + "account.txt").AddSeconds(expireIn);
        // A non-negative comparison means the expiry is still at or after the start time of this
        // call, so the cached token is used.
        if (System.DateTime.Compare(datime, time) >= 0)
        {
            WWWForm form = new WWWForm();
            form.AddField("username", _username);
            form.AddField("password", _password);
            form.AddField("client", "Unity");
            // The token is appended to url, which ends in "token=", and username, password and
            // client are posted as a form.
            WWW www3 = new WWW(url + jsda["token"], form);
            yield return www3;
            jd = JsonMapper.ToObject(www3.text);
            if (www3.error == null)
            {
                if ((bool)jd["success"])
                {
                    jsda = jd["data"];
                    _ima.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/已登录-1");
                    // Display name falls back from nickName to phone to eMail, then to a fixed
                    // guest label.
                    if (jsda.Keys.Contains("nickName") && jsda["nickName"] != null)
                    {
                        nickName = jsda["nickName"].ToString();
                    }
                    else if (jsda.Keys.Contains("phone") && jsda["phone"] != null)
                    {
                        nickName = jsda["phone"].ToString();
                    }
                    else if (jsda.Keys.Contains("eMail") && jsda["eMail"] != null)
                    {
                        nickName = jsda["eMail"].ToString();
                    }
                    else
                    {
                        nickName = "游客";
                    }
                    userId = jsda["userId"].ToString();
                    _tex.text = nickName;
                    // The enter button then shows the user's name and stops reacting to clicks.
                    _ima.interactable = false;
                    StartScript.TextSize(_tex, 30f);
                    // Only a login started from this window's enter button reveals the project
                    // buttons; from anywhere else SignInUI.Instance.GetClose is called instead.
                    if (_ima.name == "Select_project_window_enter")
                    {
                        // No lines in config.txt means no known projects, so the new-project panel
                        // opens directly; otherwise the project list is shown.
                        if (s.Length == 0)
                        {
                            ProjectBack.transform.Find("Select_project_window_New").gameObject.SetActive(true);
                            ProjectBack.transform.Find("Select_project_window_Open").gameObject.SetActive(true);
                            ProjectBack.transform.Find("Select_project_window_enter").gameObject.SetActive(true);
                            ProjectBack.transform.Find("Select_project_window_New").GetComponent<Button>().enabled = true;
                            ProjectBack.transform.Find("Select_project_window_Open").GetComponent<Button>().enabled = true;
                            PlayerPrefs.DeleteKey("Help");
                            PlayerPrefs.DeleteKey("ARHelp");
                            create_project();
                        }
                        else
                        {
                            ProjectBack.transform.Find("Select_project_window_New").gameObject.SetActive(true);
                            ProjectBack.transform.Find("Select_project_window_Open").gameObject.SetActive(true);
                            ProjectBack.transform.Find("Select_project_window_enter").gameObject.SetActive(true);
                            ProjectBack.transform.Find("Select_project_window_New").GetComponent<Button>().enabled = true;
                            ProjectBack.transform.Find("Select_project_window_Open").GetComponent<Button>().enabled = true;
                            create_quxiao();
                        }
                        test_global._a("cyderel.Login_op", "active", null);
                    }
                    else
                    {
                        SignInUI.Instance.GetClose();
                    }
                }
                else
                {
                    // Server error codes map to messages; an unlisted code keeps the previous text
                    // but still shows the error image.
                    switch (jd["code"].ToString())
                    {
                        case "10003 ":
                            _error.transform.Find("Text").GetComponent<Text>().text = "用户名为空/对不起，您输入用户名和密码！";
                            break;
                        case "10004":
                            _error.transform.Find("Text").GetComponent<Text>().text = "密码为空！";
                            break;
                        case "10001":
                            _error.transform.Find("Text").GetComponent<Text>().text = "对不起，您输入用户名/密码错误！";
                            break;
                        case "10010":
                            _error.transform.Find("Text").GetComponent<Text>().text = " 对不起，您输入验证码错误！";
                            break;
                        case "10006":
                            _error.transform.Find("Text").GetComponent<Text>().text = "对不起，您账号被冻结,请联系管理员！";
                            break;
                        case "99999":
                            _error.transform.Find("Text").GetComponent<Text>().text = "业务繁忙！";
                            break;
                    }
                    // A rejected login deletes the cached token so the next attempt fetches a new
                    // one.
                    File.Delete(filePath + "account.txt");
                    PlayerPrefs.SetString("password", null);
                    _error.gameObject.SetActive(true);
                }
            }
            else
            {
                Debug.Log(www3.error + " 失败");
            }
            yield break;
        }
        // Reached only when the cached token has expired: the cache is deleted and the coroutine
        // restarts, so the second run takes the download branch.
        File.Delete(filePath + "account.txt");
        PlayerPrefs.SetString("password", null);
        _ima.interactable = true;
        passwordInputField.Select();
        StartCoroutine(GetAccountIE(_username, _password, _ima, _tex, _error));
    }

	/// <summary>
	/// Shows the project list with no button dimmed.
	/// </summary>
	public void create_quxiao()
	{
		Select_project_window_NewProject.SetActive(false);
		Select_project_window_LoginAccount.SetActive(false);
		sceneNameImage1.gameObject.SetActive(true);
		sceneNameImage2.gameObject.SetActive(false);
		SetColor(0);
        Select_project_window_project.SetActive(true);
    }

	/// <summary>
	/// Every header button's text and icon go back to opaque light grey, then the one chosen by
	/// _Value (1 New, 2 Open, 3 enter) is drawn at half alpha; 0 or any other value leaves all
	/// three opaque.
	/// </summary>
	private void SetColor(int _Value)
	{
        ProjectBack.transform.Find("Select_project_window_New/Text").GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f);
        ProjectBack.transform.Find("Select_project_window_New/Image").GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f);
        ProjectBack.transform.Find("Select_project_window_Open/Text").GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f);
        ProjectBack.transform.Find("Select_project_window_Open/Image").GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f);
        ProjectBack.transform.Find("Select_project_window_enter/Text").GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f);
        ProjectBack.transform.Find("Select_project_window_enter/Image").GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f);
        switch (_Value)
		{
			case 1:
                ProjectBack.transform.Find("Select_project_window_New/Text").GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f, 0.5f);
                ProjectBack.transform.Find("Select_project_window_New/Image").GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.5f);
				break;
			case 2:
                ProjectBack.transform.Find("Select_project_window_Open/Text").GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f, 0.5f);
                ProjectBack.transform.Find("Select_project_window_Open/Image").GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.5f);
                break;
			case 3:
				ProjectBack.transform.Find("Select_project_window_enter/Text").GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f, 0.5f);
                ProjectBack.transform.Find("Select_project_window_enter/Image").GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.5f);
                break;
		}
	}

	/// <summary>
	/// Creates a new project in the folder given by the path field and opens it. If the folder
	/// already exists, only the error marker is shown and nothing is written.
	/// </summary>
	public void create_file()
	{
		string year = DateTime.Now.Year.ToString();
		string month = DateTime.Now.Month.ToString();
		string day = DateTime.Now.Day.ToString();
		if (!Directory.Exists(Select_project_window_project_path.GetComponent<InputField>().text))
		{
			string projectType;
			if (is_vr)
			{
				projectType = "VR";
			}
			else
			{
				projectType = "AR";
			}
            Directory.CreateDirectory(Select_project_window_project_path.GetComponent<InputField>().text.Replace("\\", "/"));
            Select_project_window_NewProject.SetActive(false);
			// Creates name.xml and name.txt empty (or truncates them) so the appends below leave
			// each with exactly one line.
			CreateFile(Select_project_window_project_path.GetComponent<InputField>().text.Replace("\\", "/"), Select_project_window_project_name.GetComponent<InputField>().text.Replace("\\", "/") + ".xml", string.Empty);
			CreateFile(Select_project_window_project_path.GetComponent<InputField>().text.Replace("\\", "/"), Select_project_window_project_name.GetComponent<InputField>().text.Replace("\\", "/") + ".txt", string.Empty);
			wirteFile(Application.dataPath + "/Resources/select_window/config.txt", Select_project_window_project_path.GetComponent<InputField>().text.Replace("\\", "/") + "*" + Select_project_window_project_name.GetComponent<InputField>().text.Replace("\\", "/") + ".xml*" + is_vr + "*" + year + "-" + month + "-" + day + "*" + projectType);
			string emptyXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>";
			string xmlPath = Select_project_window_project_path.GetComponent<InputField>().text.Replace("\\", "/") + Select_project_window_project_name.GetComponent<InputField>().text.Replace("\\", "/") + ".xml";
            string txtPath = Select_project_window_project_path.GetComponent<InputField>().text.Replace("\\", "/") + Select_project_window_project_name.GetComponent<InputField>().text.Replace("\\", "/") + ".txt";
            type = projectType;
            wirteFile(xmlPath, emptyXml);
            // The .txt file holds only the project type, which but_anxia and OpenEvent later read
            // as its first line.
            wirteFile(txtPath, projectType);
            // Any ".xml" in the path field becomes "/" and backslashes become forward slashes, so
            // btn_path is a folder ending in a separator.
            btn_path = Select_project_window_project_path.GetComponent<InputField>().text.Replace(".xml", "/").Replace("\\", "/");
            btn_pathorname = btn_path + Select_project_window_project_name.GetComponent<InputField>().text.Replace("\\", "/") + ".xml";
            xml_to_scene_op.path = btn_pathorname;
            // Each asset subfolder is created and seeded by StartScript.SetCopy from the matching
            // LightPrefabs folder for the project type, only if it does not exist yet.
            if (!Directory.Exists(btn_path + "Texture"))
            {
                Directory.CreateDirectory(btn_path + "Texture");
                StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ImagePrefabs", btn_path + "Texture", projectType);
            }
            if (!Directory.Exists(btn_path + "Source"))
            {
                Directory.CreateDirectory(btn_path + "Source");
                StartScript.SetCopy(Application.dataPath + "/LightPrefabs/Mp4Prefabs", btn_path + "Source", projectType);
            }
            if (!Directory.Exists(btn_path + "Model"))
            {
                Directory.CreateDirectory(btn_path + "Model");
                StartScript.SetCopy(Application.dataPath + "/LightPrefabs/ModelPrefabs", btn_path + "Model", projectType);
            }
            if (!Directory.Exists(btn_path + "Avi"))
            {
                Directory.CreateDirectory(btn_path + "Avi");
                StartScript.SetCopy(Application.dataPath + "/LightPrefabs/AVIPrefabs", btn_path + "Avi", projectType);
            }
            LoginUI.loginUI.SetScene(type, btn_path);
            inputMessage.mypro_path = btn_path;
			base.gameObject.SetActive(false);
		}
		else
		{
			Select_project_window_NewProject.transform.FindChild("error").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Dims the Open button, marks the save step active and opens a file dialog filtered to .xml
	/// files; OpenEvent handles the chosen file.
	/// </summary>
	public void open_path()
	{
		SetColor(2);
		test_global._a("cyderel.Save_op", "active", null);
		WindowsTest.Instance.SetOpenPath(null, "All Files|.xml|");
		WindowsTest.OpenEvent += OpenEvent;
	}

	/// <summary>
	/// Loads the project picked in the open dialog the same way but_anxia loads a listed one, by
	/// reading the sibling .txt file for the type.
	/// </summary>
	public void OpenEvent()
	{
		Select_project_window_project_path.GetComponent<InputField>().text = WindowsTest.pathStr;
		Debug.Log("Selected file with full path: {0}" + WindowsTest.pathStr);
		btn_pathorname = WindowsTest.pathStr;
		// Removing nameStr from the full path leaves the containing folder when nameStr is the
		// file name, for example "D:/p/demo.xml" minus "demo.xml" gives "D:/p/".
		btn_path = WindowsTest.pathStr.Replace(WindowsTest.nameStr, string.Empty);
		xml_to_scene_op.path = btn_pathorname;
		string path = xml_to_scene_op.path;
		s = null;
		try
		{
			if (File.Exists(path.Replace(".xml", ".txt")))
			{
				s = File.ReadAllLines(path.Replace(".xml", ".txt"));
			}
			if (s != null && s.Length > 0)
			{
				type = s[0];
                LoginUI.loginUI.SetScene(type, btn_path);
                inputMessage.mypro_path = btn_path;
				base.gameObject.SetActive(false);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Creates the file at path + name, or truncates an existing one to zero length.
	/// </summary>
	private void CreateFile(string path, string name, string info)
	{
		FileInfo fileInfo = new FileInfo(path + name);
		StreamWriter streamWriter = fileInfo.CreateText();
		streamWriter.Close();
		streamWriter.Dispose();
	}

	/// <summary>
	/// Appends info plus a line break, creating the file if it does not exist.
	/// </summary>
	private void wirteFile(string path, string info)
	{
		FileInfo fileInfo = new FileInfo(path);
		StreamWriter streamWriter = fileInfo.AppendText();
		streamWriter.WriteLine(info);
		streamWriter.Close();
		streamWriter.Dispose();
	}

	private void Update()
	{
		// Tab moves focus between the two fields set by LoginAccount or create_project; if neither
		// is focused, nothing happens.
		if (Input.GetKeyDown(KeyCode.Tab))
		{
			if (inputField1.isFocused)
			{
				inputField2.Select();
			}
			else if (inputField2.isFocused)
			{
				inputField1.Select();
			}
		}
	}
}
