/*
 * Drives a loading screen that stays hidden at zero scale until SetScene shows it. Awake starts a
 * coroutine that waits for "Container/Cube" and enables its renderer. SetScene starts loading the
 * "UI" scene asynchronously, stores the mode in the static value field and calls the XML builders
 * for "AR" or "VR". Each frame, the load progress goes to SetProgress, which fills an image,
 * recolours the cube's first material and writes a percentage. go must already be found, or
 * SetProgress throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Xml.Serialization;
using Apache.NMS;
using LitJson;
using UnityEngine.Events;
using NAudio.Wave;
/// <summary>
/// 负责登录界面
/// </summary>
public class LoginUI : MonoBehaviour
{
    public GameObject go;
    //获取类
    public static LoginUI loginUI;
    private GameObject parentGO;
    private GameObject canvas;
    public static string value;
    private Text loginText;
    private Image filledImage;

    AsyncOperation async;
    private float time;
    void Awake()
    {
        parentGO = this.gameObject;
        loginUI = parentGO.GetComponent<LoginUI>();
        canvas = GameObject.Find("Canvas");
        filledImage = parentGO.transform.Find("FilledImage/Image").GetComponent<Image>();
        loginText = parentGO.transform.Find("Text").GetComponent<Text>();
        StartCoroutine(SetInit());
        parentGO.transform.localScale = Vector3.zero;
    }
    IEnumerator SetInit()
    {
         // Each yield of 1 waits one frame, so the cube is polled once per frame until it exists.
         yield return 1;
         while (GameObject.Find("Container/Cube") == null)
         {
             yield return 1;
         }
         go = GameObject.Find("Container/Cube");
         go.GetComponent<MeshRenderer>().enabled = true;
    }
    void Start()
    {
    }
    void FixedUpdate()
    {
    }

    IEnumerator loadScene()
    {
         async = SceneManager.LoadSceneAsync("UI");
        // The loop ends as soon as isDone is true without one last SetProgress call, so the
        // display keeps the last reported progress.
        while (!async.isDone)
        {
            SetProgress(async.progress);
            yield return 1; 
        }
    }
    public void SetProgress(float _progressFloat)
    {
        filledImage.fillAmount = _progressFloat;
        // Progress falls into bands: up to 0.3, up to 0.6 and up to 0.9 each set a colour; above
        // 0.9 the colour stays as it was.
        if (filledImage.fillAmount <= 0.3f) 
        {
            go.GetComponent<MeshRenderer>().materials[0].color = new Color(0.301960796f, 0.788235307f, 0.905882359f);
        }
        else if (filledImage.fillAmount <= 0.6f)
        {
            go.GetComponent<MeshRenderer>().materials[0].color = new Color(0.286274523f, 0.509803951f, 0.81960785f);
        }
        else if (filledImage.fillAmount <= 0.9f) 
        {
            go.GetComponent<MeshRenderer>().materials[0].color = new Color(0.105882354f, 0.6313726f, 0.81960785f);
        }
        // The cast truncates, so 0.456 is shown as "45%".
        loginText.text = (int)(filledImage.fillAmount * 100)+ "%";
    }
    public void SetData(float _progressFloat) 
    {
        SetProgress(_progressFloat);
    }
    public void SetScene (string _value,string _name) 
    {
        parentGO.transform.localScale = Vector3.one;
        StartCoroutine(loadScene());
        //项目名称
        string[] arr = _name.Split('/');
        #region 
        LoginUI.value = _value;
        // Only the exact strings "AR" and "VR" lead to a call; AR also runs UICreateXml, and any
        // other value is just stored.
        if (_value == "AR")
        {
            CreateXml.CreateInstance().GetCreateXml(_name, "ar");
            UICreateXml.CreateInstance().createXml();
        }
        else if (_value == "VR")
        {
            CreateXml.CreateInstance().GetCreateXml(_name, "vr");
        }
        #endregion
    }
}
