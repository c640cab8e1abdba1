using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Text.RegularExpressions;
public class SoundUI : MonoBehaviour {

    public static SoundUI Instance;

    public InputField nameInputField;

    private GameObject parentGO;
    private Slider volumeSlider;
    private Button playButton, pauseButton, stopButton, selectButton;
    private Text volumeText;
    /// <summary>
    /// Name suffix counter; static, so it is shared by every SoundUI and keeps rising across
    /// objects. The first object created gets suffix 1.
    /// </summary>
    static int sum = 1;
    private GameObject sourceObj, createObj;

    private GameObject lastCreatedObj;
    void Awake()
    {
        parentGO = gameObject;
        playButton = parentGO.transform.Find("PlayButton").GetComponent<Button>();
        pauseButton = parentGO.transform.Find("PauseButton").GetComponent<Button>();
        stopButton = parentGO.transform.Find("StopButton").GetComponent<Button>();
        selectButton = parentGO.transform.Find("SelectButton").GetComponent<Button>();
        Instance = parentGO.GetComponent<SoundUI>();
        nameInputField = parentGO.transform.Find("NameInputField").GetComponent<InputField>();
        volumeSlider = parentGO.transform.Find("VolumeSlider").GetComponent<Slider>();
        volumeText = parentGO.transform.Find("VolumeText").GetComponent<Text>();
        createObj = GameObject.Find("ParentObjcopy/sounds.mp3");
    }

    void Start()
    {
        nameInputField.onValueChanged.AddListener(delegate (string var)
        {
            // With no path loaded yet, the first edit sets the path and loads it in the stopped
            // state; later edits only replace the path string and do not reload.
            if (sourceObj.GetComponent<MusicPlayer>().path == string.Empty)
            {
                // 加载音乐
                sourceObj.GetComponent<MusicPlayer>().path = StringToUTF8(nameInputField.text);
                sourceObj.GetComponent<MusicPlayer>().load();
                sourceObj.GetComponent<MusicPlayer>().is_onplay = false;
            }
            else
            {
                sourceObj.GetComponent<MusicPlayer>().path = StringToUTF8(nameInputField.text);
            }
        });

        playButton.onClick.AddListener(delegate ()
        {
            playButton.interactable = false;
            pauseButton.interactable = true;
            stopButton.interactable = true;
            sourceObj.GetComponent<MusicPlayer>().is_onplay = true;
            if (sourceObj.GetComponent<MusicPlayer>().is_onplay)
            {
                sourceObj.GetComponent<MusicPlayer>().play();
                // Setting the slider value fires its onValueChanged listener, which writes the
                // same volume back to the player.
                volumeSlider.value = sourceObj.GetComponent<MusicPlayer>().GetVolume();
                // Volume in the 0..1 range, truncated to a whole percent: 0.756 gives 75, shown as
                // "75%".
                volumeText.text = ((int)(sourceObj.GetComponent<MusicPlayer>().GetVolume() * 100)).ToString() + "%";
            }
        });

        pauseButton.onClick.AddListener(delegate ()
        {
            playButton.interactable = true;
            pauseButton.interactable = false;
            stopButton.interactable = true;
            sourceObj.GetComponent<MusicPlayer>().pause();
            sourceObj.GetComponent<MusicPlayer>().is_onplay = false;
        });

        stopButton.onClick.AddListener(delegate ()
        {
            playButton.interactable = true;
            pauseButton.interactable = true;
            stopButton.interactable = false;
            // Stop followed by load puts the player back at its just-loaded state, ready for the
            // next play.
            sourceObj.GetComponent<MusicPlayer>().stop();
            sourceObj.GetComponent<MusicPlayer>().load();
            sourceObj.GetComponent<MusicPlayer>().is_onplay = false;
        });

        volumeSlider.onValueChanged.AddListener(delegate (float var)
        {
            sourceObj.GetComponent<MusicPlayer>().SetVolume(volumeSlider.value);
            volumeText.text = ((int)(volumeSlider.value * 100)).ToString() + "%";
        });

        selectButton.onClick.AddListener(delegate ()
        {
            SelectSpritetUI.Instance.SetSound(nameInputField);
        });
    }

    void Update()
    {
    }

    public GameObject Create()
    {
        GameObject newObj = Instantiate(createObj);
        // Name is the looked-up attribute plus the counter, e.g. the first call appends "1" and
        // the next appends "2".
        newObj.name = GetExml.GetAttribute("sounds") + sum++;
        lastCreatedObj = newObj;
        // Starts with an empty path so that the first name edit takes the load branch in the
        // nameInputField listener.
        newObj.GetComponent<MusicPlayer>().path = string.Empty;
        newObj.GetComponent<MusicPlayer>().load();
        newObj.GetComponent<MusicPlayer>().is_onplay = false;
        if (newObj.GetComponent<MusicPlayer>().is_onplay)
        {
            newObj.GetComponent<MusicPlayer>().play();
        }

        // The empty children below carry "key:value" data in their names: source template, save
        // flag, a new GUID and a sync flag.
        GameObject model = new GameObject();
        model.name = "model:" + createObj.name;
        model.transform.SetParent(newObj.transform);

        GameObject needsave = new GameObject();
        needsave.name = "needsave:true";
        needsave.transform.SetParent(newObj.transform);

        GameObject uuid = new GameObject();
        uuid.name = "uuid:" + System.Guid.NewGuid().ToString();

        uuid.transform.SetParent(newObj.transform);

        GameObject synchro = new GameObject();
        synchro.name = "synchro:false";
        synchro.transform.SetParent(newObj.transform);

        newObj.SetActive(true);
        newObj.GetComponent<MeshRenderer>().enabled = true;
        newObj.GetComponent<BoxCollider>().enabled = true;
        // Position and scale are set after reparenting so they apply relative to the new parent.
        ParentObj.Instance.SetParent(null, newObj);
        newObj.transform.localPosition = Vector3.one;
        newObj.transform.localScale = Vector3.one;
        SetOBJ(newObj);
        return newObj;
    }

    public void SetOBJ(GameObject go)
    {
        parentGO.SetActive(true);
        // Assigned before the text is set on the next line, because changing that text fires the
        // nameInputField listener, which reads sourceObj.
        sourceObj = go;
        nameInputField.text = sourceObj.GetComponent<MusicPlayer>().path;
        // The button states come from is_onplay as it was before the reset below forces it to
        // false.
        playButton.interactable = !sourceObj.GetComponent<MusicPlayer>().is_onplay;
        pauseButton.interactable = sourceObj.GetComponent<MusicPlayer>().is_onplay;
        stopButton.interactable = true;
        sourceObj.GetComponent<MusicPlayer>().stop();
        sourceObj.GetComponent<MusicPlayer>().load();
        sourceObj.GetComponent<MusicPlayer>().is_onplay = false;
        volumeSlider.value = sourceObj.GetComponent<MusicPlayer>().GetVolume();
        volumeText.text = ((int)(sourceObj.GetComponent<MusicPlayer>().GetVolume() * 100)).ToString() + "%";
    }

    #region 数据转换

    public string StringToUTF8(string s)
    {
        // Round-trips the string through UTF-8; well-formed text comes back unchanged, while
        // unpaired surrogates become U+FFFD.
        byte[] bts = Encoding.UTF8.GetBytes(s);
        string st = Encoding.UTF8.GetString(bts);
        return st;
    }


    #endregion

    public static string StringToUnicode(string s)
    {
        char[] charbuffers = s.ToCharArray();
        byte[] buffer;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < charbuffers.Length; i++)
        {
            buffer = System.Text.Encoding.Unicode.GetBytes(charbuffers[i].ToString());
            sb.Append(string.Format("\\u{0:X2}{1:X2}", buffer[1], buffer[0]));
        }
        return sb.ToString();
    }


    public static string UnicodeToGB(string text)
    {
        //匹配汉字Unicode编码的正则表达式 
        MatchCollection mc = Regex.Matches(text, @"\\u([0-9a-fA-F]{4})");
        if (mc != null && mc.Count > 0)
        {
            foreach (Match m in mc)
            {
                string v = m.Value;
                string word = v.Substring(2);
                byte[] codes = new byte[2];
                int code = System.Convert.ToInt32(word.Substring(0, 2), 16);
                int code2 = System.Convert.ToInt32(word.Substring(2), 16);
                codes[0] = (byte)code2;
                codes[1] = (byte)code;
                text = text.Replace(v, System.Text.Encoding.Unicode.GetString(codes));
            }
        }
        return text;
    }
}
