/*
 * Downloads product category and label data over HTTP and keeps it per category name for the UI.
 * Start builds the request URLs from configuration and starts SetToken, which obtains an access
 * token and then runs SetVersiont. SetVersiont asks SetGoodsTypes for an index range for the AR or
 * VR root, downloads the categories in that range, and runs SetGoodsLable for each layer-3
 * category, which repeats the range-then-download step one level down and collects the layer-4
 * categories with their label names. The coroutines run one after another and pass results through
 * the shared fields startInt, endInt, strInit and strList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System.Text.RegularExpressions;
using System;
public class DataBase : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points at the last DataBase component to wake.
    /// </summary>
    public static DataBase Instance;
    public delegate void DataEventHandler(string name);
    public static event DataEventHandler DataObjEvent;
    /// <summary>
    /// Maps a layer-3 category name to the layer-4 entries found under it; a repeated name replaces
    /// the earlier list.
    /// </summary>
    public Dictionary<string,List<LableContent>> typeStrDic ;
    private List<LableContent> strList;
    /// <summary>
    /// 上传预制体进度
    /// </summary>
    public float loadPro = 0;
   
    public Dictionary<string, List<DataTest>> parentDict = new Dictionary<string, List<DataTest>>();
    /// <summary>
    /// 服务器
    /// </summary>
    private string dataUrl = string.Empty;
    private string typesUrl = string.Empty;
    private string goodUrl = string.Empty;
    public static string url;
    /// <summary>
    /// Range from the last SetGoodsTypes call, static and so shared by every coroutine and
    /// instance; both zero means no range, and callers then stop.
    /// </summary>
    private static int startInt = 0;
    private static int endInt = 0;
    /// <summary>
    /// Empty until SetToken succeeds; it is appended directly to each data URL.
    /// </summary>
    public string token;
    private string strInit;
    private Texture2D texture;
    private DataTest dataTest;
    private List<DataTest> dataList = new List<DataTest>();
    /// <summary>
    /// Runs before Start, so typeStrDic exists before any coroutine adds to it.
    /// </summary>
    private void Awake()
    {
        Instance = this.GetComponent<DataBase>();
        typeStrDic = new Dictionary<string, List<LableContent>>();
    }
    void Start () {
        url = all_project.url_ip;
        dataUrl = url + GetExml.Get("url_goods_lables");
        typesUrl = url + GetExml.Get("url_goods_types");
        goodUrl = all_project.url_ip + GetExml.Get("url_goods_category");
        StartCoroutine(SetToken());
	}
    void Update()
    {
    }
    /// <summary>
    /// Event Invoke
    /// </summary>
    /// <param name="name"></param>
    public void OnNumChanged(string name)
    {
        // Passes name to every DataObjEvent subscriber, or logs a message when there are none.
        if (DataObjEvent != null)
            DataObjEvent(name);
        else
            Debug.Log("没有");
    }
    //给token赋值
    IEnumerator SetToken()
    {
        WWW www = new WWW(GetExml.Get("url_root") + GetExml.Get("tokenUrl"));
        yield return www;
        string str = string.Empty;
        // A network error or a body without "response" ends the chain silently: no token is set
        // and no data is loaded.
        if (www.error == null && www.text.IndexOf("response") >= 0)
        {
            str = www.text;
        }
        else
        {
            yield break;
        }
        JsonData jd = JsonMapper.ToObject(str);
        JsonData jsd = jd["response"];
        JsonData jsda = jsd["content"];
        // Reads the token from response.content.token, then starts the category download.
        token = jsda["token"].ToString();
        StartCoroutine(SetVersiont());
    }
    IEnumerator SetVersiont()
    {
        strInit = "";
        // Any value other than "AR" or "VR" skips the type request and leaves startInt and endInt
        // as earlier calls set them, initially zero.
        if (LoginUI.value == "AR")
        {
            yield return StartCoroutine(SetGoodsTypes("ar_node"));
        }
        else if (LoginUI.value == "VR")
        {
            yield return StartCoroutine(SetGoodsTypes("vr_node"));
        }
        if (startInt == 0 && endInt == 0)
        {
            yield break;
        }
        WWWForm wwwform = new WWWForm();
        // The bounds are posted one step inward: start 10 and end 20 go out as 11 and 19.
        wwwform.AddField("start", startInt + 1);
        wwwform.AddField("end", endInt - 1);
        WWW www = new WWW(dataUrl + token, wwwform);
        // Polls once per frame until the download completes.
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error != null)
        {
            yield break;
        }
        strInit = www.text;
        JsonData jsonData = JsonMapper.ToObject(strInit);
        JsonData dataJD = jsonData["data"];
        for (int i = 0; i < dataJD.Count; i++)
        {
            // Only layer-3 entries are expanded; layer goes through int.Parse, so it must be
            // numeric.
            if (int.Parse(dataJD[i]["layer"].ToString()) == 3)
            {
                strList = new List<LableContent>();
                // Waits for SetGoodsLable before storing. That call swaps in its own new strList,
                // so the stored list is the one it filled, or an empty one if it stopped early; it
                // also overwrites startInt, endInt and strInit, so the strInit yielded at the end
                // holds the last nested response.
                yield return StartCoroutine(SetGoodsLable(dataJD[i]["categoryCode"].ToString()));
                if(!typeStrDic.ContainsKey(dataJD[i]["categoryName"].ToString()))
                {
                    typeStrDic.Add(dataJD[i]["categoryName"].ToString(), strList);
                }
                else
                {
                    typeStrDic[dataJD[i]["categoryName"].ToString()] = strList;
                }
            }
        }
        // Runs only after every category is stored, and only if that UI object exists.
        if (null != EnvironmentObjUI.Instance)
        {
            EnvironmentObjUI.Instance.Init();
        }
        yield return strInit;
    }
    /// <summary>
    /// 获取类型
    /// </summary>
    /// <param name="_code"></param>
    /// <returns></returns>
    IEnumerator SetGoodsLable(string _code)
    {
        // strList is replaced first so one category's entries never mix into another's.
        strInit = "";
        strList = new List<LableContent>();
        yield return StartCoroutine(SetGoodsTypes(_code));
        if (startInt == 0 && endInt == 0)
        {
            yield break;
        }
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("start", startInt + 1);
        wwwform.AddField("end", endInt - 1);
        WWW www = new WWW(dataUrl + token, wwwform);
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error != null)
        {
            yield break;
        }
        strInit = www.text;
        JsonData jsonData = JsonMapper.ToObject(strInit);
        JsonData dataJD = jsonData["data"];

        for (int i = 0; i < dataJD.Count; i++)
        {
            // One LableContent per layer-4 entry. CategoryId and LableList are set only when the
            // entry has labels; otherwise CategoryId stays null and LableList keeps its empty
            // list. Example: labels [{labelName:"x"},{labelName:"y"}] give LableList ["x","y"].
            if (int.Parse(dataJD[i]["layer"].ToString()) == 4)
            {
                LableContent lablec = new LableContent();
                JsonData lableJD = dataJD[i]["lables"];
                lablec.CategoryName = dataJD[i]["categoryName"].ToString();
                if (lableJD.Count > 0)
                {
                    List<string> lableStrList = new List<string>();
                    lablec.CategoryId = dataJD[i]["categoryId"].ToString();
                    for (int j = 0; j < lableJD.Count; j++)
                    {
                        lableStrList.Add(lableJD[j]["labelName"].ToString());
                    }
                    lablec.LableList = lableStrList;
                }
                strList.Add(lablec);
            }
        }
        yield return strInit;
    }

    /// <summary>
    /// 请求类型
    /// </summary>
    /// <param name="_code"></param>
    /// <returns></returns>
    IEnumerator SetGoodsTypes(string _code)
    {
        // On success stores data.start and data.end in the static range; on a network error both
        // become zero, which makes the caller stop.
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("code", _code);
        WWW www = new WWW(typesUrl + token, wwwform);
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error == null)
        {
            strInit = www.text;
            JsonData jsonData = JsonMapper.ToObject(strInit);
            JsonData dataJD = jsonData["data"];
            startInt = int.Parse(dataJD["start"].ToString());
            endInt = int.Parse(dataJD["end"].ToString());
            yield return null;
        }
        else
        {
            startInt = 0;
            endInt = 0;
        }

    }
    #region GetData
    public void GetData(string nowName)
    {
    }
    /// <summary>
    /// Reads the whole file into an array sized from the stream length; FileMode.Open throws if the
    /// file does not exist.
    /// </summary>
    private byte[] SetByte(string _path)
    {
        using (FileStream fsObj = new FileStream(_path, FileMode.Open))
        {
            string str = string.Empty;
            string path = string.Empty;
            foreach (var item in fsObj.Name)
            {
                if (item != '\\')
                {
                    str += item;

                }
                else
                {
                    path = str;
                    str = null;
                }

            }
            byte[] array = new byte[fsObj.Length];
            fsObj.Read(array, 0, array.Length);
            fsObj.Close();
            return array;
        }
    }

    #endregion
    public static string UnicodeToGB(string text)
    {
        //匹配汉字Unicode码的正则表达式
        MatchCollection matchesUnicodeByteArray = Regex.Matches(text, @"\\u([\w]{4})");
        if (matchesUnicodeByteArray != null && matchesUnicodeByteArray.Count > 0)
        {
            foreach (Match matchUnicodeByte in matchesUnicodeByteArray)
            {
                string strUnicodeByte = matchUnicodeByte.Value;
                string strHex = strUnicodeByte.Substring(2);
                //Unicode码2字节正序排列，汉字GB码2字节倒序排列，所以要把两两字节交换顺序
                byte[] bytesGB = new byte[2];
                int hightByte = Convert.ToInt32(strHex.Substring(0, 2), 16);
                int lowByte = Convert.ToInt32(strHex.Substring(2), 16);
                bytesGB[0] = (byte)lowByte;
                bytesGB[1] = (byte)hightByte;
                //将Unicode码直接替换成GB码
                text = text.Replace(strUnicodeByte, System.Text.Encoding.Unicode.GetString(bytesGB));
            }
        }
        else
        {
        }
        return text;
    }
    /// <summary>
    /// 最上层数据结构
    /// </summary>
    public class LableContent
    {
        /// <summary>
        /// Starts empty, so entries without labels never expose a null list.
        /// </summary>
        private List<string> lableList = new List<string>();

        public List<string> LableList
        {
            get
            {
                return lableList;
            }

            set
            {
                lableList = value;
            }
        }

        private string categoryName;

        private string categoryId;

        public string CategoryName
        {
            get
            {
                return categoryName;
            }

            set
            {
                categoryName = value;
            }
        }

        public string CategoryId
        {
            get
            {
                return categoryId;
            }

            set
            {
                categoryId = value;
            }
        }
    }
}
//数据结构
public class DataTest
{
    #region new
    public DataTest()
    { }
    /// <summary>
    /// Sets every field except image_path and texture, which stay null until assigned through their
    /// properties.
    /// </summary>
    public DataTest(int _id, string _name, string _image, string _model_path, string _texture_path, string _file_name, string _now_class, string _parent_class, string _style_class)
    {
        id = _id;
        name = _name;
        image = _image;
        model_path = _model_path;
        texture_path = _texture_path;
        file_name = _file_name;
        now_class = _now_class;
        parent_class = _parent_class;
        style_class = _style_class;
    }
    #endregion
    private int id;
    private string name;
    private string image;
    private string image_path;
    private Texture2D texture;
    private string model_path;
    private string texture_path;
    private string file_name;
    private string now_class;
    private string parent_class;
    private string style_class;
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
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

    public string Image
    {
        get
        {
            return image;
        }

        set
        {
            image = value;
        }
    }

    public string Image_path
    {
        get
        {
            return image_path;
        }

        set
        {
            image_path = value;
        }
    }

    public Texture2D Texture
    {
        get
        {
            return texture;
        }

        set
        {
            texture = value;
        }
    }

    public string Model_path
    {
        get
        {
            return model_path;
        }

        set
        {
            model_path = value;
        }
    }

    public string Texture_path
    {
        get
        {
            return texture_path;
        }

        set
        {
            texture_path = value;
        }
    }

    public string File_name
    {
        get
        {
            return file_name;
        }

        set
        {
            file_name = value;
        }
    }

    public string Now_class
    {
        get
        {
            return now_class;
        }

        set
        {
            now_class = value;
        }
    }

    public string Parent_class
    {
        get
        {
            return parent_class;
        }

        set
        {
            parent_class = value;
        }
    }

    public string Style_class
    {
        get
        {
            return style_class;
        }

        set
        {
            style_class = value;
        }
    }

    /// <summary>
    /// Logs each field to the Unity console, leaving out Image_path and Texture.
    /// </summary>
    public void GetData()
    {
        Debug.Log("ID = " + id);
        Debug.Log("Name = " + name);
        Debug.Log("Image = " + image);
        Debug.Log("Model_path = " + model_path);
        Debug.Log("Texture_path = " + texture_path);
        Debug.Log("File_name = " + file_name);
        Debug.Log("Now_class = " + now_class);
        Debug.Log("Parent_class = " + parent_class);
        Debug.Log("Style_class = " + style_class);
    }
}
