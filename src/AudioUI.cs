/*
 * Drives the editor panel for one audio button at a time. SetOBJ binds the panel to a button
 * object (textureObj) and loads that button's entry from ARCompileUI.Instance.musicButDic into the
 * inputs. The listeners added in Start then write each later edit of path, volume or button
 * texture back into that entry and into the object's MusicPlayer. SetData turns an entry into a
 * UICreateXml.xmlData record and saves it, or deletes the record when the entry has no object, and
 * GetData applies a loaded record to the controls. Awake must run before any other call, because
 * it looks up every child control by name.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class AudioUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component so other panels can reach the audio editor.
    /// </summary>
    public static AudioUI Instance;
    private GameObject parentGO;
    private ARCompileUI.MusicAttribute musicAttribute;
    private Text volumeText;
    public UICreateXml.xmlData uiXmlData;
    private Button addVideoPathButton, addButtonTexturePathButton, playButton, stopButton, muteButton, deleteButton;
    private Slider volumeSlider;
    private Dropdown typeDropdown;
    private InputField videoPathInputField, buttonTextureInputField;

    /// <summary>
    /// The audio button being edited; listeners read its musicButDic entry and MusicPlayer, so
    /// SetOBJ must set it before the controls are used.
    /// </summary>
    public GameObject textureObj;
    private void Awake()
    {
        parentGO = gameObject;
        Instance = GetComponent<AudioUI>();

        // Controls are found by child name; if a child is renamed, Find returns null and the
        // GetComponent call throws.
        addVideoPathButton = parentGO.transform.Find("AddVideoPathButton").GetComponent<Button>();
        playButton = parentGO.transform.Find("PlayButton").GetComponent<Button>();
        stopButton = parentGO.transform.Find("StopPlayButton").GetComponent<Button>();
        muteButton = parentGO.transform.Find("MuteButton").GetComponent<Button>();
        addButtonTexturePathButton = parentGO.transform.Find("AddButtonTexturePathButton").GetComponent<Button>();
        deleteButton = parentGO.transform.Find("DeleteButton").GetComponent<Button>();
        volumeText =parentGO.transform.Find("VolumeText").GetComponent<Text>();
        volumeSlider = parentGO.transform.Find("VolumeSlider").GetComponent<Slider>();
        typeDropdown = parentGO.transform.Find("ActionDropdown").GetComponent<Dropdown>();
        videoPathInputField = parentGO.transform.Find("VideoInputField").GetComponent<InputField>();
        buttonTextureInputField = parentGO.transform.Find("ButtonTextureInputField").GetComponent<InputField>();
    }
    void Start()
    {

        addVideoPathButton.onClick.AddListener(delegate ()
        {
            SelectSpritetUI.Instance.SetSound(videoPathInputField);
        });

        addButtonTexturePathButton.onClick.AddListener(delegate ()
        {
            // Hands the button's Image and the texture field to the picker; the field's listener
            // below reads the chosen path back from the field's placeholder text.
            SelectSpritetUI.Instance.SetTexture(null, string.Empty, textureObj.GetComponent<Image>(), buttonTextureInputField, true);
        });

        //更改大小回调
        volumeSlider.onValueChanged.AddListener(delegate (float var)
        {
            // The slider value is shown as a rounded percent: 0.456 becomes "46%".
            volumeText.text = (var * 100).ToString("#0") + "%";
            if (textureObj != null && ARCompileUI.Instance.musicButDic.ContainsKey(textureObj))
            {

                // Volume is stored and applied only when the entry has an audio path, so on a
                // button without a sound the slider changes only the label.
                if (ARCompileUI.Instance.musicButDic[textureObj].Path != null)
                {
                    ARCompileUI.Instance.musicButDic[textureObj].Volume = var;
                    textureObj.GetComponent<MusicPlayer>().SetVolume(volumeSlider.value);
                }
               
            }

        });
        playButton.onClick.AddListener(delegate () {

            // Each Play stops and reloads the player first, then marks it playing, swaps which of
            // Play and Stop is clickable, and reads the player's volume back into the slider,
            // which can fire the slider listener above.
            textureObj.GetComponent<MusicPlayer>().stop();
            textureObj.GetComponent<MusicPlayer>().load();
            textureObj.GetComponent<MusicPlayer>().is_onplay = true;

            playButton.interactable = false;
            stopButton.interactable = true;
             if (textureObj.GetComponent<MusicPlayer>().is_onplay)
             {
                textureObj.GetComponent<MusicPlayer>().play();
                volumeSlider.value = textureObj.GetComponent<MusicPlayer>().GetVolume();
             }
        });

        stopButton.onClick.AddListener(delegate () {
            playButton.interactable = true;
            stopButton.interactable = false;

            // Stopping also reloads, so the player is ready for the next Play.
            textureObj.GetComponent<MusicPlayer>().stop();
            textureObj.GetComponent<MusicPlayer>().load();
            textureObj.GetComponent<MusicPlayer>().is_onplay = false;
        });



        deleteButton.onClick.AddListener(delegate () 
        {
            // The entry is removed before the object is destroyed, so musicButDic keeps no key for
            // the deleted button; the attribute panel is then cleared.
            ARCompileUI.Instance.musicButDic.Remove(textureObj);
            Destroy(textureObj);
            AttributeUI.Instance.SetARButtonAudio(null);
        });
        videoPathInputField.onValueChanged.AddListener(delegate (string var) {
            // A typed path goes to the player at once and into the dictionary entry when one
            // exists; with no current object or no MusicPlayer, the text is ignored.
            if (textureObj != null&&textureObj.GetComponent<MusicPlayer>()!=null)
            {
                textureObj.GetComponent<MusicPlayer>().path = var;
                if (ARCompileUI.Instance.musicButDic.ContainsKey(textureObj))
                {
                    ARCompileUI.Instance.musicButDic[textureObj].Path = var;
                }
            }
        });

        buttonTextureInputField.onValueChanged.AddListener(delegate (string var) {
            
            if (textureObj != null&& ARCompileUI.Instance.musicButDic.ContainsKey(textureObj))
            {
                // The placeholder doubles as storage for the full chosen texture path. While it
                // still shows the default "Enter text..." (as SetOBJ leaves it), text changes are
                // not saved, so loading a name into the field does not overwrite the entry.
                if (buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text != "Enter text...")
                {
                    ARCompileUI.Instance.musicButDic[textureObj].BackName = var;
                    // BackPath drops every occurrence of all_project.btn_path, after that root's
                    // forward slashes are turned into backslashes to match the stored path.
                    ARCompileUI.Instance.musicButDic[textureObj].BackPath = buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);
                }
                
             }
        });
}
    void Update()
    {

    }

    /// <summary>
    /// 保存xml
    /// </summary>
    /// <param name="key"></param>
    public void SetData(ARCompileUI.MusicAttribute key)
    {
        // An entry whose object is gone counts as deleted: its saved record, keyed by Type, is
        // removed instead of updated.
        if (key.ThisObj == null)
        {
            UICreateXml.CreateInstance().deleteXml(key.Type);
            return;
        }
        uiXmlData = new UICreateXml.xmlData();
        // Audio records carry no photograph, camera or restoration toggles, so these are always
        // saved empty.
        uiXmlData.PhotographToggle = string.Empty;
        uiXmlData.CameraToggle = string.Empty;
        uiXmlData.RestorationToggle = string.Empty;

        // An empty or null path leaves ButtonPath or Path as the new xmlData starts.
        if (key.BackPath != string.Empty && key.BackPath!=null)
        {
            uiXmlData.ButtonPath = key.BackPath;
        }

        if (key.Path != string.Empty && key.Path != null)
        {
            uiXmlData.Path = key.Path;
            // The audio is registered under "Audio" plus the Type, with a "Source\\" prefix: Type
            // 2 and Path "a.mp3" give key "Audio2" and value "Source\\a.mp3".
            ARCameraInit.Instance.SetPathList("Audio" + key.Type, "Source\\" + uiXmlData.Path);
        }

        

        // Layout comes from the live object, so it must still have a parent and an Image
        // component.
        uiXmlData.ChildCount = key.ThisObj.transform.childCount;
        uiXmlData.Name = key.Type;
        uiXmlData.ButtonName = key.BackName;
        uiXmlData.Parent = key.ThisObj.transform.parent.name;
        uiXmlData.PlayType = true;
        uiXmlData.Position = key.ThisObj.transform.localPosition;
        uiXmlData.Scale = key.ThisObj.transform.localScale;
        uiXmlData.SiblingIndex = key.ThisObj.transform.GetSiblingIndex();
        uiXmlData.Size = key.ThisObj.GetComponent<Image>().rectTransform.sizeDelta;
        uiXmlData.Type = "audio";
        uiXmlData.VolumeValue = key.Volume;
        UICreateXml.CreateInstance().UpdateXml(key.Type, uiXmlData,false);
    }

    public void GetData(UICreateXml.xmlData _uiXmlData)
    {
        // Setting the fields and slider here can fire their Start listeners, which write into the
        // current textureObj entry, so textureObj must already be set.
        uiXmlData = _uiXmlData;
        buttonTextureInputField.text = uiXmlData.ButtonName;
        textureObj.SetActive(true);
        volumeSlider.value = uiXmlData.VolumeValue;

        // The player path comes from what the field holds before this record's own path is applied
        // further down.
        if (videoPathInputField.text != null && videoPathInputField.text != string.Empty)
        {
            textureObj.GetComponent<MusicPlayer>().path = videoPathInputField.text;
        }
      

        // Restores the button image from the saved path and keeps that path in the placeholder,
        // where the texture listener expects it.
        if (uiXmlData.ButtonName != string.Empty&&uiXmlData.ButtonPath!=null)
        {
            //音频显示读取上次添加的
            buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = uiXmlData.ButtonPath;
            ARUI.Instance.SetImgae(textureObj.GetComponent<Image>(), uiXmlData.ButtonPath);
        }

        if (uiXmlData.Path != string.Empty && uiXmlData.Path != null)
        {
            //音频显示读取上次添加的
            videoPathInputField.text =uiXmlData.Path.Replace("Source\\",string.Empty);
            ARCameraInit.Instance.SetPathList("Audio" + uiXmlData.Name, "Source\\" + videoPathInputField.text.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty));
        }
    }
    public void SetOBJ(GameObject _textureObj)
    {
        //变更或者生成音频
        typeDropdown.value = 3;
        // textureObj is assigned before any field is set, so the listeners this triggers update
        // the new button; the object must be a key of musicButDic, or the lookups below throw.
        textureObj = _textureObj;
        // Resetting the placeholder stops the texture listener from saving while the button name
        // is loaded into the field.
        buttonTextureInputField.transform.Find("Placeholder").GetComponent<Text>().text = "Enter text...";
        if (ARCompileUI.Instance.musicButDic[_textureObj].BackName != null)
        {
            buttonTextureInputField.text = ARCompileUI.Instance.musicButDic[_textureObj].BackName;
        }
        else
        {
            buttonTextureInputField.text = string.Empty;
        }
        

        if (ARCompileUI.Instance.musicButDic[_textureObj].Path != null)
        {      
            videoPathInputField.text = ARCompileUI.Instance.musicButDic[_textureObj].Path;
            volumeSlider.value = ARCompileUI.Instance.musicButDic[_textureObj].Volume;
        }
        else
        {
            // A button without an audio path starts at full volume with an empty path field.
            volumeSlider.value = 1;
            videoPathInputField.text = string.Empty;
        }
    }
}
