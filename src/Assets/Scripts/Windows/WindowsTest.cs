/*
 * A Unity save/open file dialog: a sidebar of Desktop and drive buttons and a grid that lists a
 * folder's subfolders, followed by files whose extensions are in the open filter. Every navigation
 * goes through SetFile, which updates the path field, may push the path onto the undo history, and
 * calls GetFile to refill the grid from pooled FileButton entries. Callers pick the mode with
 * SetSavePath or SetOpenPath. Results leave through the static fields pathStr, nameStr, typeStr
 * and savePath and the static events OnEvent (save) and OpenEvent (open); Awake clears both
 * events, so subscribers must register after it runs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Windows系统弹窗
/// </summary>
public class WindowsTest : MonoBehaviour
{
    /// <summary>
    /// File extensions that are listed in the grid. SetOpenPath fills this by splitting its filter
    /// on '|', and GetType compares each entry exactly against FileSystemInfo.Extension, dot
    /// included (for example ".xml"). While it is empty, only folders appear.
    /// </summary>
    List<string> typeList = new List<string>();//后缀名类型的存储
    GameObject parentGO;
    /// <summary>
    /// Ties one grid GameObject to the entry it currently shows. Entries are reused across folders
    /// by overwriting Name, Path and Type, so click handlers read these fields when clicked instead
    /// of capturing values.
    /// </summary>
    public class FileButton
    {
        private GameObject gameObj;
        private string path;
        private string name;
        private string type;

        public GameObject GameObj
        {
            get
            {
                return gameObj;
            }

            set
            {
                gameObj = value;
            }
        }

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Navigates into this entry through the singleton and pushes the path onto the undo
        /// history, so Instance must already be set.
        /// </summary>
        public void GetButton()
        {
            Instance.SetFile(path, true);
        }
    }

    /// <summary>
    /// Set in Awake; with several dialogs in the scene, the last one to wake is the one
    /// FileButton.GetButton uses.
    /// </summary>
    public static WindowsTest Instance;

    /// <summary>
    /// 存储返回文件夹或文件的路径
    /// </summary>
    public static string savePath;//当单击某一文件夹时改变文件路径
    /// <summary>
    /// Also overwritten by every GetFile with the listed folder, so a file chosen in open mode
    /// stays here only until the next navigation.
    /// </summary>
    public static string pathStr;
    public static string nameStr;
    public static string typeStr;

    /// <summary>
    /// Set by redo; the next folder click then clears redoList, so redo is only possible right
    /// after undo or redo.
    /// </summary>
    bool hasRedone;

    GameObject hddButton;
    GameObject fileButton;

    Text nameText;

    /// <summary>
    /// Two pools that only grow: folders use fileButtonList and files use openButtonList. Slots
    /// past the current listing are deactivated rather than destroyed.
    /// </summary>
    List<FileButton> fileButtonList = new List<FileButton>();
    List<FileButton> openButtonList = new List<FileButton>();

    Button closeButton;
    Button undoButton;
    Button redoButton;
    Button newButton;
    Button saveButton;
    Button openButton;
    Button cancelButton;

    Dropdown typeDropdown;

    /// <summary>
    /// Visit history whose last element is the folder on screen; undo, GetNew, GetSave and GetClose
    /// all read that last element as the current folder.
    /// </summary>
    List<string> undoList = new List<string>() { };
    List<string> redoList = new List<string>() { };

    InputField pathInputField;
    InputField saveNameInputField;

    System.Delegate[] invokeList;

    public delegate void OnEventHandler();
    public static event OnEventHandler OnEvent;
    public static event OnEventHandler OpenEvent;

    /// <summary>
    /// Finds child UI by fixed hierarchy paths; a renamed or missing child gives a
    /// NullReferenceException here.
    /// </summary>
    private void Awake()
    {
        parentGO = gameObject;

        Instance = GetComponent<WindowsTest>();

        hddButton = parentGO.transform.Find("Project/Mask/Grid/Button").gameObject;
        fileButton = parentGO.transform.Find("Hierarchy/Mask/Grid/FileButton").gameObject;

        nameText = parentGO.transform.Find("NameText").GetComponent<Text>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        undoButton = parentGO.transform.Find("UndoButton").GetComponent<Button>();
        redoButton = parentGO.transform.Find("RedoButton").GetComponent<Button>();
        newButton = parentGO.transform.Find("NewButton").GetComponent<Button>();
        openButton = parentGO.transform.Find("OpenButton").GetComponent<Button>();
        saveButton = parentGO.transform.Find("SaveButton").GetComponent<Button>();
        cancelButton = parentGO.transform.Find("CancelButton").GetComponent<Button>();
        pathInputField = parentGO.transform.Find("PathInputField").GetComponent<InputField>();
        saveNameInputField = parentGO.transform.Find("SaveNameInputField").GetComponent<InputField>();

        typeDropdown = parentGO.transform.Find("TypeDropdown").GetComponent<Dropdown>();

        hasRedone = false;

        if (OnEvent != null)
        {
            OnEvent = null;
        }

        if (OpenEvent != null)
        {
            OpenEvent = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Builds the sidebar once, then reopens the static savePath left by GetClose from an
        // earlier dialog, or the first logical drive on first use.
        SetHDD();
        if (savePath == null)
        {
            savePath = Directory.GetLogicalDrives()[0];
            SetFile(savePath, true);
        }
        else
        {
            SetFile(savePath, true);
        }

        closeButton.onClick.AddListener(() =>
        {
            GetClose();
        });

        // Needs two entries because the last one is the folder on screen. Example: [C:\, C:\a,
        // C:\a\b] moves C:\a\b to redo, lists C:\a without pushing it again, and leaves [C:\,
        // C:\a].
        undoButton.onClick.AddListener(() =>
        {
            if (undoList.Count >= 2)
            {
                redoList.Add(undoList[undoList.Count - 1]);
                SetFile(undoList[undoList.Count - 2], false);
                undoList.RemoveAt(undoList.Count - 1);
            }

        });

        redoButton.onClick.AddListener(() =>
        {
            if (redoList.Count >= 1)
            {
                // Passing true pushes the path back onto the undo history, keeping the two stacks
                // balanced.
                SetFile(redoList[redoList.Count - 1], true);
                redoList.RemoveAt(redoList.Count - 1);
                hasRedone = true;
            }

        });

        newButton.onClick.AddListener(() =>
        {
            GetNew();
        });

        openButton.onClick.AddListener(() =>
        {
            GetOpen();
        });

        saveButton.onClick.AddListener(() =>
        {
            GetSave();
        });
        cancelButton.onClick.AddListener(() =>
        {
            GetClose();
        });
        saveNameInputField.onValueChanged.AddListener(var =>
        {

        });

        // A typed path is listed and pushed; if it cannot be read, GetFile's catch drops that
        // entry again.
        pathInputField.onEndEdit.AddListener(var =>
        {
            SetFile(pathInputField.text, true);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Raises the save event and only logs when nobody has subscribed.
    /// </summary>
    private void OnNumChanged()
    {
        if (OnEvent != null)
        {
            OnEvent();
        }
        else
        {
            Debug.Log("没有");
        }
    }

    private void OnOpenChanged()
    {
        if (OpenEvent != null)
        {
            OpenEvent();
        }
        else
        {
            Debug.Log("没有");
        }
    }

    public string SaveName
    {
        get
        {
            return saveNameInputField.text;
        }
        set
        {
            saveNameInputField.text = value;
        }
    }

    /// <summary>
    /// 获取保存文件夹的路径以及保存名称
    /// </summary>
    /// <param name="_pathStr"></param>
    public void SetSavePath(string _pathStr = null, string _nameStr = null)
    {
        // Switches to save mode. Given values go to the static outputs and the fields, but the
        // folder is not listed here. Clearing savePath makes GetNew and GetSave depend on the undo
        // history.
        saveButton.gameObject.SetActive(true);
        openButton.gameObject.SetActive(false);
        if (_pathStr != null)
        {
            pathStr = _pathStr;
            pathInputField.text = _pathStr;
        }
        if (_nameStr != null)
        {
            nameStr = _nameStr;
            saveNameInputField.text = _nameStr;
        }
        savePath = null;
        nameText.text = "存储为";
    }

    /// <summary>
    /// 获取打开文件夹路径以及指定的文件类型
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_type"></param>
    public void SetOpenPath(string _path, string _type)
    {
        // Switches to open mode. Example: ".xml|.png" gives typeList [".xml", ".png"]. The list is
        // filled before SetFile runs, so the first listing is already filtered, and the folder is
        // not pushed onto the undo history.
        saveButton.gameObject.SetActive(false);
        openButton.gameObject.SetActive(true);
        nameText.text = "打开";
        string[] tList;
        tList = _type.Split('|');

        typeList.Clear();

        foreach (string s in tList)
        {
            typeList.Add(s);
        }

        if (_path != null)
        {
            SetFile(_path, false);
        }

        typeDropdown.AddOptions(typeList);
        typeDropdown.value = 0;
    }

    /// <summary>
    /// 获取磁盘并生成按钮
    /// </summary>
    public void SetHDD()
    {
        // Index 0 of hddList is the Desktop button and indices 1 and up are the drives in
        // GetLogicalDrives order; the click lambdas capture this list.
        List<GameObject> hddList = new List<GameObject>();

        string deskTopDir =
        System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);


        GameObject hddO = GameObject.Instantiate(hddButton);
        hddO.SetActive(true);
        hddO.transform.Find("Text").GetComponent<Text>().text = "桌面";

        hddO.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetFile(deskTopDir, true);
            // Clicking any sidebar entry re-enables the button at index 1, the first drive's
            // button.
            hddList[1].GetComponent<Button>().enabled = true;
        });
        hddO.transform.SetParent(hddButton.transform.parent);
        hddO.transform.localPosition = Vector3.zero;
        hddO.transform.localScale = Vector3.one;
        hddList.Add(hddO);




        foreach (string hdd in Directory.GetLogicalDrives())
        {
            hddO = GameObject.Instantiate(hddButton);
            hddO.SetActive(true);

            // Per-iteration copy captured by the click lambda below.
            string strHdd = hdd;

            // Any drive whose name contains "c:" or "C:" starts with its Button component
            // disabled.
            if (strHdd.IndexOf("c:") >= 0 || strHdd.IndexOf("C:") >= 0)
            {
                hddO.GetComponent<Button>().enabled = false;
            }

            hddO.transform.Find("Text").GetComponent<Text>().text = hdd;

            hddO.GetComponent<Button>().onClick.AddListener(() =>
            {
                SetFile(strHdd, true);
                hddList[1].GetComponent<Button>().enabled = true;

            });
            hddO.transform.SetParent(hddButton.transform.parent);
            hddO.transform.localPosition = Vector3.zero;
            hddO.transform.localScale = Vector3.one;
            hddList.Add(hddO);
        }
    }

    /// <summary>
    /// 根据路径显示文件夹和文件
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_isBo"></param>
    public void SetFile(string _path, bool _isBo)
    {
        // The path field is updated before listing, even if listing then fails. _isBo selects
        // whether the path is pushed onto the undo history; undo and refreshes pass false.
        pathInputField.text = _path;

        if (_isBo)
        {
            undoList.Add(_path);
        }

        GetFile(_path);
    }

    int sum = 0;
    /// <summary>
    /// sum is the next free pool slot. Any exception thrown while listing, such as a missing folder
    /// or denied access, including reading a subfolder's contents, aborts the whole listing and is
    /// handled by the catch below.
    /// </summary>
    public void GetFile(string _path)
    {
        sum = 0;
        pathStr = _path;
        DirectoryInfo d = new DirectoryInfo(_path);
        try
        {
            DirectoryInfo[] dis = d.GetDirectories();

            // Hides every pooled button first; only slots filled for this folder are shown again.
            if (fileButtonList.Count > 0)
            {
                foreach (FileButton fb in fileButtonList)
                {
                    fb.GameObj.SetActive(false);

                }
            }
            if (openButtonList.Count > 0)
            {
                foreach (FileButton fb in openButtonList)
                {
                    fb.GameObj.SetActive(false);
                }
            }

            foreach (var di in dis)
            {
                //先处理文件夹
                if ((di.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0)

                {
                    // Reuses the pooled slot at index sum when one exists, otherwise creates a new
                    // button below.
                    if (fileButtonList.Count > sum)
                    {
                        fileButtonList[sum].Name = di.Name;
                        fileButtonList[sum].Path = di.FullName;
                        fileButtonList[sum].GameObj.transform.Find("Text").GetComponent<Text>().text = di.Name;
                        // A reused slot gets icon file1 only when the folder has no entries at
                        // all, otherwise file2.
                        if (di.GetDirectories().Length == 0 && di.GetFileSystemInfos().Length == 0)
                        {
                            Texture2D texture = GetAssetBundle.Instance.GetTexture("SaveTexture_file1");
                            fileButtonList[sum].GameObj.transform.Find("Image").GetComponent<Image>().sprite
                                = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector3.one);
                        }
                        else
                        {
                            Texture2D texture = GetAssetBundle.Instance.GetTexture("SaveTexture_file2");
                            fileButtonList[sum].GameObj.transform.Find("Image").GetComponent<Image>().sprite
                                = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector3.one);
                        }

                        StartScript.TextSize(fileButtonList[sum].GameObj.transform.Find("Text").GetComponent<Text>(), 313);
                        fileButtonList[sum].GameObj.SetActive(true);
                        sum++;
                    }
                    else
                    {
                        FileButton fileb = new FileButton();
                        GameObject FBO = GameObject.Instantiate(fileButton);
                        FBO.SetActive(true);
                        FBO.transform.SetParent(fileButton.transform.parent);
                        FBO.transform.localPosition = Vector3.zero;
                        FBO.transform.localScale = Vector3.one;


                        // A newly created button takes its icon from the subfolder count alone, so
                        // a folder that holds only files gets file1 here.
                        if (di.GetDirectories().Length == 0)
                        {
                            Texture2D texture = GetAssetBundle.Instance.GetTexture("SaveTexture_file1");
                            FBO.transform.Find("Image").GetComponent<Image>().sprite
                                = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector3.one);
                        }
                        else
                        {
                            Texture2D texture = GetAssetBundle.Instance.GetTexture("SaveTexture_file2");
                            FBO.transform.Find("Image").GetComponent<Image>().sprite
                                = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector3.one);
                        }
                        FBO.transform.Find("Text").GetComponent<Text>().text = di.Name;

                        // Reads fileb when clicked, so a reused slot opens its current folder; the
                        // folder is also stored in savePath and pathStr before navigating.
                        FBO.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            savePath = fileb.Path;
                            pathStr = fileb.Path;
                            fileb.GetButton();
                            if (hasRedone == true)
                            {
                                redoList.Clear();
                                hasRedone = false;
                            }

                        });

                        fileb.GameObj = FBO;
                        fileb.Name = di.Name;
                        fileb.Path = di.FullName;
                        fileb.Type = "all";
                        fileButtonList.Add(fileb);
                        StartScript.TextSize(FBO.transform.Find("Text").GetComponent<Text>(), 313);
                        // Keeps sum equal to the pool's end, so the next new folder gets the next
                        // slot.
                        sum = fileButtonList.Count;
                    }
                }

            }

            // Restarts the index for the file pool. Files are grouped by filter order, for example
            // every ".xml" entry before any ".png" entry.
            sum = 0;
            foreach (string s in typeList)
            {
                GetType(d, s);
            }

            //处理完IO结构 UI刷新
            fileButton.transform.parent.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(-8.103125f, 0);//搞了个特殊处理
        }
        catch
        {
            Debug.Log(1);
            // Removes the last undo entry so that the history matches what is on screen.
            undoList.RemoveAt(undoList.Count - 1);
        }


    }

    /// <summary>
    /// Fills openButtonList from the shared index sum and reads the folder's entries again for each
    /// extension. The == comparison is case-sensitive, so ".PNG" does not match ".png".
    /// </summary>
    public void GetType(DirectoryInfo di, string _type)
    {
        FileSystemInfo[] fso = di.GetFileSystemInfos();

        foreach (FileSystemInfo fso1 in fso)
        {
            if (fso1.Extension != string.Empty && fso1.Extension == _type)
            {
                if (openButtonList.Count > sum)
                {
                    openButtonList[sum].Name = fso1.Name;
                    openButtonList[sum].Path = fso1.FullName;
                    openButtonList[sum].Type = fso1.Extension;
                    SetImage(openButtonList[sum].GameObj.transform.Find("Image").GetComponent<Image>(), _type);
                    openButtonList[sum].GameObj.transform.Find("Text").GetComponent<Text>().text = fso1.Name;
                    StartScript.TextSize(openButtonList[sum].GameObj.transform.Find("Text").GetComponent<Text>(), 313);
                    openButtonList[sum].GameObj.SetActive(true);
                    sum++;
                }
                else
                {
                    FileButton fileb = new FileButton();

                    GameObject FBO = GameObject.Instantiate(fileButton);
                    FBO.SetActive(true);
                    FBO.transform.SetParent(fileButton.transform.parent);
                    FBO.transform.localPosition = Vector3.zero;
                    FBO.transform.localScale = Vector3.one;

                    SetImage(FBO.transform.Find("Image").GetComponent<Image>(), _type);

                    FBO.transform.Find("Text").GetComponent<Text>().text = fso1.Name;

                    // A file click sets the static outputs and both input fields but does not
                    // navigate.
                    FBO.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        pathStr = fileb.Path;
                        nameStr = fileb.Name;
                        typeStr = fileb.Type;
                        pathInputField.text = fileb.Path;
                        saveNameInputField.text = fileb.Name;
                    });

                    fileb.GameObj = FBO;
                    fileb.Name = fso1.Name;
                    fileb.Path = fso1.FullName;
                    fileb.Type = fso1.Extension;
                    openButtonList.Add(fileb);
                    StartScript.TextSize(FBO.transform.Find("Text").GetComponent<Text>(), 313);
                    sum = openButtonList.Count;
                }
            }
        }
    }


    /// <summary>
    /// Maps an extension to a texture name suffix, for example ".png" becomes "SaveTexture_jpg". An
    /// unlisted extension leaves s null, which gives the name "SaveTexture_". SetNativeSize then
    /// resizes the image to the sprite.
    /// </summary>
    private void SetImage(Image imag, string _type)
    {
        string s = null;
        switch (_type)
        {
            case ".xml":
                s = "xml";
                break;
            case ".jpg":
            case ".png":
                s = "jpg";
                break;
            case ".mp3":
                s = "mp3";
                break;
            case ".mp4":
            case ".avi":
            case ".wma":
                s = "avi";
                break;
            case ".obj":
            case ".fbx":
                s = "Obj1";
                break;
        }
        Texture2D texture = GetAssetBundle.Instance.GetTexture("SaveTexture_" + s);
        imag.sprite
            = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector3.one);
        imag.SetNativeSize();
    }

    public void GetOpen()
    {
        // Raises OpenEvent only when pathStr names an existing file, which happens after a file
        // click; the dialog closes either way.
        if (File.Exists(pathStr))
        {
            OnOpenChanged();
        }
        GetClose();
    }
    /// <summary>
    /// Creates a folder in the current folder under the first unused name. If the base name and
    /// "(1)" both exist, the loop tries "(1)", then "(2)", and creates "(2)". It then relists
    /// without pushing the path onto the undo history.
    /// </summary>
    private void GetNew()
    {
        string name = "新建文件夹";
        int i = 1;
        if (undoList.Count != 0)
        {
            savePath = undoList[undoList.Count - 1];
        }

        while (System.IO.Directory.Exists(savePath + "/" + name))
        {
            name = "新建文件夹(" + i + ")";
            i++;
        }

        System.IO.Directory.CreateDirectory(savePath + "/" + name);


        SetFile(savePath, false);

    }

    /// <summary>
    /// Builds the save target from the current folder. Example: "D:\Docs" becomes "D:\Docs/", and
    /// the name "scene1" gives pathStr "D:\Docs/scene1/". An empty name leaves pathStr at the
    /// listed folder. Subscribers then read the outputs from OnEvent before the dialog closes.
    /// </summary>
    private void GetSave()
    {
        if (undoList.Count != 0)
        { savePath = undoList[undoList.Count - 1]; }
        ///1.参数验证-1-路径斜线保证
        if (savePath != null && savePath.Length >= 2 && savePath.Substring(savePath.Length - 1) != "/")
        { savePath = savePath + "/"; }

        ///2.参数验证-2-用户最后填写的列表文件名称路径
        if (savePath != null && saveNameInputField.text != string.Empty)
        {
            pathStr = savePath + saveNameInputField.text + "/";
        }
        ///3.外部传值-1-文件名
        nameStr = saveNameInputField.text;
        ///如果不关闭 文件保存可能会出现二次保存 还有选择存储逻辑一起
        ///4.外部调用-1-调用WindowsTest中的数值更改事件给外部传值
        OnNumChanged();
        GetClose();
    }

    /// <summary>
    /// Stores the current folder in the static savePath so the next dialog's Start reopens it, then
    /// calls test_global._a.
    /// </summary>
    private void GetClose()
    {
        if (undoList.Count > 0)
        {
            savePath = undoList[undoList.Count - 1];
        }
        else
        {
            savePath = null;
        }
        test_global._a("cyderel.Save_op", "inactive", null);
    }
}
