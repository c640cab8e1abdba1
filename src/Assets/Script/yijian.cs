/*
 * Collects a contact phone number and a feedback message, checks the number, and posts both to a
 * server with a token kept in account.txt. Start wires the close, save and hint buttons. Then
 * baocun validates the number, records the entry in the static fk list and starts GetWWWIE.
 * GetWWWIE reuses the cached token response or fetches and caches a new one, checks its age
 * against expireIn, and then either posts the form or deletes the cache and starts itself again.
 * The hint image shows either the success or the error text, and its button closes the whole panel
 * only after a success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System.IO;
using System.Text;
using System;

public class yijian : MonoBehaviour
{

    public GameObject yj;

    public GameObject yj_lianxi;

    public GameObject yj_neirong;

    private Button closeButton;

    private Image hintImage;

    private Button butButton;

    /// <summary>
    /// Static, so entries outlive any one panel instance; every save that passes the phone check
    /// appends one entry whether or not the upload later succeeds, and repeated saves add
    /// duplicates.
    /// </summary>
    public static List<fankui> fk = new List<fankui>();

    private InputField lianxi_InputField;

    /// <summary>
    /// Built once per instance from the shared root plus a configured path; the token is appended
    /// to it at post time.
    /// </summary>
    private string url = all_project.url_root + GetExml.Get("yijianUrl");

    private string tokenUrl = all_project.url_root + GetExml.Get("yijianTokenUrl");

    void Awake()
    {
        // Paths are relative to this object, and Find returns null for a missing child, so the
        // chained GetComponent would throw here.
        this.closeButton = this.transform.Find("yijian/CloseButton").GetComponent<Button>();
        this.hintImage = this.transform.Find("HintImage").GetComponent<Image>();
        this.lianxi_InputField = this.transform.Find("yijian/lianxi_InputField").GetComponent<InputField>();
        this.butButton = this.hintImage.transform.Find("Button").GetComponent<Button>();
    }

    void Start()
    {
        // With no nickname set, the sign-in panel name is passed to test_global._a with "active"
        // alongside this panel.
        if (all_project.nickName == null)
        {
            test_global._a("cyderel.SignIn_op", "active");
        }
        this.closeButton.onClick.AddListener(delegate ()
        {
            quxiao();
        });
        this.transform.Find("yijian/SaveButton").GetComponent<Button>().onClick.AddListener(baocun);

        this.butButton.onClick.AddListener(delegate ()
        {
            // TriumphText being active means the last upload succeeded, so the button hides the
            // whole panel; otherwise only the hint hides so the user can correct the input.
            if (this.hintImage.transform.Find("TriumphText").gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                this.hintImage.gameObject.SetActive(false);
            }
        });
    }

    public void show()
    {
        // Both fields are cleared on every show so a previous entry never carries over.
        yj_lianxi.GetComponent<InputField>().text = string.Empty;
        yj_neirong.GetComponent<InputField>().text = string.Empty;
        yj.SetActive(true);
    }

    public void baocun()
    {
        // Only the phone number is checked; empty content still passes and is sent.
        if (!RegexUtil.IsMobilePhone(lianxi_InputField.text))
        {
            hintImage.gameObject.SetActive(true);
            hintImage.transform.Find("TriumphText").gameObject.SetActive(false);
            hintImage.transform.Find("ErrorText").gameObject.SetActive(true);
            return;
        }
        fk.Add(new fankui(yj_lianxi.GetComponent<InputField>().text, yj_neirong.GetComponent<InputField>().text));
        StartCoroutine(GetWWWIE());
    }

    public void quxiao()
    {
        test_global._a("cyderel.yijian_op", "inactive");
    }

    void Update()
    {
        // Debug keys: A opens the panel through yijian_op.create, S prints every recorded fk
        // entry.
        if (Input.GetKeyDown(KeyCode.A))
        {
            cyderel.yijian_op.create();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            for (int i = 0; i < fk.Count; i++)
            {
                print("电话：" + fk[i].tel);
                print("内容：" + fk[i].neirong);
            }
        }
        // Tab swaps focus between the two fields; if neither has focus nothing happens.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (yj_lianxi.GetComponent<InputField>().isFocused)
            {
                yj_neirong.GetComponent<InputField>().Select();
            }
            else if (yj_neirong.GetComponent<InputField>().isFocused)
            {
                yj_lianxi.GetComponent<InputField>().Select();
            }
        }
    }

    private IEnumerator GetWWWIE()
    {
        string convert = string.Empty;
        // Taken before any network wait, so a slow token fetch counts against the expiry check
        // below.
        DateTime time = DateTime.Now;
        // A cached file is used as is; a fetched response is written to the cache only when it
        // contains "response", otherwise the coroutine stops after logging.
        if (File.Exists(all_project.filePath + "account.txt"))
        {
            convert = File.ReadAllText(all_project.filePath + "account.txt");
        }
        else
        {
            WWW wwwToken = new WWW(tokenUrl);
            yield return wwwToken;
            if (wwwToken.error == null && wwwToken.text.IndexOf("response") >= 0)
            {
                convert = wwwToken.text;
                File.WriteAllText(all_project.filePath + "account.txt", wwwToken.text, Encoding.UTF8);
            }
            else
            {
                Debug.Log("访问网页失败！请重试");
                yield break;
            }
        }
        JsonData jd = JsonMapper.ToObject(convert);
        JsonData jsd = jd["response"];
        JsonData jsda = jsd["content"];
        JsonData jsonda = jsd["message"];
        float expireIn = float.Parse(jsda["expireIn"].ToString());
        // Expiry is the cache file's last write time plus expireIn seconds; written at 10:00:00
        // with expireIn 7200 it stays valid until 12:00:00.
        DateTime datime = File.GetLastWriteTime(all_project.filePath + "account.txt").AddSeconds(expireIn);

        // Compare is zero or positive while the deadline is not before the captured time, so the
        // token is still usable.
        if (DateTime.Compare(datime, time) >= 0)
        {
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("contacts", yj_lianxi.GetComponent<InputField>().text);
            wwwForm.AddField("content", yj_neirong.GetComponent<InputField>().text);
            wwwForm.AddField("type", "1");
            wwwForm.AddField("userId", all_project.userId);
            WWW www = new WWW(this.url + jsda["token"], wwwForm);
            yield return www;
            jd = JsonMapper.ToObject(www.text);
            jsd = jd["response"];
            jsda = jsd["message"];
            // bool.Parse throws a FormatException if the success value is not boolean text.
            if (bool.Parse(jsda["success"].ToString()))
            {
                // On success, quxiao closes the panel through test_global, the form is hidden and
                // the success text is shown.
                quxiao();
                yj.gameObject.SetActive(false);
                hintImage.gameObject.SetActive(true);
                hintImage.transform.Find("TriumphText").gameObject.SetActive(true);
                hintImage.transform.Find("ErrorText").gameObject.SetActive(false);
            }
            else
            {
                yj.gameObject.SetActive(true);
                hintImage.gameObject.SetActive(true);
                hintImage.transform.Find("TriumphText").gameObject.SetActive(false);
                hintImage.transform.Find("ErrorText").gameObject.SetActive(true);
                Debug.Log(jsda["message"].ToString());
            }
        }
        else
        {
            // The expired cache is removed, so the fresh coroutine falls into the fetch branch;
            // this run ends once the new one is started.
            File.Delete(all_project.filePath + "account.txt");
            Debug.Log("重新写入");
            StartCoroutine(GetWWWIE());
        }
    }

    /// <summary>
    /// Plain pair holding one submitted phone number and message.
    /// </summary>
    public class fankui
    {
        public string tel;
        public string neirong;
        public fankui(string t, string n)
        {
            tel = t;
            neirong = n;
        }
    }
}
