/*
 * Sets up an on-screen camera control panel. Awake finds child buttons and a zoom slider by fixed
 * paths under this object. Start hands the six move and rotate button objects to the shared
 * forwardCamera, then wires zoom and the 2D/3D toggle to the Camera_qiehuan on the same object.
 * The zoom buttons only step the slider, and the slider's listener drives the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssistUI : MonoBehaviour
{

    /// <summary>
    /// parentGO
    /// </summary>
    static GameObject parentGO;
    /// <summary>
    /// Static, so it is shared by all instances; it must be assigned before Start runs, or the
    /// movement buttons are never handed over.
    /// </summary>
    public static forwardCamera forw;

    //旋转其中的一个轴
    private Button anticlockwiseButton;
    //向上移动其中的一个轴
    private Button upButton;
    //顺时针旋转其中的一个轴
    private Button clockwiseButton;
    //向左移动其中的一个轴
    private Button leftButton;
    //向下移动其中的一个轴
    private Button downButton;
    //向右移动其中的一个轴
    private Button rightButton;

    //UI缩放相关
    //放大
    private Button addButton;
    //缩小
    private Button subtractButton;

    //2d/3d按钮
    public Button button2D;
    public Button button3D;

    //拉杆
    private Slider zoomSlider;

    //UI缩放动画
    Camera_qiehuan camqi;

    void Awake()
    {
        //创建静态实例
        parentGO = this.gameObject;
        // Paths are relative to this object; if a child is renamed, Find returns null and
        // GetComponent throws.
        anticlockwiseButton = parentGO.transform.Find("InputKeyGrid/AnticlockwiseButton").GetComponent<Button>();
        upButton = parentGO.transform.Find("InputKeyGrid/UpButton").GetComponent<Button>();
        clockwiseButton = parentGO.transform.Find("InputKeyGrid/ClockwiseButton").GetComponent<Button>();
        leftButton = parentGO.transform.Find("InputKeyGrid/LeftButton").GetComponent<Button>();
        downButton = parentGO.transform.Find("InputKeyGrid/DownButton").GetComponent<Button>();
        rightButton = parentGO.transform.Find("InputKeyGrid/RightButton").GetComponent<Button>();

        addButton = parentGO.transform.Find("AddGrid/AddButton").GetComponent<Button>();
        subtractButton = parentGO.transform.Find("AddGrid/SubtractButton").GetComponent<Button>();
        zoomSlider = parentGO.transform.Find("AddGrid/ZoomSlider").GetComponent<Slider>();
    }

    void Start()
    {
        camqi = parentGO.GetComponent<Camera_qiehuan>();
        if (forw != null)
        {
            forw.ui_right = rightButton.gameObject;
            forw.ui_left = leftButton.gameObject;
            forw.ui_up = upButton.gameObject;
            forw.ui_down = downButton.gameObject;
            forw.ui_left_rotate = anticlockwiseButton.gameObject;
            forw.ui_right_rotate = clockwiseButton.gameObject;
        }

        addButton.onClick.AddListener(OnADDButton);
        subtractButton.onClick.AddListener(OnSubtractButton);

        // The two buttons act as a toggle: the active mode's button is disabled, so only the other
        // mode can be chosen.
        button2D.onClick.AddListener(() =>
        {
            button2D.interactable = false;
            button3D.interactable = true;
            camqi.camera_2d();
        });
        button3D.onClick.AddListener(() =>
        {
            button2D.interactable = true;
            button3D.interactable = false;
            camqi.camera_3d();
        });

        zoomSlider.onValueChanged.AddListener((var) =>
        {
            camqi.camera_slider();
        });

        // Starts in 3D to match the disabled 3D button.
        camqi.camera_3d();
        button3D.interactable = false;
    }
    void Update()
    {

    }
    //放大按钮操作
    public void OnADDButton()
    {
        // The slider clamps its value: at 0.5 this gives 0.45, while at the minimum the value
        // stays put and no change event fires.
        zoomSlider.value -= 0.05f;
    }
    //缩小按钮操作
    public void OnSubtractButton()
    {
        zoomSlider.value += 0.05f;
    }
}
