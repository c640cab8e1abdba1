/*
 * Drives an editor panel for one video button, the selected `textureObj`. Awake finds the child
 * controls by name. Start wires their events so that edits to the video path, button texture and
 * volume are written into the `VideoAttribute` entry that `ARCompileUI.Instance.videoButDic` keeps
 * for `textureObj`, and so that Play and Stop show and hide the `MediaPlayer` on its "AnimatorObj"
 * child. `SetOBJ` selects a button and fills the fields from its entry, `SetData` turns an entry
 * into an XML record, and `GetData` restores the panel and player from one. Update keeps the
 * player placed on ARUI/BackImage.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

public class AnimatorUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several panels exist, the last one to run Awake is kept.
    /// </summary>
    public static AnimatorUI Instance;  //实例化

    public UICreateXml.xmlData uiXmlData;
    public GameObject textureObj;
    private GameObject parentGO;
    private ARCompileUI.VideoAttribute videoAttribute;

    /// <summary>
    /// Sibling index of the button saved by Play so Stop can put it back; -2 means nothing is
    /// saved, and Stop only restores values of 0 or more.
    /// </summary>
    private int weizi = -2;

    private string url;
    private Text path;
    private Text volumeText;
    private Button addVideoPathButton;
    private Button addButtonTexturePathButton;
    private Button playButton;
    private Button stopButton;
    private Button muteButton;
    private Button deleteButton;

    private Slider volumeSlider;

    private Dropdown typeDropdown;
    private InputField videoPathInputField;
    private InputField buttonTextureInputField;


    // Use this for initialization
    private void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<AnimatorUI>();
        addVideoPathButton = parentGO.transform.Find("AddVideoPathButton").GetComponent<Button>();
        playButton = parentGO.transform.Find("PlayButton").GetComponent<Button>();
        stopButton = parentGO.transform.Find("StopPlayButton").GetComponent<Button>();
        muteButton = parentGO.transform.Find("MuteButton").GetComponent<Button>();
        addButtonTexturePathButton = parentGO.transform.Find("AddButtonTexturePathButton").GetComponent<Button>();
        deleteButton = parentGO.transform.Find("DeleteButton").GetComponent<Button>();

        volumeText = parentGO.transform.Find("VolumeText").GetComponent<Text>();
        volumeSlider = parentGO.transform.Find("VolumeSlider").GetComponent<Slider>();

        typeDropdown = parentGO.transform.Find("ActionDropdown").GetComponent<Dropdown>();
        videoPathInputField = parentGO.transform.Find("VideoInputField").GetComponent<InputField>();
        buttonTextureInputField = parentGO.transform.Find("ButtonTextureInputField").GetComponent<InputField>();

        url = all_project.btn_path + "Avi/示例视频.mp4";
    }


    // Use this for initialization
    private void Start()
    {
        addVideoPathButton.onClick.AddListener(delegate
        {
            SelectSpritetUI.Instance.SetAvi(videoPathInputField); //选择视频的窗口
        });

        addButtonTexturePathButton.onClick.AddListener(delegate
        {
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, textureObj.GetComponent<Image>(), buttonTextureInputField, true);
        });

        volumeSlider.onValueChanged.AddListener(delegate(float arg0)
        {
            // The slider runs 0 to 1 and is shown as a rounded percentage, e.g. 0.456 gives 45.6,
            // which "#0" formats as "46%".
            volumeText.text = (arg0 * 100).ToString("#0") + "%";
            // The label always updates, but the volume is stored and applied only when the button
            // is registered and its entry already has a video path.
            if (null != textureObj && ARCompileUI.Instance.videoButDic.ContainsKey(textureObj) &&
                null != ARCompileUI.Instance.videoButDic[textureObj].Path)
            {
                ARCompileUI.Instance.videoButDic[textureObj].Volume = arg0;
                textureObj.transform.Find("AnimatorObj").GetComponent<MediaPlayer>().Control.SetVolume(arg0);
            }
        });

        playButton.onClick.AddListener(delegate
        {
            if (videoPathInputField.text != string.Empty)
            {
                //这里先把该button置顶，再播放动画
                weizi = textureObj.transform.GetSiblingIndex();
                // Using ARUI's child count as the index moves the button to the end of its
                // siblings, so it is drawn above the others while the video plays.
                textureObj.transform.SetSiblingIndex(GameObject.Find("ARUI").transform.childCount);
                textureObj.transform.Find("AnimatorObj").position =
                    GameObject.Find("ARUI/BackImage").transform.position;
                textureObj.transform.Find("AnimatorObj").gameObject.SetActive(true);
                textureObj.transform.Find("AnimatorObj").gameObject.GetComponent<MediaPlayer>().Play();
            }
        });

        stopButton.onClick.AddListener(delegate
        {
            if (videoPathInputField.text != string.Empty)
            {
                // Pause rather than a full stop keeps the playback position for the next Play.
                textureObj.transform.Find("AnimatorObj").gameObject.SetActive(false);
                textureObj.transform.Find("AnimatorObj").gameObject.GetComponent<MediaPlayer>().Pause();
                //这里先恢复button原本的位置
                //判断是否有置顶
                if (weizi >= 0)
                {
                    textureObj.transform.SetSiblingIndex(weizi);
                }

                // Cleared so a second Stop without a Play in between does not move the button
                // again.
                weizi = -2;
            }
        });

        deleteButton.onClick.AddListener(delegate
        {
            // The entry is removed before the object is destroyed; afterwards Unity's null check
            // on the destroyed `textureObj` reports null, which halts the repositioning in Update.
            ARCompileUI.Instance.videoButDic.Remove(textureObj);
            Destroy(textureObj);
            AttributeUI.Instance.SetARButtonAnimator(null);
        });

        videoPathInputField.onValueChanged.AddListener(delegate(string arg0)
        {
            // Each non-empty change reloads the player from a path relative to StreamingAssets
            // with autoplay on, and the text is then kept as the entry's Path.
            if (arg0 != string.Empty)
            {
                textureObj.transform.Find("AnimatorObj").gameObject.GetComponent<MediaPlayer>().
                    OpenVideoFromFile(
                        MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder,
                        videoPathInputField.text, true);
                if (null != textureObj && ARCompileUI.Instance.videoButDic.ContainsKey(textureObj))
                {
                    ARCompileUI.Instance.videoButDic[textureObj].Path = arg0;
                }
            }
        });

        buttonTextureInputField.onValueChanged.AddListener(delegate(string arg0)
        {
            // SetOBJ writes "Enter text..." into the placeholder; while it is still there no
            // texture has been picked, so the entry is left alone.
            if (null != textureObj && ARCompileUI.Instance.videoButDic.ContainsKey(textureObj) &&
                buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
            {
                ARCompileUI.Instance.videoButDic[textureObj].BackName = arg0;
                // BackPath is the placeholder's path with the backslashed `btn_path` removed, e.g.
                // `btn_path` "C:/data/" and placeholder "C:\data\img\a.png" give "img\a.png".
                ARCompileUI.Instance.videoButDic[textureObj].BackPath =
                    buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(
                        all_project.btn_path.Replace("/", "\\"), string.Empty);
            }
        });
    }

    // Update is called once per frame
    private void Update()
    {
        // The player is moved only when its position differs from BackImage's, and only while
        // BackImage exists.
        if (textureObj != null && null != GameObject.Find("ARUI/BackImage") &&
            textureObj.transform.Find("AnimatorObj").position !=
            GameObject.Find("ARUI/BackImage").transform.position)
        {
            textureObj.transform.Find("AnimatorObj").position =
                GameObject.Find("ARUI/BackImage").transform.position;
        }
    }


    /// <summary>
    /// 写xml
    /// </summary>
    public void SetData(ARCompileUI.VideoAttribute key)
    {
        // An entry without an object means its button is gone, so the record stored under its Type
        // is deleted instead of written.
        if (null == key.ThisObj)
        {
            UICreateXml.CreateInstance().deleteXml(key.Type);
            return;
        }

        uiXmlData = new UICreateXml.xmlData();

        uiXmlData.PhotographToggle = string.Empty;
        uiXmlData.CameraToggle = string.Empty;
        uiXmlData.RestorationToggle = string.Empty;

        // Empty or null paths are not copied, so these fields keep the defaults of a new
        // `xmlData`.
        if (key.BackPath != string.Empty && key.BackPath != null)
        {
            uiXmlData.ButtonPath = key.BackPath;
        }

        if (key.Path != string.Empty && key.Path != null)
        { 
            // The video path is stored relative to `btn_path` (in backslash form) and is also
            // registered with ARCameraInit under "Animator" plus the Type.
            uiXmlData.Path = key.Path.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
            ARCameraInit.Instance.SetPathList("Animator" + key.Type, uiXmlData.Path);
        }

        uiXmlData.ChildCount = key.ThisObj.transform.childCount;
        uiXmlData.Name = key.Type;
        uiXmlData.ButtonName = key.BackName;
        uiXmlData.Parent = key.ThisObj.transform.parent.name;
        uiXmlData.PlayType = true;
        uiXmlData.Position = key.ThisObj.transform.localPosition;
        uiXmlData.Scale = key.ThisObj.transform.localScale;
        uiXmlData.SiblingIndex = key.ThisObj.transform.GetSiblingIndex();
        // Requires an Image component on the button object.
        uiXmlData.Size = key.ThisObj.GetComponent<Image>().rectTransform.sizeDelta;
        uiXmlData.Type = "video";
        uiXmlData.VolumeValue = key.Volume;

        UICreateXml.CreateInstance().UpdateXml(key.Type, uiXmlData, false);
    }

    /// <summary>
    /// 读取xml
    /// </summary>
    public void GetData(UICreateXml.xmlData _uiXmlData)
    {
        uiXmlData = _uiXmlData;

        // Assigning field and slider values here fires the handlers wired in Start, which can
        // write back into the selected button's entry.
        buttonTextureInputField.text = uiXmlData.ButtonName;
        textureObj.SetActive(true);


        volumeSlider.value = uiXmlData.VolumeValue;

        if (uiXmlData.ButtonPath != string.Empty && uiXmlData.ButtonPath != null)
        {
            buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = uiXmlData.ButtonPath;
            ARUI.Instance.SetImgae(textureObj.GetComponent<Image>(), uiXmlData.ButtonPath);
        }

        if (uiXmlData.Path != string.Empty && uiXmlData.Path != null)
        {
            // The absolute path is rebuilt by prefixing the backslashed `btn_path` to the stored
            // relative path.
            videoPathInputField.text = all_project.btn_path.Replace("/", "\\") + uiXmlData.Path;
            textureObj.transform.Find("AnimatorObj").gameObject.GetComponent<MediaPlayer>().
                OpenVideoFromFile(
                    MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder,
                    videoPathInputField.text, true);
            ARCameraInit.Instance.SetPathList("Animator" + uiXmlData.Name, uiXmlData.Path.Replace("/", "\\"));
        }
    }

    /// <summary>
    /// 获取当前选择obj的值
    /// </summary>
    public void SetOBJ(GameObject _textureObj)
    {
        typeDropdown.value = 1;

        textureObj = _textureObj;
        // Resetting the placeholder first makes the texture handler skip the text assignment just
        // below, so selecting a button does not overwrite its BackPath.
        buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = "Enter text...";
        // The indexer throws if `_textureObj` has no entry in `videoButDic`, so the button must be
        // registered before it is selected.
        if (ARCompileUI.Instance.videoButDic[_textureObj].BackName != null)
        {
            buttonTextureInputField.text = ARCompileUI.Instance.videoButDic[_textureObj].BackName;
        }
        else
        {
            buttonTextureInputField.text = string.Empty;
        }

        if (ARCompileUI.Instance.videoButDic[_textureObj].Path != null)
        {
            // A path that already contains `btn_path` in either slash form is used as it is; any
            // other path is treated as relative and prefixed. Setting the field fires the path
            // handler, which loads the video.
            if (ARCompileUI.Instance.videoButDic[_textureObj].Path.IndexOf(all_project.btn_path.Replace("/", "\\")) >=
                0 ||
                ARCompileUI.Instance.videoButDic[_textureObj].Path.IndexOf(all_project.btn_path.Replace("\\", "/")) >=
                0)
            {
                videoPathInputField.text = ARCompileUI.Instance.videoButDic[_textureObj].Path;
            }
            else
            {
                videoPathInputField.text = all_project.btn_path.Replace("/", "\\") +
                                           ARCompileUI.Instance.videoButDic[_textureObj].Path;
            }

            if (null != textureObj)
            {
                volumeSlider.value = ARCompileUI.Instance.videoButDic[_textureObj].Volume;
            }
        }
        else
        {
            // With no video, the volume resets to 100% and the empty field skips the video load.
            volumeSlider.value = 1;
            videoPathInputField.text = string.Empty;
        }
    }
}
