/*
 * Drives an editor panel that edits the VideoModel of one selected video object and plays it
 * through an AVPro MediaPlayer. Create clones a template object and gives it a new id; SetOBJ then
 * binds the panel to it and RestorePanelData copies the model's stored values back into the
 * controls. The control listeners added in Start write each edit straight into
 * operationVideoModel, so the model must be bound before any control changes. Play opens the video
 * on first use and locks the setting controls, and Stop closes it and unlocks them. The isOpen
 * flag is mirrored into the model throughout.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;

public class VideoEditPanel : MonoBehaviour
{
    private GameObject parentGO;
    private GameObject createObj;
    private Button addVideoButton;
    private Toggle stopToggle;

    public static VideoEditPanel Instance;

    public InputField inputField_PathOrUrl;

    public GameObject videoObject;
    public VideoModel operationVideoModel;


    /// <summary>
    /// 播放器
    /// </summary>
    public MediaPlayer mediaPlayer;

    public ApplyToMesh applyToMesh_Target;

    #region 视频组件

    public InputField input_path;
    public Dropdown dropDown_shape;

    public Toggle toggle_loop;

    public Toggle trigger_auto;
    public Toggle trigger_toObject;
    public VideoTriggerType triggerType;
    public InputField input_objectID;

    public Toggle toggle_play;
    public Toggle toggle_pause;
    public Toggle toggle_stop;

    public Slider slider_progress;

    public Text tex;
    #endregion

    // 视频路径
    Regex testingUrl = new Regex(@"(https?|ftp|file)://[-A-Za-z0-9+&@#/%?=~_|!:,.;]+[-A-Za-z0-9+&@#/%=~_|]");

    public bool isOpen;

    void Awake()
    {
        // Stores this component as the shared panel instance.
        Instance = GetComponent<VideoEditPanel>();
        parentGO = this.gameObject;
        // Template object that Create clones; it is looked up by its full hierarchy path.
        createObj = GameObject.Find("ParentObjcopy/VideoObject.avi");
        addVideoButton = parentGO.transform.Find("AddVideoButton").GetComponent<Button>();
        inputField_PathOrUrl = parentGO.transform.Find("InputField_PathOrUrl").GetComponent<InputField>();
        stopToggle = parentGO.transform.Find("PlayPanel/Toggle_Stop").GetComponent<Toggle>();
    }
    /// <summary>
    /// Shared name counter, incremented after use, so the first created video gets the suffix 1 and
    /// the next gets 2.
    /// </summary>
    private static int sum = 1;
    void Start()
    {
        // Ensures an object named Manager exists, loading one through GetAssetBundle if the scene
        // has none.
        if (GameObject.Find("Manager") == null)
        {
            GameObject obj = GetAssetBundle.Instance.GetObjName("Manager");
            obj.name = "Manager";
        }
        addVideoButton.onClick.AddListener(delegate
        {
            SelectSpritetUI.Instance.SetAvi(null);
        });
        // Setting these controls from code also fires their events, which is how
        // RestorePanelData's writes reach the model and the player.
        input_path.onValueChanged.AddListener(delegate { InputPathChange(); });
        dropDown_shape.onValueChanged.AddListener(delegate { DropdownShape(); });
        toggle_loop.onValueChanged.AddListener(delegate { Video_Loop(); });
        trigger_auto.onValueChanged.AddListener(delegate { Trigger_Auto(); });
        trigger_toObject.onValueChanged.AddListener(delegate { Trigger_ToObject(); });
        input_objectID.onValueChanged.AddListener(delegate { InputObjectIDChange(); });
        toggle_play.onValueChanged.AddListener(delegate { Video_Play(); });
        toggle_pause.onValueChanged.AddListener(delegate { Video_Pause(); });
        toggle_stop.onValueChanged.AddListener(delegate { Video_Stop(); });
    }

    public void SetUrl(string _url)
    {
        inputField_PathOrUrl.text = _url;
        videoObject.GetComponent<VideoModel>().url = _url;
        // Forces the stop state so an open video is closed before the new url is played.
        stopToggle.isOn = true;
        Video_Stop();
    }

    public void SetOBJ(GameObject _video)
    {
        if (_video != null)
        {
            videoObject = _video;
            // The MediaPlayer child is activated before its components are read.
            _video.transform.Find("MediaPlayer").gameObject.SetActive(true);
            mediaPlayer = _video.transform.Find("MediaPlayer").GetComponent<MediaPlayer>();
            applyToMesh_Target = mediaPlayer.GetComponent<ApplyToMesh>();
            // The model is bound before RestorePanelData because the control events that restoring
            // fires write into operationVideoModel.
            operationVideoModel = _video.GetComponent<VideoModel>();
            RestorePanelData(operationVideoModel);
            parentGO.SetActive(true);
        }
    }

    /// <summary>
    /// 创建视频视频
    /// </summary>
    public GameObject Create()
    {
        GameObject go = GameObject.Instantiate(createObj);
        // Each clone gets a fresh GUID, which is also written into its uuid child below.
        go.GetComponent<VideoModel>().id = Guid.NewGuid().ToString();
        go.name = GetExml.GetAttribute("video") + sum++;
        // Empty children whose names carry key:value pairs (model, needsave, uuid, synchro) on the
        // created object.
        GameObject model = new GameObject();
        GameObject needsave = new GameObject();
        GameObject id = new GameObject();
        GameObject synchro = new GameObject();
        model.transform.SetParent(go.transform);
        needsave.transform.SetParent(go.transform);
        id.transform.SetParent(go.transform);
        synchro.transform.SetParent(go.transform);
        model.name = "model:VideoObject.avi";
        needsave.name = "needsave:true";
        id.name = "uuid:" + go.GetComponent<VideoModel>().id;
        synchro.name = "synchro:false";
        go.SetActive(true);
        go.GetComponent<MeshRenderer>().enabled = true;
        go.GetComponent<MeshCollider>().enabled = true;
        ParentObj.Instance.SetParent(null, go);
        // Position and scale are both set to (1,1,1) after parenting, so they are relative to the
        // new parent.
        go.transform.localPosition = Vector3.one;
        go.transform.localScale = Vector3.one;
        SetOBJ(go);
        return go;
    }

    #region 视频参数设置方法

    /// <summary>
    /// 输入地址栏修改
    /// </summary>
    public void InputPathChange()
    {
        operationVideoModel.url = input_path.text;
    }

    public void Trigger_Auto()
    {
        // Only the switch-on event acts, so the trigger type changes only when an option is turned
        // on.
        if (trigger_auto.isOn)
        {
            triggerType = VideoTriggerType.Auto;
            operationVideoModel.trigger = VideoTriggerType.Auto;
            input_objectID.interactable = false;
        }
    }

    public void Trigger_ToObject()
    {
        if (trigger_toObject.isOn)
        {
            triggerType = VideoTriggerType.ToObject;
            operationVideoModel.trigger = VideoTriggerType.ToObject;
            input_objectID.interactable = true;
        }
    }

    public void InputObjectIDChange()
    {
        operationVideoModel.relationObjectID = input_objectID.text;
    }

    /// <summary>
    /// 视频开始播放
    /// </summary>
    public void Video_Play()
    {
        if (toggle_play.isOn)
        {
            // Opening happens only when no video is open, so resuming after a pause just calls
            // Play.
            if (!isOpen)
            {
                applyToMesh_Target._mesh = videoObject.GetComponent<MeshRenderer>();
                SetControlsInteractable(false);
                // The loop setting is read from the toggle once, at open time, and the loop toggle
                // stays locked while the video is open.
                isOpen = true;
                operationVideoModel.isOpen = isOpen;
                mediaPlayer.m_Loop = toggle_loop.isOn;
                try
                {
                    if (testingUrl.IsMatch(input_path.text))
                    {
                        mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, input_path.text, true);
                    }
                    else
                    {
                        mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder, input_path.text, true);
                    }
                }
                catch (Exception e)
                {
                    // When opening throws, the panel switches to stop, which unlocks the controls
                    // and closes the player.
                    Debug.LogWarning(e.Message);
                    toggle_stop.isOn = true;
                    Video_Stop();
                }
            }
            mediaPlayer.Play();
        }
    }

    IEnumerator GetDoTweent()
    {
        tex.GetComponent<DOTweenAnimation>().DOPlayBackwards();
        yield return new WeakReference(2);
        tex.GetComponent<DOTweenAnimation>().DOPlayForward();
    }


    public void Video_Pause()
    {
        if (toggle_pause.isOn)
        {
            mediaPlayer.Pause();
        }
    }
    /// <summary>
    /// 视频结束播放
    /// </summary>
    public void Video_Stop()
    {
        if (toggle_stop.isOn)
        {
            // Controls are unlocked on every stop, but the player is closed only when a video is
            // open.
            SetControlsInteractable(true);
            if (isOpen)
            {
                StartCoroutine(CloseVideo());
            }
        }
    }

    IEnumerator CloseVideo()
    {
        mediaPlayer.CloseVideo();
        // The mesh stays bound and isOpen stays true for 0.1 seconds after the close call.
        yield return new WaitForSeconds(0.1f);
        applyToMesh_Target._mesh = null;
        isOpen = false;
        operationVideoModel.isOpen = isOpen;
    }

    /// <summary>
    /// 视频是否正在播放
    /// </summary>
    /// <param name="active"></param>
    void SetControlsInteractable(bool active)
    {
        input_path.interactable = active;
        dropDown_shape.interactable = active;
        toggle_loop.interactable = active;
        trigger_auto.interactable = active;
        trigger_toObject.interactable = active;
        // Enabling restores the object ID field only while the ToObject trigger is selected;
        // disabling always locks it.
        if (active)
        {
            if (trigger_toObject.isOn)
            {
                input_objectID.interactable = active;
            }
        }
        else
        {
            input_objectID.interactable = active;
        }
    }

    /// <summary>
    /// 图像形状水单修改
    /// </summary>
    public void DropdownShape()
    {
        // A BoxCollider is swapped for a MeshCollider because each shape case sets
        // MeshCollider.sharedMesh.
        if (videoObject.GetComponent<BoxCollider>() != null)
        {
            Destroy(videoObject.GetComponent<BoxCollider>());
            if (videoObject.GetComponent<MeshCollider>() == null)
            {
                videoObject.AddComponent<MeshCollider>();
            }
        }
        // Dropdown indexes are compared with the VideoShapeType values; an index matching no case
        // leaves the mesh and the model unchanged.
        switch (dropDown_shape.value)
        {
            case (int)VideoShapeType.Plane:
                // The mesh and collider mesh are taken from VideoManager's template objects for
                // that shape.
                videoObject.GetComponent<MeshFilter>().mesh = VideoManager.Instance.planeObject.GetComponent<MeshFilter>().mesh;
                videoObject.GetComponent<MeshCollider>().sharedMesh = VideoManager.Instance.planeObject.GetComponent<MeshCollider>().sharedMesh;
                operationVideoModel.shape = VideoShapeType.Plane;
                break;
            case (int)VideoShapeType.Sphere:
                videoObject.GetComponent<MeshFilter>().mesh = VideoManager.Instance.sphereObject.GetComponent<MeshFilter>().mesh;
                videoObject.GetComponent<MeshCollider>().sharedMesh = VideoManager.Instance.sphereObject.GetComponent<MeshCollider>().sharedMesh;
                operationVideoModel.shape = VideoShapeType.Sphere;
                break;
            case (int)VideoShapeType.Cube:
                videoObject.GetComponent<MeshFilter>().mesh = VideoManager.Instance.cubeObject.GetComponent<MeshFilter>().mesh;
                videoObject.GetComponent<MeshCollider>().sharedMesh = VideoManager.Instance.cubeObject.GetComponent<MeshCollider>().sharedMesh;
                operationVideoModel.shape = VideoShapeType.Cube;
                break;
        }
    }

    /// <summary>
    /// 循环播放
    /// </summary>
    public void Video_Loop()
    {
        if (toggle_loop.isOn)
        {
            // Only the model is updated here, because the player reads the loop setting when the
            // video opens.
            operationVideoModel.isLoop = true;
        }
        else
        {
            operationVideoModel.isLoop = false;
        }
    }
    #endregion

    /// <summary>
    /// 打开编辑视频面板中的数据同步
    /// </summary>
    /// <param name="videoModel"></param>
    public void RestorePanelData(VideoModel videoModel)
    {
        #region 完成存储数据的恢复
        input_path.text = videoModel.url;
        dropDown_shape.value = (int)videoModel.shape;
        toggle_loop.isOn = videoModel.isLoop;
        // Only the toggle that matches the stored trigger is switched on; a trigger of any other
        // value leaves both toggles as they were.
        if (videoModel.trigger == VideoTriggerType.Auto)
        {
            trigger_auto.isOn = true;
        }
        else if (videoModel.trigger == VideoTriggerType.ToObject)
        {
            trigger_toObject.isOn = true;
            // The object ID text is restored only for the ToObject trigger.
            input_objectID.text = videoModel.relationObjectID;
        }
        isOpen = videoModel.isOpen;
        if (isOpen)
        {
            SetControlsInteractable(false);
            // Switching play on fires Video_Play; because isOpen is already true, the video is not
            // reopened and Play is called directly.
            toggle_play.isOn = true;

        }
        #endregion
    }
}
