/*
 * Previews a DOTween scale animation on a target object, growing it along one signed axis or on
 * all three axes at once. A slider chooses the axis, a dropdown chooses the easing, and two input
 * fields give the zoom factor and the duration. Start wires the preview, pause and restore
 * buttons. Each preview first stops any earlier preview tagged with this component and puts the
 * object back to its recorded start. It then records a fresh start and runs the relative move and
 * scale tweens, all with this component as their id, so a single Kill(this) stops them together.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ui_zoom : MonoBehaviour 
{
    [HideInInspector]
    public Slider slider_direction;

    [HideInInspector]
    public string direction = string.Empty;

    [HideInInspector]
    public GameObject tempmovemode;

    [HideInInspector]
    public InputField input_zooming;

    [HideInInspector]
    public InputField input_times;

    public GameObject obj;

    /// <summary>
    /// Scale and position from the start of the latest preview, used to undo it.
    /// </summary>
    Vector3 restoreScale;
    Vector3 restorePosition;

    float zooming;
    float tempAfterscaling;
    float duration;
    /// <summary>
    /// Counts preview presses; stays zero until a start state has been recorded.
    /// </summary>
    int previewCount;

    private float tempAfterscaling_x;
    private float tempAfterscaling_y;
    private float tempAfterscaling_z;
    private float b_x;
    private float b_y;
    private float b_z;

    private float speed_x;
    private float speed_y;
    private float speed_z;

    void Start()
    {
        tempmovemode = transform.Find("movemode/Dropdown").gameObject;
        transform.Find("PreviewButton").GetComponent<Button>().onClick.AddListener(GetPreview);
        transform.Find("PauseButton").GetComponent<Button>().onClick.AddListener(GetPause);
        transform.Find("RestoreButton").GetComponent<Button>().onClick.AddListener(Restore);
    }

    void Update()
    {
        
    }
    public void GetPreview()   
    {
        previewCount = previewCount + 1 ;
        if (DOTween.Kill(this) > 0)//如果上一次预览还没停,先回到它开始时的大小和位置.
        {
            obj.transform.localScale = restoreScale;
            obj.transform.position = restorePosition;
        }

        // Recorded before the empty-input check, so Restore still has a valid state when the
        // preview is abandoned.
        restoreScale = obj.transform.localScale;
        restorePosition = obj.transform.position;
        

        // Reads each field's displayed Text child; if either is empty, no tween starts.
        if (input_zooming.transform.Find("Text").GetComponent<Text>().text == string.Empty || input_times.transform.Find("Text").GetComponent<Text>().text == string.Empty)
        {
            return;
        }

        if (obj.transform.GetComponent<DOTweenAnimation>() == null)//如果对象没添加过DoTween,则自动添加DoTween脚本
        {
            obj.AddComponent<DOTweenAnimation>();
        }
        // float.Parse throws on non-numeric text. Getdirection must run before Getspeed, which
        // branches on direction, and leixing uses the results of both.
        duration = float.Parse(input_times.text);
        Getdirection();
        Getspeed();
        leixing();

    }

    #region  //计算放大的倍数.
    /// <summary>
    /// Turns the zoom factor into a target scale: e.g. a localScale.x of 2 with a factor of 1.5
    /// gives a target x of 3. Direction "0" fills the three per-axis targets instead.
    /// </summary>
    void Getspeed()
    {
        if (direction == "X" || direction == "-X")
        {
            zooming = float.Parse(input_zooming.text);
            tempAfterscaling = obj.transform.localScale.x * zooming;
        }
        else if (direction == "Y" || direction == "-Y")
        {
            zooming = float.Parse(input_zooming.text);
            tempAfterscaling = obj.transform.localScale.y * zooming;
        }
        else if (direction == "Z" || direction == "-Z")
        {
            zooming = float.Parse(input_zooming.text);
            tempAfterscaling = obj.transform.localScale.z * zooming;
        }
        else 
        {
            zooming = float.Parse(input_zooming.text);
            tempAfterscaling_x = obj.transform.localScale.x * zooming;
            tempAfterscaling_y = obj.transform.localScale.y * zooming;
            tempAfterscaling_z = obj.transform.localScale.z * zooming;
        }
    }
    #endregion

    void Getdirection()
    {
        slider_direction = GameObject.Find("TheAngle/Slider_TheAngle").GetComponent<Slider>();

        // The thresholds are odd multiples of 1/12, so each of the seven results covers a band
        // centred on a multiple of 1/6; e.g. 0.3 lies in [0.25, 0.4167) and gives Z, and anything
        // from about 0.9167 up gives "0".
        if (slider_direction.value < 0.083333336f)
        {
            direction = "X";
        }
        else if (slider_direction.value < 0.25f)
        {
            direction = "Y";
        }
        else if (slider_direction.value < 0.41666666f)
        {
            direction = "Z";
        }
        else if (slider_direction.value < 0.5833333f)
        {
            direction = "-X";
        }
        else if (slider_direction.value < 0.75f)
        {
            direction = "-Y";
        }
        else if (slider_direction.value < 0.9166667f)
        {
            direction = "-Z";
        }
        else
        {
            direction = "0";
        }
    }

    /// <summary>
    /// For a signed axis, the object's centre moves by half the scale growth in that direction.
    /// With scale 2 going to 3 on X, it moves +0.5, so for a mesh one unit across at scale 1 the
    /// opposite face stays put while the object grows toward X. For "-X" it moves -0.5 instead.
    /// Direction "0" has no move branch and only scales.
    /// </summary>
    void movemode(Ease type)
    {
        if (direction == "X")//如果是X正方向
        {
            obj.transform.DOMove(new Vector3((tempAfterscaling - obj.transform.localScale.x) * 0.5f, 0, 0), float.Parse(input_times.text), false)
             .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);

        }
        else if (direction == "Y")//如果是Y正方向
        {
            obj.transform.DOMove(new Vector3(0, (tempAfterscaling - obj.transform.localScale.y) * 0.5f, 0), float.Parse(input_times.text), false)
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);

        }
        else if (direction == "Z")//如果是Z正方向
        {
            obj.transform.DOMove(new Vector3(0, 0, (tempAfterscaling - obj.transform.localScale.z) * 0.5f), float.Parse(input_times.text), false)
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);

        }
        else if (direction == "-X")//如果是X负方向
        {
            obj.transform.DOMove(new Vector3((obj.transform.localScale.x - tempAfterscaling) * 0.5f, 0, 0), float.Parse(input_times.text), false)
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);

        }
        else if (direction == "-Y")//如果是Y负方向
        {
            obj.transform.DOMove(new Vector3(0, (obj.transform.localScale.y - tempAfterscaling) * 0.5f, 0), float.Parse(input_times.text), false)
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);
        }
        else if (direction == "-Z")//如果是Z负方向
        {
            obj.transform.DOMove(new Vector3(0, 0, (obj.transform.localScale.z - tempAfterscaling) * 0.5f), float.Parse(input_times.text), false)
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);

        }


        //如果是X轴椭圆型缩放
        if (direction == "X" || direction == "-X")//如果是X正方向或者X负方向
        {
            obj.transform.DOScale(new Vector3(tempAfterscaling - obj.transform.localScale.x, 0, 0), float.Parse(input_times.text))//例如：如果之前X的值为1，现在要X的值变成4，那么就是4-1=3,
                .SetRelative().SetId(this)                                                                           //然后就是物体从初始值1的位置,缩放到4，而不是从原点缩放到4.
                .SetLoops(1)
                .SetEase(type);

        }
        else if (direction == "Y" || direction == "-Y")//如果是Y正方向或者Y负方向
        {
            obj.transform.DOScale(new Vector3(0, tempAfterscaling - obj.transform.localScale.y, 0), float.Parse(input_times.text))
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);
        }
        else if (direction == "Z" || direction == "-Z")//如果是Z正方向或者Z负方向
        {
            obj.transform.DOScale(new Vector3(0, 0, tempAfterscaling - obj.transform.localScale.z), float.Parse(input_times.text))
                .SetRelative().SetId(this)
                .SetLoops(1)
                .SetEase(type);
        }


        //如果是X Y Z的椭圆型缩放
        else 
        {
             obj.transform.DOScale(new Vector3(tempAfterscaling_x - obj.transform.localScale.x, tempAfterscaling_y - obj.transform.localScale.y, tempAfterscaling_z - obj.transform.localScale.z), float.Parse(input_times.text))
                 .SetRelative().SetId(this)
                 .SetLoops(1)
                 .SetEase(type);
        }
        
    }


    #region//判断播放模式.

    void leixing()
    {
        // Dropdown index 0 gives constant speed; any other index eases in and out along a sine
        // curve.
        if (tempmovemode.GetComponent<Dropdown>().value == 0)//如果是平滑模式
        {
            movemode(Ease.Linear);
        }
        else//如果是圆弧模式
        {
            movemode(Ease.InOutSine);
        }

    }
    #endregion


    public void GetPause()//如果点击了ui界面上的暂停按钮,则执行下方的语句.
    {
        // DOPause pauses the tweens whose target is this transform; both the move and the scale
        // tweens qualify.
        obj.transform.DOPause();         //暂停该物体.
    }

    public void Restore()
    {
        // With no preview yet, restoreScale and restorePosition still hold zero vectors, so
        // applying them would collapse the object.
        if (previewCount == 0)
        {
            return;
        }
        DOTween.Kill(this);//停下还在播的预览,免得它又改回去.
        obj.transform.localScale = restoreScale;
        obj.transform.position = restorePosition;
    }
}
