/*
 * Previews a spin of obj about one local axis from a UI panel. Start finds the panel's controls
 * plus a scene-wide angle slider and wires the Preview, Pause and Restore buttons. Update disables
 * the third offset field once two are filled. Getpreview saves obj's local Euler angles and, when
 * exactly one offset field is empty, takes the spin angle from Gettheangle. pianyi then tilts obj
 * at once by the two filled offsets, and leixing and xuanzhuan start a relative DORotate about the
 * empty axis, tagged with this component as its id. Getpause pauses the spin; Restore kills it and
 * restores the saved angles.
 */
using DG.Tweening;
using UnityEngine;
using DG;
using UnityEngine.UI;
public class ui_rotate : MonoBehaviour
{
    /// <summary>
    /// Object being rotated; every handler dereferences it.
    /// </summary>
    public GameObject obj;
    [HideInInspector]
    public GameObject movemode;
    [HideInInspector]
    public GameObject cycle;
    [HideInInspector]
    public GameObject Toggle_X;
    [HideInInspector]
    public GameObject Toggle_Y;
    [HideInInspector]
    public GameObject Toggle_Z;
    private GameObject Toggle__X;
    private GameObject Toggle__Y;
    private GameObject Toggle__Z;
    private GameObject iptx;
    private GameObject ipty;
    private GameObject iptz;
    [HideInInspector]
    public InputField input_x;
    [HideInInspector]
    public InputField input_y;
    [HideInInspector]
    public InputField input_z;
    [HideInInspector]
    public InputField input_times;
    [HideInInspector]
    public InputField input_quan;
    [HideInInspector]
    public InputField input_du;
    /// <summary>
    /// Fallback angle source when both turns and degrees are empty; its value is multiplied by 360.
    /// </summary>
    Slider slider_theangle;
    /// <summary>
    /// Local Euler angles at the start of the latest preview; zero until the first preview.
    /// </summary>
    Vector3 restore;

    int previewCount = 0;

    int emptyAxisCount = 0;
    Quaternion t1;
    Vector3 m;
    [HideInInspector]
    public float theangle;
	
	#region Start、Update
    void Start()
    {
		    Toggle_X = transform.Find("Offset/Toggle_X").gameObject;
        Toggle_Y = transform.Find("Offset/Toggle_Y").gameObject;
        Toggle_Z = transform.Find("Offset/Toggle_Z").gameObject;
        Toggle__X = transform.Find("Offset/Toggle_-X").gameObject;
        Toggle__Y = transform.Find("Offset/Toggle_-Y").gameObject;
        Toggle__Z = transform.Find("Offset/Toggle_-Z").gameObject;
        iptx = transform.Find("Offset/Input_Offset_x").gameObject;
        ipty = transform.Find("Offset/Input_Offset_y").gameObject;
        iptz = transform.Find("Offset/Input_Offset_z").gameObject;
        movemode = transform.Find("movemode/Dropdown").gameObject;
        cycle = transform.Find("cycle/Dropdown").gameObject;
        // GameObject.Find searches the whole scene, not this panel, and a missing object makes
        // GetComponent throw.
        slider_theangle = GameObject.Find("TheAngle/Slider_TheAngle").GetComponent<Slider>();
        transform.Find("PreviewButton").GetComponent<Button>().onClick.AddListener(Getpreview);
        transform.Find("PauseButton").GetComponent<Button>().onClick.AddListener(Getpause);
        transform.Find("RestoreButton").GetComponent<Button>().onClick.AddListener(Restore);
        Toggle_X.GetComponent<Toggle>().isOn = true;
        Toggle_Y.GetComponent<Toggle>().isOn = true;
        Toggle_Z.GetComponent<Toggle>().isOn = true;
    }

    void Update()
    {
        // Once two offset fields show text, the third is locked, since a preview needs exactly one
        // empty field.
        if (iptx.transform.Find("Text").gameObject.GetComponent<Text>().text != string.Empty && ipty.transform.Find("Text").gameObject.GetComponent<Text>().text != string.Empty)
        {
            iptz.transform.GetComponent<InputField>().interactable = false;
        }
        else
        {
            iptz.transform.GetComponent<InputField>().interactable = true;
        }

        if (ipty.transform.Find("Text").gameObject.GetComponent<Text>().text != string.Empty && iptz.transform.Find("Text").gameObject.GetComponent<Text>().text != string.Empty)
        {
            iptx.transform.GetComponent<InputField>().interactable = false;
        }
        else
        {
            iptx.transform.GetComponent<InputField>().interactable = true;
        }

        if (iptz.transform.Find("Text").gameObject.GetComponent<Text>().text != string.Empty && iptx.transform.Find("Text").gameObject.GetComponent<Text>().text != string.Empty)
        {
            ipty.transform.GetComponent<InputField>().interactable = false;
        }
        else
        {
            ipty.transform.GetComponent<InputField>().interactable = true;
        }
    }
	#endregion
  

    #region 开始运动
    public void Getpreview()
    {
        // Counted before validation, so Restore works even after an early return.
        previewCount = previewCount + 1;
        // A positive count means an earlier spin was still alive, paused or running, so obj
        // returns to that spin's starting angles before new ones are saved.
        if (DOTween.Kill(this) > 0)
        {
            obj.transform.localRotation = Quaternion.Euler(restore.x, restore.y, restore.z);    //上一次预览还没停：先回到它开始时的角度
        }
        // Saved before pianyi tilts obj, so Restore undoes both the tilt and the spin.
        restore = obj.transform.localEulerAngles;
        // Only the duration is required here; an empty angle falls back to the slider.
        if (input_times.transform.Find("Text").gameObject.transform.GetComponent<Text>().text == string.Empty)
        {
            return;
        }
        else
        {
            if (input_x.transform.Find("Text").gameObject.transform.GetComponent<Text>().text == string.Empty)
            {
                emptyAxisCount = emptyAxisCount + 1;
            }
            if (input_y.transform.Find("Text").gameObject.transform.GetComponent<Text>().text == string.Empty)
            {
                emptyAxisCount = emptyAxisCount + 1;
            }
            if (input_z.transform.Find("Text").gameObject.transform.GetComponent<Text>().text == string.Empty)
            {
                emptyAxisCount = emptyAxisCount + 1;
            }
            // Exactly one empty offset field is required; with none, two or three empty, no tilt
            // or spin is applied.
            if (emptyAxisCount == 1)
            {
                if (obj.transform.GetComponent<DOTweenAnimation>() == null)
                {
                    obj.AddComponent<DOTweenAnimation>();
                }
                // theangle must be set before leixing uses it in xuanzhuan, and the tilt is
                // applied before the spin starts.
                Gettheangle();

                pianyi();
                    leixing();
        }
        // Reset because the counter is a field that persists across clicks.
        emptyAxisCount = 0;
        }
	}
    #endregion
    #region 暂停动画
    public void Getpause()
    {
        obj.transform.DOPause();
    }
    #endregion
    /// <summary>
    /// Chooses the ease from movemode and starts the spin.
    /// </summary>
    private void leixing()
    {
        if (movemode.GetComponent<Dropdown>().value == 0)
        {
            xuanzhuan(Ease.Linear);
        }
        else
        {
            xuanzhuan(Ease.InOutSine);
        }
    }
    /// <summary>
    /// Applies an immediate tilt by the two filled offsets, in degrees, through Transform.Rotate in
    /// the object's own space. Example: x empty, y = 30, z = -15, toggles on: 30 degrees about y,
    /// then -15 about z. Only the block for the empty axis runs.
    /// </summary>
    private void pianyi()
    {
        if (input_x.text == string.Empty)
        {
            if (Toggle_Y.GetComponent<Toggle>().isOn == true)
            {
                // float.Parse throws on text that is not a number.
                obj.transform.Rotate(new Vector3(0, float.Parse(input_y.text), 0));
            }
            else
            {
                obj.transform.Rotate(new Vector3(0, float.Parse(input_y.text) * -1, 0));
            }
            if (Toggle_Z.GetComponent<Toggle>().isOn == true)
            {
                obj.transform.Rotate(new Vector3(0, 0, float.Parse(input_z.text)));
            }
            else
            {
                obj.transform.Rotate(new Vector3(0, 0, float.Parse(input_z.text) * -1));
            }
        }
        if (input_y.text == string.Empty)
        {
            if (Toggle_X.GetComponent<Toggle>().isOn == true)
            {
                obj.transform.Rotate(new Vector3(float.Parse(input_x.text), 0, 0));
            }
            else
            {
                obj.transform.Rotate(new Vector3(float.Parse(input_x.text) * -1, 0, 0));
            }
            if (Toggle_Z.GetComponent<Toggle>().isOn == true)
            {
                obj.transform.Rotate(new Vector3(0, 0, float.Parse(input_z.text)));
            }
            else
            {
                obj.transform.Rotate(new Vector3(0, 0, float.Parse(input_z.text) * -1));
            }
        }
        if (input_z.text == string.Empty)
        {
            if (Toggle_X.GetComponent<Toggle>().isOn == true)
            {
                obj.transform.Rotate(new Vector3(float.Parse(input_x.text), 0, 0));
            }
            else
            {
                obj.transform.Rotate(new Vector3(float.Parse(input_x.text) * -1, 0, 0));
            }
            if (Toggle_Y.GetComponent<Toggle>().isOn == true)
            {
                obj.transform.Rotate(new Vector3(0, float.Parse(input_y.text), 0));
            }
            else
            {
                obj.transform.Rotate(new Vector3(0, float.Parse(input_y.text) * -1, 0));
            }
        }
    }
    /// <summary>
    /// Spins about the empty axis by theangle, relative to the current rotation, over input_times
    /// seconds; a toggle that is off reverses the direction.
    /// </summary>
    private void xuanzhuan(Ease type)
    {
        if (input_x.text == string.Empty)
        {
            if (Toggle_X.GetComponent<Toggle>().isOn == true)
            {
                if (cycle.GetComponent<Dropdown>().value == 1)
                    {
                    // SetId(this) lets Getpreview and Restore stop this tween with
                    // DOTween.Kill(this).
                    obj.transform.DORotate(new Vector3(theangle, 0, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(1).SetRelative().SetId(this);
                    }
                    else
                    {
                    obj.transform.DORotate(new Vector3(theangle, 0, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(-1).SetRelative().SetId(this);
                }
            }
            else
            {
                if (cycle.GetComponent<Dropdown>().value == 1)
                {
                    obj.transform.DORotate(new Vector3(theangle * -1, 0, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(1).SetRelative().SetId(this);
                }
                else
                {
                    obj.transform.DORotate(new Vector3(theangle * -1, 0, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(-1).SetRelative().SetId(this);
                }
            }
        }
        if (input_y.text == string.Empty)
        {
            if (Toggle_Y.GetComponent<Toggle>().isOn == true)
            {
                if (cycle.GetComponent<Dropdown>().value == 1)
                {
                    obj.transform.DORotate(new Vector3(0, theangle, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(1).SetRelative().SetId(this);
                }
                else
                {
                    obj.transform.DORotate(new Vector3(0, theangle, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(-1).SetRelative().SetId(this);
                }
            }
            else
            {
                if (cycle.GetComponent<Dropdown>().value == 1)
                {
                    obj.transform.DORotate(new Vector3(0, theangle * -1, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(1).SetRelative().SetId(this);
                }
                else
                {
                    obj.transform.DORotate(new Vector3(0, theangle * -1, 0), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(-1).SetRelative().SetId(this);
                }
            }
        }
        if (input_z.text == string.Empty)
        {
            if (Toggle_Z.GetComponent<Toggle>().isOn == true)
            {
                if (cycle.GetComponent<Dropdown>().value == 1)
                {
                    obj.transform.DORotate(new Vector3(0, 0,theangle), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(1).SetRelative().SetId(this);
                }
                else
                {
                    obj.transform.DORotate(new Vector3(0, 0,theangle), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(-1).SetRelative().SetId(this);
                }
            }
            else
            {
                if (cycle.GetComponent<Dropdown>().value == 1)
                {
                    obj.transform.DORotate(new Vector3(0, 0, theangle * -1), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(1).SetRelative().SetId(this);
                }
                else
                {
                    obj.transform.DORotate(new Vector3(0, 0, theangle * -1), float.Parse(input_times.text), RotateMode.Fast).SetEase(type).SetLoops(-1).SetRelative().SetId(this);
                }
            }
        }
    }
    /// <summary>
    /// Turns and degrees add up: 2 turns and 45 degrees give 765; only degrees 90 gives 90; both
    /// empty with the slider at 0.25 gives 90.
    /// </summary>
    void Gettheangle()
    {
        if (input_quan.text != string.Empty && input_du.text != string.Empty)
        {
            theangle = float.Parse(input_quan.text) * 360 + float.Parse(input_du.text);
        }
        else if (input_quan.text != string.Empty && input_du.text == string.Empty)
        {
            theangle = float.Parse(input_quan.text) * 360;
        }
        else if (input_quan.text == string.Empty && input_du.text != string.Empty)
        {
            theangle = float.Parse(input_du.text);
        }
        else if (input_quan.text == string.Empty && input_du.text == string.Empty)
        {
            theangle = slider_theangle.value * 360;
        }
    }

	#region 复原
    /// <summary>
    /// Stops the spin and puts obj back at the angles saved by the last preview.
    /// </summary>
    public void Restore()
    {
        // Before any preview, restore is zero, so obj would be snapped to zero local rotation.
        if (previewCount == 0)
        {
            return;
        }
        else
        {
            // Killing first keeps a live tween from rotating obj again after the reset.
            DOTween.Kill(this);
            obj.transform.localRotation = Quaternion.Euler(restore.x, restore.y, restore.z);
        }
    }
    #endregion
}
