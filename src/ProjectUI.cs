/*
 * Builds and refreshes an asset browser panel that lists the images, audio, models and videos
 * stored in subfolders of all_project.btn_path. Awake looks up its child UI objects and scans each
 * folder. Each scan (GetModel, GetTexture, GetSource, GetAvi) refills its own collection and calls
 * GetPrefab. GetPrefab reuses or creates a titled category container through SetContainerObj and
 * fills it with item buttons made by set. titleList is the shared registry that the search box,
 * delete selection and collapse toggles all walk. An import runs from the import button through
 * WindowsTest's open event into OpenEvent. SetFile then copies the chosen file into the matching
 * folder, and OnSubEvent rescans that category.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class ProjectUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component has woken.
    /// </summary>
    public static ProjectUI Instance; //实例化当前类
    /// <summary>
    /// These four folder paths are set only in OpenEvent and are read by SetFile and GetRest; the
    /// scan methods build their own paths from all_project.btn_path instead.
    /// </summary>
    private string textureFileName; //图片文件更目录
    private string sourceFileName; //声音文件更目录
    private string modelFileName; //模型文件更目录
    private string aviFileName;
    /// <summary>
    /// Set by SetFile to one of "obj", "jpg", "mp3" or "avi", the tags OnSubEvent switches on.
    /// </summary>
    private string ofName; //文件类型
    private GameObject parentGO; //当前GameObject
    private GameObject prefabObj; //资源GameObject
    private GameObject containerObj; //类型容器预设
    private GameObject titleObj; //标题预设
    private GameObject parentGrid; //GridLayoutGroup容器
    /// <summary>
    /// Holds one entry per category; SetContainerObj finds an existing entry by its container's
    /// name, and GetPrefab appends only entries it has not seen before.
    /// </summary>
    private List<TitleData> titleList = new List<TitleData>(); //标题显示GameObject
    private List<GameObject> objList = new List<GameObject>(); //资源容器
    /// <summary>
    /// Set by SetDeleteObj and cleared by the delete button before it opens the delete prompt.
    /// </summary>
    private GameObject deleteObj; //需要删除的资源
    /// <summary>
    /// Points to the container of the category currently being rebuilt; set parents each new item
    /// button to it, so GetPrefab assigns it before calling set.
    /// </summary>
    private GameObject container; //当前类型容器
    private GameObject title;
    /// <summary>
    /// Holds the field opened by an item's rename button; Update hides it again once it has lost
    /// focus.
    /// </summary>
    private InputField renameInputField; //重命名输入框
    private InputField findInputField;
    private ScrollRect scroll;
    /// <summary>
    /// Remembers that the rename field had focus on an earlier frame, so losing focus can be told
    /// apart from never having had it.
    /// </summary>
    private bool _isFocused; //是否聚焦
    private Button importButton; //导入按钮
    private Button deleteButton; //删除按钮
    private Button localButton; //本地资源按钮
    private Button onlineButton; //网上资源按钮
    /// <summary>
    /// The key is the decoded texture, named after its file; the value is the file's full path.
    /// </summary>
    public Dictionary<Texture2D, string> textureDic = new Dictionary<Texture2D, string>(); //贴图文件夹列表
    public List<string> sourceList = new List<string>(); //声音列表
    public List<string> aviList = new List<string>();
    /// <summary>
    /// The key is the .obj file name. The value holds four strings: [0] the .obj path, [1] the
    /// matching image path or empty, [2] the model folder path and [3] the display name.
    /// </summary>
    public Dictionary<string, List<string>> modelDic = new Dictionary<string, List<string>>(); //模型列表

    /// <summary>
    /// 项目文件形式
    /// </summary>
    private enum ProjectTypeEnum
    {
        Materials,
        Models,
        Prefabs,
        Scripts
    }
    /// <summary>
    /// Every Find path must match the prefab hierarchy: Find returns null for a missing child, and
    /// GetComponent or .gameObject on that null throws. Categories are scanned in the order model,
    /// image, audio, video, so new containers join the grid in that order; the Model container
    /// appears only if its folder exists.
    /// </summary>
    void Awake()
    {
        parentGO = this.gameObject;
        importButton = parentGO.transform.Find("LocalImage/ImportButton").GetComponent<Button>();
        deleteButton = parentGO.transform.Find("LocalImage/DeleteButton").GetComponent<Button>();
        localButton = parentGO.transform.Find("LocalButton").GetComponent<Button>();
        onlineButton = parentGO.transform.Find("OnlineButton").GetComponent<Button>();
        prefabObj = parentGO.transform.Find("LocalImage/Mask/ParentGrid/Container/PrefabButton").gameObject;
        containerObj = parentGO.transform.Find("LocalImage/Mask/ParentGrid/Container").gameObject;
        titleObj = parentGO.transform.Find("LocalImage/Mask/ParentGrid/Container/TitleButton").gameObject;
        parentGrid = parentGO.transform.Find("LocalImage/Mask/ParentGrid").gameObject;
        findInputField = parentGO.transform.Find("LocalImage/FindInputField").GetComponent<InputField>();
        scroll = parentGO.transform.Find("LocalImage/Mask/Image").GetComponent<ScrollRect>();
        // GetComponent returns this same component, so Instance is simply this object.
        Instance = this.GetComponent<ProjectUI>();
        GetModel();
        GetTexture();
        GetSource();
        GetAvi();
        foreach (TitleData item in titleList)
        {
            // A 90-degree arrow marks a collapsed category; the title click listener sets it to 0
            // when items are shown. Every category therefore starts collapsed with its items
            // hidden.
            item.TitleObj.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 90);
            foreach (KeyValuePair<GameObject, string> item_obj in item.TitleObjList)
            {
                item_obj.Key.SetActive(false);
            }
        }
        parentGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(-6.473984f, 0);
    }
    /// <summary>
    /// Rescans only the category named by ofName; any other tag rescans nothing. With isBo true it
    /// sends the progress-bar message "inactive" and then calls itself with false, so the category
    /// is scanned twice. For example, OnSubEvent("jpg", true) runs GetTexture, sends the message,
    /// runs GetTexture again and stops.
    /// </summary>
    private void OnSubEvent(string ofName, bool isBo)
    {
        if (ofName == "obj")
        {
            GetModel();
        }
        if (ofName == "jpg")
        {
            GetTexture();
        }
        if (ofName == "mp3")
        {
            GetSource();
        }
        if (ofName == "avi")
        {
            GetAvi();
        }
        if (isBo)
        {
            test_global._a("cyderel.ProgressBar_op", "inactive", null);
            OnSubEvent(ofName, false);
        }
    }
    void Start()
    {
        // The import button opens a file picker through WindowsTest. Its filter lists the same
        // extensions that SetFile routes on WindowsTest.typeStr, and OpenEvent is the callback
        // once a file is chosen.
        importButton.onClick.AddListener(delegate ()
        {
            //导入按钮点击逻辑
            test_global._a("cyderel.Save_op", "active", null);
            WindowsTest.OpenEvent += new WindowsTest.OnEventHandler(OpenEvent);
            WindowsTest.Instance.SetOpenPath(null, "All Files|.jpg|.png|.mp3|.wma|.obj|.fbx|.avi|.mp4");
        });
        // Finds the category that holds the selected item. For images and models it passes the
        // item's dictionary value, its name and the category to DeleteHintUI; for images that
        // value is the file path and for models the model folder path. For audio and video it only
        // clears the selection. deleteObj is nulled before the prompt opens, so a second click
        // does nothing until an item is selected again.
        deleteButton.onClick.AddListener(delegate ()
        {
            //删除按钮点击逻辑
            if (deleteObj != null)
            {
                foreach (TitleData item in titleList)
                {
                    foreach (KeyValuePair<GameObject, string> item_obj in item.TitleObjList)
                    {
                        if (deleteObj == item_obj.Key)
                        {
                            if (item.ContainerObj.name == "图片")
                            {
                                deleteObj = null;
                                DeleteHintUI.Instance.Init(item_obj.Value, item_obj.Key.name, "图片");
                                return;
                            }
                            else if (item.ContainerObj.name == "模型")
                            {
                                deleteObj = null;
                                DeleteHintUI.Instance.Init(item_obj.Value, item_obj.Key.name, "模型");
                                return;
                            }
                            else
                                deleteObj = null;
                        }
                    }
                }
            }
        });
        // Matches case-insensitively on each item's object name across every category. An item is
        // shown when the query is a substring of its name, so "tree" shows "Tree.obj". An empty
        // query matches everything because IndexOf("") is 0. Items are shown even inside a
        // category whose arrow marks it collapsed.
        findInputField.onValueChanged.AddListener(delegate (string var)
        {
            foreach (TitleData item in titleList)
            {
                foreach (KeyValuePair<GameObject, string> item_obj in item.TitleObjList)
                {
                    string name = item_obj.Key.name.ToLower();
                    if (name.IndexOf(findInputField.text.ToLower()) >= 0)
                    {
                        item_obj.Key.SetActive(true);
                    }
                    else
                    {
                        item_obj.Key.SetActive(false);
                    }
                }
            }
        });
        // Only the online button gets a listener here; localButton is looked up but left without
        // one.
        onlineButton.onClick.AddListener(delegate ()
        {
            //网上资源按钮点击逻辑
            test_global._a("cyderel.Environment_op", "active", null);
        });
    }
    /// <summary>
    /// Builds the four target folders by plain concatenation with no separator added, whereas the
    /// scan methods insert "/" before each folder name. Any missing folder is created before the
    /// copy starts.
    /// </summary>
    public void OpenEvent()
    {
        test_global._a("cyderel.ProgressBar_op", "active", null);
        textureFileName = all_project.btn_path + "Texture";
        sourceFileName = all_project.btn_path + "Source";
        modelFileName = all_project.btn_path + "Model";
        aviFileName = all_project.btn_path + "Avi";
        if (!Directory.Exists(textureFileName))
        {
            Directory.CreateDirectory(textureFileName);
        }
        if (!Directory.Exists(sourceFileName))
        {
            Directory.CreateDirectory(sourceFileName);
        }
        if (!Directory.Exists(modelFileName))
        {
            Directory.CreateDirectory(modelFileName);
        }
        if (!Directory.Exists(aviFileName))
        {
            Directory.CreateDirectory(aviFileName);
        }
        // StartCoroutine runs SetFile up to its first yield before returning. When no copy step
        // yields, the whole import, rescans included, finishes before the next two lines. sum then
        // holds whatever SetFile left and is overwritten with 100. For example, a first image
        // import goes 0, 50, 100, and sum is then set to 100.
        StartCoroutine(SetFile());
        sum = 100;
        ProgressBarUI_fileUI.Instance.SetSlider(sum);
    }

    float sum;

    /// <summary>
    /// Routes the chosen file by substring tests on WindowsTest.typeStr, so every branch whose
    /// extension appears in it runs. Each branch advances the progress value, copies the file with
    /// StartScript.SetByte and then triggers a rescan. A result other than 1 only waits one frame
    /// before the branch carries on.
    /// </summary>
    private IEnumerator SetFile()
    {
        ofName = string.Empty;
        Debug.Log(WindowsTest.typeStr);
        if (WindowsTest.typeStr.IndexOf(".obj") != -1 || WindowsTest.typeStr.IndexOf(".fbx") != -1)
        {
            // The model gets its own folder named after the file with ".obj" removed. For example,
            // "chair.obj" is copied to Model/chair/chair.obj; an .fbx name keeps its extension in
            // the folder name.
            Directory.CreateDirectory(modelFileName + "/" + WindowsTest.nameStr.Replace(".obj", string.Empty));
            sum += 30;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            if (StartScript.SetByte(WindowsTest.pathStr, modelFileName + "/" + WindowsTest.nameStr.Replace(".obj", string.Empty) + "/" + WindowsTest.nameStr) != 1)
            {
                yield return null;
            }
            sum += 30;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            // The source folder is the picked path with the file name removed. For example,
            // "C:/a/chair.obj" gives "C:/a/", where GetRest looks for the map folder and .mtl
            // files.
            if (GetRest(WindowsTest.pathStr.Replace(WindowsTest.nameStr, string.Empty), WindowsTest.nameStr.Replace(".obj", string.Empty)) != 1)
            {
                yield return null;
            }
            sum += 30;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            ofName = "obj";
            OnSubEvent(ofName, true);
        }
        if (WindowsTest.typeStr.IndexOf(".jpg") != -1 || WindowsTest.typeStr.IndexOf(".png") != -1)
        {
            sum += 50;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            if (StartScript.SetByte(WindowsTest.pathStr, textureFileName + "/" + WindowsTest.nameStr) != 1)
            {
                yield return null;
            }
            sum += 50;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            ofName = "jpg";
            OnSubEvent(ofName, true);
        }
        if (WindowsTest.typeStr.IndexOf(".mp3") != -1)
        {
            sum += 50;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            if (StartScript.SetByte(WindowsTest.pathStr, sourceFileName + "/" + WindowsTest.nameStr) != 1)
            {
                yield return null;
            }
            sum += 50;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            ofName = "mp3";
            OnSubEvent(ofName, true);
        }
        // .wma audio is routed into the Avi folder together with the video formats, matching the
        // extensions GetAvi lists.
        if (WindowsTest.typeStr.IndexOf(".mp4") != -1 || WindowsTest.typeStr.IndexOf(".wma") != -1 || WindowsTest.typeStr.IndexOf(".avi") != -1)
        {
            sum += 50;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            if (StartScript.SetByte(WindowsTest.pathStr, aviFileName + "/" + WindowsTest.nameStr) != 1)
            {
                yield return null;
            }
            sum += 50;
            ProgressBarUI_fileUI.Instance.SetSlider(sum);
            ofName = "avi";
            OnSubEvent(ofName, true);
        }
    }
    /// <summary>
    /// Copies a model's companion files from source folder _ip into Model/_name. Files in a
    /// subfolder named exactly "map" go to Model/_name/map, skipping names containing ".meta" or
    /// "Materials". Any top-level entry whose name contains ".mtl" is copied too. SetByte results
    /// are not checked, and the method returns 1 on every path that completes, so SetFile's check
    /// on it never yields.
    /// </summary>
    public int GetRest(string _ip, string _name)
    {
        DirectoryInfo info = new DirectoryInfo(_ip);//检测路径
        DirectoryInfo[] directoryInfo = info.GetDirectories();
        foreach (DirectoryInfo item in directoryInfo)
        {
            if (item.Name.Contains(".meta"))
            {
                continue;
            }
            else if (item.Name == "map")
            {
                Directory.CreateDirectory(modelFileName + "/" + _name + "/" + item.Name);
                FileSystemInfo[] fileintro = item.GetFileSystemInfos();//规定datafile文件夹下的所有文件存储到条目中，便于读取
                foreach (FileSystemInfo item_file in fileintro)
                {
                    if (item_file.Name.Contains(".meta"))
                    {
                        continue;
                    }
                    else if (item_file.Name.Contains("Materials"))
                    {
                        continue;
                    }
                    else
                    {
                        StartScript.SetByte(item_file.FullName, modelFileName + "/" + _name + "/" + item.Name + "/" + item_file.Name);
                    }
                }
            }
        }
        FileSystemInfo[] files = info.GetFileSystemInfos();
        foreach (FileSystemInfo item in files)
        {
            if (item.Name.Contains(".meta"))
            {
                continue;
            }
            else if (item.Name.Contains(".mtl"))
            {
                StartScript.SetByte(item.FullName, modelFileName + "/" + _name + "/" + item.Name);
            }
            else continue;
        }
        return 1;
    }
    /// <summary>
    /// Applies the scroll sensitivity every frame and closes the rename field once it has lost
    /// focus.
    /// </summary>
    void Update()
    {
        StartScript.SetScrollSensitivity(scroll);
        if (renameInputField != null)
        {
            if (renameInputField.isFocused)
            {
                _isFocused = true;
            }
            // The field had focus on an earlier frame and has none now, so it is hidden and
            // released; a click that never focused it leaves it open.
            if (_isFocused && !renameInputField.isFocused)
            {
                renameInputField.gameObject.SetActive(false);
                renameInputField = null;
                _isFocused = false;
            }
        }
    }
    /// <summary>
    /// 获取本地贴图文件夹并创建对应实例
    /// </summary>
    public void GetTexture()
    {
        // Rebuilds the image list from scratch. Files are matched on a case-sensitive extension,
        // so ".JPG" is skipped. GetFileSystemInfos throws DirectoryNotFoundException if the
        // Texture folder does not exist, because this scan, unlike GetModel, does not check for it
        // first.
        textureDic.Clear();
        DirectoryInfo info = new DirectoryInfo(all_project.btn_path + "/Texture");//检测路径
        FileSystemInfo[] files = info.GetFileSystemInfos();//初始化路径内部文件
        foreach (var item in files)//遍历路径内部文件
        {
            if (item.Extension == ".png" || item.Extension == ".jpg")//查找后缀 .png , .jpg 文件
            {
                // The 1x1 size is only a starting size: LoadImage replaces it with the decoded
                // image's dimensions.
                Texture2D texture = new Texture2D(1, 1);
                texture.LoadImage(ReadPng(item.FullName));
                texture.name = item.Name;
                textureDic.Add(texture, item.FullName);//Add新添加的图片，Key存放贴图名称，Value存放贴图的IP储存地址
            }
        }
        GetPrefab(1);
    }
    /// <summary>
    /// Reads the whole file into a byte array in a single Read call sized to the stream length; the
    /// int cast limits this to files under 2 GB.
    /// </summary>
    private byte[] ReadPng(string path)
    {
        FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
        file.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[file.Length];
        file.Read(bytes, 0, (int)file.Length);
        file.Close();
        file.Dispose();
        file = null;
        return bytes;
    }
    /// <summary>
    /// 获取本地声音文件夹并创建对应实例
    /// </summary>
    public void GetSource()
    {
        // Stores bare file names, not paths, so audio buttons and their dictionary values carry
        // only the name.
        sourceList.Clear();
        DirectoryInfo info = new DirectoryInfo(all_project.btn_path + "/Source");//检测路径
        FileSystemInfo[] files = info.GetFileSystemInfos();//初始化路径内部文件
        foreach (var item in files)//遍历路径内部文件
        {
            if (item.Extension == ".mp3")//查找后缀 .mp3 文件
            {
                sourceList.Add(item.Name);//Add新添加的声音文件名称
            }
        }
        GetPrefab(2);
    }
    public void GetAvi()
    {
        // Stores full paths; GetPrefab(5) splits them on both slash kinds to show just the file
        // name.
        aviList.Clear();
        DirectoryInfo info = new DirectoryInfo(all_project.btn_path + "/Avi");//检测路径
        FileSystemInfo[] files = info.GetFileSystemInfos();//初始化路径内部文件
        foreach (var item in files)//遍历路径内部文件
        {
            if (item.Extension == ".wma" || item.Extension == ".mp4" || item.Extension == ".avi")//查找后缀 .wma , .mp4 , .avi 文件
            {
                aviList.Add(item.FullName);
            }
        }
        GetPrefab(5);
    }
    /// <summary>
    /// 获取本地模型文件夹并创建对应实例
    /// </summary>
    public void GetModel()
    {
        // Skips the light and Texture folders and treats every other subfolder as a model. Each
        // .obj is keyed by its file name, and a .png or .jpg with the same base name fills slot
        // [1]. The first line of Name.txt, when present, becomes the display name. When duplicate
        // .obj names appear across folders, the first one found wins.
        modelDic.Clear();
        if (Directory.Exists(all_project.btn_path + "/Model"))
        {
            DirectoryInfo info = new DirectoryInfo(all_project.btn_path + "/Model");
            DirectoryInfo[] directoryInfo = info.GetDirectories();//生成数组储存路径内部文件夹
            foreach (DirectoryInfo item_directory in directoryInfo)
            {
                //跳过灯光模型文件夹
                if (item_directory.Name != "Directional" && item_directory.Name != "Directional__light" && item_directory.Name != "Point" && item_directory.Name != "Point__light" && item_directory.Name != "Spot" && item_directory.Name != "Spot_light" && item_directory.Name != "Texture")
                {
                    FileSystemInfo[] fileintro = item_directory.GetFileSystemInfos();//规定datafile文件夹下的所有文件存储到条目中，便于读取
                    foreach (FileSystemInfo item_file in fileintro)
                    {
                        // File order matters here. If "chair.png" is listed before "chair.obj",
                        // the image branch creates the "chair.obj" entry with a path derived from
                        // the image. The .obj is then skipped because the key already exists.
                        if (item_file.Extension == ".obj" && !modelDic.ContainsKey(item_file.Name))
                        {
                            List<string> modelList = new List<string>();
                            modelList.Add(item_file.FullName);
                            modelList.Add(string.Empty);
                            modelList.Add(item_directory.FullName);
                            if (File.Exists(item_directory.FullName.Replace("\\", "/") + "/Name.txt"))
                            {
                                string[] _line = File.ReadAllLines(item_directory.FullName.Replace("\\", "/") + "/Name.txt");
                                // An empty Name.txt yields an empty array, and _line[0] throws
                                // IndexOutOfRangeException.
                                modelList.Add(_line[0]);
                            }
                            else
                                modelList.Add(item_file.Name.Replace("\\", "/"));
                            modelDic.Add(item_file.Name.Replace("\\", "/"), modelList);
                        }
                        else if (item_file.Extension == ".png")
                        {
                            if (modelDic.ContainsKey(item_file.Name.Replace(".png", ".obj")))
                            {
                                List<string> ip_list = modelDic[item_file.Name.Replace(".png", ".obj")];
                                ip_list[1] = item_file.FullName;
                                ip_list[2] = item_directory.FullName;
                                modelDic[item_file.Name.Replace(".png", ".obj")] = ip_list;
                            }
                            else
                            {
                                List<string> ip_list = new List<string>();
                                // An image with no matching .obj still creates an entry whose
                                // model path is the image path with its extension swapped to .obj.
                                ip_list.Add(item_file.FullName.Replace(".png", ".obj"));
                                ip_list.Add(item_file.FullName);
                                ip_list.Add(item_directory.FullName);
                                if (File.Exists(item_directory.FullName.Replace("\\", "/") + "/Name.txt"))
                                {
                                    string[] _line = File.ReadAllLines(item_directory.FullName.Replace("\\", "/") + "/Name.txt");
                                    ip_list.Add(_line[0]);
                                }
                                else
                                    ip_list.Add(item_file.Name);
                                modelDic.Add(item_file.Name.Replace(".png", ".obj").Replace("\\", "/"), ip_list);
                            }
                        }
                        else if (item_file.Extension == ".jpg")
                        {
                            if (modelDic.ContainsKey(item_file.Name.Replace(".jpg", ".obj")))
                            {
                                List<string> ip_list = modelDic[item_file.Name.Replace(".jpg", ".obj")];
                                ip_list[1] = item_file.FullName;
                                ip_list[2] = item_directory.FullName;
                                modelDic[item_file.Name.Replace(".jpg", ".obj")] = ip_list;
                            }
                            else
                            {
                                List<string> ip_list = new List<string>();
                                ip_list.Add(item_file.FullName.Replace(".jpg", ".obj"));
                                ip_list.Add(item_file.FullName);
                                ip_list.Add(item_directory.FullName);
                                if (File.Exists(item_directory.FullName.Replace("\\", "/") + "/Name.txt"))
                                {
                                    string[] _line = File.ReadAllLines(item_directory.FullName.Replace("\\", "/") + "/Name.txt");
                                    ip_list.Add(_line[0]);
                                }
                                else
                                    ip_list.Add(item_file.Name);
                                modelDic.Add(item_file.Name.Replace(".jpg", ".obj"), ip_list);
                            }
                        }
                    }
                }
            }
            // Only when the Model folder exists is the category rebuilt; otherwise modelDic is
            // just cleared and any existing model buttons stay as they were.
            GetPrefab(3);
        }
    }
    /// <summary>
    /// 数据转换
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static object Deserialize(byte[] data)
    {
        BinaryFormatter iFormatter = new BinaryFormatter();
        MemoryStream iStream = new MemoryStream(data);
        data = null;
        return iFormatter.Deserialize(iStream);
    }
    /// <summary>
    /// Groups one category's title button, its container and a map from each item button to the
    /// path or name it stands for.
    /// </summary>
    public class TitleData
    {
        private GameObject _titleObj;
        private GameObject _containerObj;
        private Dictionary<GameObject, string> _titleObjList;
        private string deleteIP;
        public GameObject TitleObj
        {
            get
            {
                return _titleObj;
            }

            set
            {
                _titleObj = value;
            }
        }

        public GameObject ContainerObj
        {
            get
            {
                return _containerObj;
            }

            set
            {
                _containerObj = value;
            }
        }

        public Dictionary<GameObject, string> TitleObjList
        {
            get
            {
                return _titleObjList;
            }

            set
            {
                _titleObjList = value;
            }
        }

        public string DeleteIP
        {
            get
            {
                return deleteIP;
            }

            set
            {
                deleteIP = value;
            }
        }
    }

    /// <summary>
    /// _xueze selects the category: 1 images, 2 audio, 3 models, 5 video. Each branch gets the
    /// category's TitleData from SetContainerObj, rebuilds every item button through set and stores
    /// them in a fresh dictionary. The title click listener is attached only the first time a
    /// category is built.
    /// </summary>
    private void GetPrefab(int _xueze)
    {
        GameObject go = new GameObject();
        TitleData titleData = new TitleData();
        if (_xueze == 1)//隐射贴图
        {
            titleData = SetContainerObj("图片");
            container = titleData.ContainerObj;
            container.SetActive(true);
            Dictionary<GameObject, string> _obj_list = new Dictionary<GameObject, string>();
            foreach (KeyValuePair<Texture2D, string> item_texture in textureDic)
            {
                // A texture named "null.png" is left out of the list.
                if (item_texture.Key.name != "null.png")
                {
                    // Image items all carry the shared 1x1 quad model path and the loaded texture;
                    // the dictionary value is the image's file path, which the delete button
                    // passes on.
                    _obj_list.Add(set(item_texture.Key.name, "1x1mian.obj", Application.dataPath + "/LightPrefabs/ModelPrefabs/Texture/1x1mian.obj", item_texture.Value, item_texture.Key), item_texture.Value);
                }
            }
            titleData.TitleObjList = _obj_list;
        }
        if (_xueze == 2)
        {
            titleData = SetContainerObj("音频");
            container = titleData.ContainerObj;
            container.SetActive(true);
            Dictionary<GameObject, string> _obj_list = new Dictionary<GameObject, string>();
            foreach (string item_source in sourceList)
            {
                _obj_list.Add(set(item_source, "sounds.mp3", Application.dataPath + "/LightPrefabs/ModelPrefabs/Texture/sounds.mp3.obj", Application.dataPath + "/LightPrefabs/Mp4Prefabs/mp4.png", null), item_source);
            }
            titleData.TitleObjList = _obj_list;
        }
        if (_xueze == 3)//隐形模型
        {
            titleData = SetContainerObj("模型");
            container = titleData.ContainerObj;
            container.SetActive(true);
            Dictionary<GameObject, string> _obj_list = new Dictionary<GameObject, string>();
            foreach (KeyValuePair<string, List<string>> item_model in modelDic)
            {
                // Model items show the display name [3] and pass the .obj path and image path for
                // dragging. The dictionary value is the folder path [2], which the delete button
                // passes on.
                _obj_list.Add(set(item_model.Value[3], item_model.Key, item_model.Value[0], item_model.Value[1], null), item_model.Value[2]);
            }
            titleData.TitleObjList = _obj_list;
        }
        if (_xueze == 5)//视频
        {
            titleData = SetContainerObj("视频");
            container = titleData.ContainerObj;
            container.SetActive(true);
            Dictionary<GameObject, string> _obj_list = new Dictionary<GameObject, string>();
            foreach (string item_source in aviList)
            {
                string[] pathParts = item_source.Split('\\', '/');
                _obj_list.Add(set(pathParts[pathParts.Length - 1], "VideoObject.avi", Application.dataPath + "/LightPrefabs/ModelPrefabs/Texture/VideoObject.avi.obj", Application.dataPath + "/LightPrefabs/AVIPrefabs/avi.png", null), item_source);
            }
            titleData.TitleObjList = _obj_list;
        }
        // An existing TitleData is already in titleList with its listener attached, so it is not
        // added a second time.
        if (titleList.Contains(titleData))
        {
            return; //重新加载的类型: 标题按钮已有监听
        }
        GameObject title = titleData.TitleObj;
        // The listener reads TitleObjList when clicked, so it sees each rebuilt dictionary. Each
        // item's visibility is flipped, and the arrow ends up matching the last item's state; with
        // no items the arrow stays as it is.
        titleData.TitleObj.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            foreach (KeyValuePair<GameObject, string> item_obj in titleData.TitleObjList)
            {
                item_obj.Key.SetActive(!item_obj.Key.activeSelf);
                if (item_obj.Key.activeSelf)
                {
                    title.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 0);
                }
                else title.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 90);
            }
        });
        titleList.Add(titleData);
    }
    /// <summary>
    /// Clones the item template, stores drag data on an AssetsOnDrag component and parents the
    /// clone to the current container. Every call in this class passes a non-null objName, so the
    /// component is always added here. The rename button shows the item's own input field and hands
    /// it to Update to close.
    /// </summary>
    private GameObject set(string name, string objName, string objIP, string objTexture, Texture texture)
    {
        GameObject prefabsObj = Instantiate(prefabObj);
        GameObject renameInputFieldObj = null;
        prefabsObj.name = name;
        if (objName != null)
        {
            prefabsObj.AddComponent<AssetsOnDrag>();
            prefabsObj.GetComponent<AssetsOnDrag>().name = name;
            prefabsObj.GetComponent<AssetsOnDrag>().objName = objName;
            prefabsObj.GetComponent<AssetsOnDrag>().objIP = objIP;
            prefabsObj.GetComponent<AssetsOnDrag>().objTexture = objTexture;
            if (texture != null)
                prefabsObj.GetComponent<AssetsOnDrag>().texture = texture;
        }
        renameInputFieldObj = prefabsObj.transform.Find("InputField").gameObject;
        renameInputFieldObj.GetComponent<InputField>().text = prefabsObj.name;
        renameInputFieldObj.SetActive(false);
        prefabsObj.transform.Find("RenameButton").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            renameInputFieldObj.SetActive(true);
            renameInputFieldObj.GetComponent<InputField>().Select();
            renameInputField = renameInputFieldObj.GetComponent<InputField>();
        });
        prefabsObj.SetActive(true);
        // SetParent keeps the world transform by default, so the scale is reset to one afterwards
        // to undo the parent's scaling.
        prefabsObj.transform.SetParent(container.transform);
        prefabsObj.transform.localScale = Vector3.one;
        return prefabsObj;
    }
    /// <summary>
    /// Makes every item button interactable again and disables only the selected one, which marks
    /// the selection. A null go, or one without a Button, throws on the last line.
    /// </summary>
    public void SetDeleteObj(GameObject go)
    {
        deleteObj = go;
        foreach (TitleData item in titleList)
        {
            foreach (KeyValuePair<GameObject, string> item_obj in item.TitleObjList)
            {
                item_obj.Key.GetComponent<Button>().interactable = true;
            }
        }
        deleteObj.GetComponent<Button>().interactable = false;
    }
    /// <summary>
    /// Looks a category up by its container name. An existing one has its item buttons destroyed
    /// and its map cleared, and the same TitleData is returned. Destroy takes effect at the end of
    /// the frame. A new category gets cloned title and container templates parented into the grid,
    /// but it is not added to titleList here.
    /// </summary>
    public TitleData SetContainerObj(string _name)
    {
        GameObject parent = null;
        foreach (TitleData item in titleList)
        {
            if (item.ContainerObj.name == _name)
            {
                foreach (KeyValuePair<GameObject, string> item_obj in item.TitleObjList)
                {
                    Destroy(item_obj.Key);
                }
                item.TitleObjList.Clear();
                return item;
            }
        }
        TitleData _titleData = new TitleData();
        GameObject title = Instantiate(titleObj);
        parent = Instantiate(containerObj);
        title.transform.Find("Text").GetComponent<Text>().text = _name;
        parent.name = _name;
        title.name = _name;
        title.SetActive(true);
        title.SetActive(true);
        // Assigning transform.parent keeps world position, the same as SetParent with its default
        // argument.
        title.transform.parent = parent.transform;
        parent.transform.parent = parentGrid.transform;
        parent.transform.localScale = Vector3.one;
        _titleData.ContainerObj = parent;
        _titleData.TitleObj = title;
        return _titleData;
    }
}
