/*
 * Downloads a zip archive from a URL and installs it under the Model folder, while driving a fake
 * progress bar in the UI. GetDownLoad takes the target widgets, checks that the file name stays
 * inside the Model folder, and starts the SetDownLoad coroutine. The coroutine and Update share
 * the mtlPro, imaObj, fillObj and putinObj fields. The coroutine raises mtlPro, and Update mirrors
 * it into the slider. Reaching 100 swaps the slider for a completion image. The public file_name,
 * model_path and ch_name fields must be set before each GetDownLoad call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

/// <summary>下载类</summary>
public class DownLoad : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last DownLoad to wake is the one reachable here.
    /// </summary>
    public static DownLoad Instance;

    private string downUrl = string.Empty;                              // 下载文件名地址
    /// <summary>
    /// Zip file name relative to the Model folder; model_path is the URL fetched, and ch_name is
    /// the text saved to Name.txt.
    /// </summary>
    public string file_name;
    public string model_path;

    public string ch_name;

    List<DownObj> downList = new List<DownObj>();

    public class DownObj
    {
        private string name;
        private string model_path;
        private GameObject imaObj;
        private GameObject putinObj;

        public string Model_path
        {
            get { return model_path; }
            set { this.model_path = value; }
        }

        public string NameObj
        {
            get { return name; }
            set { this.name = value; }
        }

        public GameObject ImaObj
        {
            get { return imaObj; }
            set { this.imaObj = value; }
        }

        public GameObject PutinObj
        {
            get { return putinObj; }
            set { this.putinObj = value; }
        }
    }
    DownObj downObj;
    void Awake()
    {
        Instance = GetComponent<DownLoad>();
        downUrl = DataBase.url;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    float mtlPro;
    GameObject imaObj;
    GameObject fillObj;
    GameObject putinObj;

    void Update()
    {
        // Polling runs only while a download is tracked; imaObj is cleared on completion or error.
        if (imaObj != null)
        {
            if (mtlPro < 100f)
            {
                // For example, mtlPro 42.7 gives a fill of 0.427 and the text "42%".
                fillObj.transform.Find("SliderImage").GetComponent<Image>().fillAmount = mtlPro * 0.01f;
                fillObj.transform.Find("SliderText").GetComponent<Text>().text = (int)(fillObj.transform.Find("SliderImage").GetComponent<Image>().fillAmount * 100) + "%";
            }
            else
            {
                // Completion hides the slider, shows the sibling CompleteImage and disables and
                // hides the start button.
                fillObj.SetActive(false);

                imaObj.transform.parent.transform.Find("CompleteImage").gameObject.SetActive(true);

                putinObj.GetComponent<Button>().enabled = false;

                putinObj.SetActive(false);
                imaObj = null;
            }
        }
    }

    public void GetDownLoad(GameObject ima, GameObject fill, GameObject putin)
    {
        imaObj = null;

        downObj = new DownObj();
        downObj.ImaObj = ima;
        downObj.PutinObj = putin;
        downObj.NameObj = file_name;

        downList.Add(downObj);

        if (imaObj == null)
        {
            mtlPro = 0;
            imaObj = ima;
            fillObj = fill;
            putinObj = putin;

            // Both the zip path and its extracted Name.txt path (for example, "a.zip" becomes
            // "a/Name.txt") must resolve inside the Model folder, or nothing starts.
            if (file_name != string.Empty && file_name != null
                && IsInModelFolder(file_name)
                && IsInModelFolder(file_name.Replace(".zip", string.Empty) + "/Name.txt"))
            {
                StartCoroutine(SetDownLoad(model_path, file_name, ch_name));
            }
        }

    }

    /// <summary>
    /// Resolves both paths to absolute form and accepts only a path strictly below the base, so
    /// "../x.zip" or the folder itself is rejected. Any path exception counts as outside.
    /// </summary>
    private static bool IsInModelFolder(string relative)
    {
        try
        {
            string baseDir = Path.GetFullPath(all_project.btn_path + "Model/");
            string full = Path.GetFullPath(all_project.btn_path + "Model/" + relative);
            return full.Length > baseDir.Length && full.StartsWith(baseDir, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }
    IEnumerator SetDownLoad(string model_path, string file_name, string ch_name)
    {
        WWW www = new WWW(model_path);

        while (!www.isDone)
        {
            // The estimate grows by at most 1.5 every 0.1 s and stops once it reaches 85. Only a
            // finished install sets it to 100.
            if (mtlPro < 85)
            {
                mtlPro = UnityEngine.Random.Range(mtlPro, mtlPro + 1.5f);
            }
            yield return new WaitForSeconds(0.1f);

        }

        if (www.error == null)
        {
            File.WriteAllBytes(all_project.btn_path + "Model/" + file_name, www.bytes);

            UnZipClass unzipclass = new UnZipClass();
            // Waits one frame before extracting.
            yield return 1;

            if (File.Exists(all_project.btn_path + "Model/" + file_name))
            {
                unzipclass.UnZipDirectory(all_project.btn_path + "Model/" + file_name, all_project.btn_path + "Model/");
                yield return 1;
                // After extraction the zip is removed, and the display name is written into the
                // folder named after the zip.
                File.Delete(all_project.btn_path + "Model/" + file_name);

                File.WriteAllText(all_project.btn_path + "Model/" + file_name.Replace(".zip", string.Empty) + "/Name.txt", ch_name);
                mtlPro = 100f;
            }
            // The model list is refreshed even if the saved zip was not found.
            ProjectUI.Instance.GetModel();
        }
        else
        {
            // On failure the slider is hidden and the button restored, so the user can retry.
            Debug.Log("出错了！");
            fillObj.SetActive(false);
            putinObj.SetActive(true);
            putinObj.GetComponent<Button>().enabled = true;
            imaObj = null;
        }
        yield return null;
    }
}
