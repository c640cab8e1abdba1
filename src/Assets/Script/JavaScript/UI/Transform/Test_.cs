/*
 * Previews a straight-line move of obj set up on this UI panel. Start finds the panel's toggles,
 * offset fields and dropdowns and wires the Preview, Pause and Restore buttons. Update disables
 * the third offset field once two are filled. preview saves obj's start position and, when exactly
 * one offset field is empty, pianyi turns the filled fields (degrees) and the distance into a
 * relative offset in distance_x/y/z. loops then starts a DOTween move tagged with this component
 * as its id, which GetPause and Restore later act on.
 */
using DG.Tweening;
using UnityEngine;
using DG;
using UnityEngine.UI;
public class Test_ : MonoBehaviour
{
    /// <summary>
    /// Object being moved; every handler dereferences it, so it must be assigned before any button
    /// is pressed.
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
    public InputField input_distance;
    [HideInInspector]
    public InputField input_times;

    float speed;

    bool Isrun;

    /// <summary>
    /// Position at the start of the latest preview; it stays the zero vector until the first
    /// preview, which is why Restore checks previewCount.
    /// </summary>
    Vector3 restore;

    /// <summary>
    /// Counts every Preview click, including ones that stop early for missing input.
    /// </summary>
    int previewCount = 0;

    /// <summary>
    /// Scratch counter for empty offset fields; it is a field, so preview must reset it after each
    /// count.
    /// </summary>
    int emptyAxisCount = 0;

    /// <summary>
    /// Relative offset written by pianyi and read by loops.
    /// </summary>
    float distance_x = 0f;
    float distance_y = 0f;
    float distance_z = 0f;
    /// <summary>
    /// Per-axis angles in degrees, parsed from the offset fields.
    /// </summary>
    float angle_x = 0;
    float angle_y = 0;
    float angle_z = 0;
    Vector3 myValue = new Vector3(0.0f, 0.0f, 0.0f);

    #region Start、Update
    void Start()
    {
        // Transform.Find returns null for a missing path, so a renamed child makes .gameObject
        // throw here.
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
        transform.Find("PreviewButton").GetComponent<Button>().onClick.AddListener(preview);
        transform.Find("PauseButton").GetComponent<Button>().onClick.AddListener(GetPause);
        transform.Find("RestoreButton").GetComponent<Button>().onClick.AddListener(Restore);
        // All three toggles start on, so a first preview moves in the positive direction on each
        // axis.
        Toggle_X.GetComponent<Toggle>().isOn = true;
        Toggle_Y.GetComponent<Toggle>().isOn = true;
        Toggle_Z.GetComponent<Toggle>().isOn = true;
    }

    void Update()
    {
        // Once two offset fields show text, the third is locked, because preview only moves when
        // exactly one field is empty.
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


    public void preview()
    {
        // Counted before validation; restore is still set below, so Restore works after an early
        // return.
        previewCount = previewCount + 1;
        // Kill(this) returns how many tweens with this id it stopped, paused ones included.
        // Without the snap back, a mid-motion position would become the new start.
        if (DOTween.Kill(this) > 0)
        {
            obj.transform.position = restore;    //上一次预览还没停：先回到它开始时的位置
        }
        restore = obj.transform.position;
        // Distance and duration are both required; returning here, before the axis count, leaves
        // emptyAxisCount at 0.
        if (input_distance.transform.Find("Text").gameObject.transform.GetComponent<Text>().text == string.Empty || input_times.transform.Find("Text").gameObject.transform.GetComponent<Text>().text == string.Empty)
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
            // The single empty field is the main direction of travel. With none empty, or two or
            // three empty (for example only y filled), nothing starts.
            if (emptyAxisCount == 1)
            {
                if (obj.transform.GetComponent<DOTweenAnimation>() == null)
                {
                    obj.AddComponent<DOTweenAnimation>();
                }

                // pianyi must fill distance_x/y/z before loops reads them.
                pianyi();

                loops();
            }
            emptyAxisCount = 0;
        }

    }

    /// <summary>
    /// Picks the loop count from cycle and the ease from movemode. SetRelative makes the vector an
    /// offset from the position at tween start, and SetId(this) lets Kill(this) find the tween.
    /// </summary>
    void loops()
    {
        if (cycle.GetComponent<Dropdown>().value == 0)
        {
            if (movemode.GetComponent<Dropdown>().value == 0)
            {
                // SetLoops(-1) repeats endlessly; with DOTween's default restart looping, each
                // pass jumps back to the start position.
                obj.transform.DOMove(new Vector3(distance_x, distance_y, distance_z), float.Parse(input_times.text)).SetEase(Ease.Linear).SetRelative().SetLoops(-1).SetId(this);
            }
            else
            {
                obj.transform.DOMove(new Vector3(distance_x, distance_y, distance_z), float.Parse(input_times.text)).SetEase(Ease.InOutSine).SetRelative().SetLoops(-1).SetId(this);
            }
        }
        else
        {
            if (movemode.GetComponent<Dropdown>().value == 0)
            {
                obj.transform.DOMove(new Vector3(distance_x, distance_y, distance_z), float.Parse(input_times.text)).SetEase(Ease.Linear).SetRelative().SetLoops(1).SetId(this);
            }
            else
            {
                obj.transform.DOMove(new Vector3(distance_x, distance_y, distance_z), float.Parse(input_times.text)).SetEase(Ease.InOutSine).SetRelative().SetLoops(1).SetId(this);
            }
        }
    }

    /// <summary>
    /// Builds the offset for the one empty axis. Example: x empty, y = 30, z = 0, distance 10, all
    /// toggles on gives (10, 5, 0).
    /// </summary>
    void pianyi()
    {
        angle_x = 0;    //空着的轴不偏转，不沿用上次预览的角度
        angle_y = 0;
        angle_z = 0;
        // float.Parse throws on text that is not a number.
        if (input_x.text != string.Empty)
        {
            angle_x = float.Parse(input_x.text);
        }
        if (input_y.text != string.Empty)
        {
            angle_y = float.Parse(input_y.text);
        }
        if (input_z.text != string.Empty)
        {
            angle_z = float.Parse(input_z.text);
        }
        // The empty axis's angle stays 0, so the Cos factor is 1: that axis gets the full
        // distance, and each other axis gets distance times the sine of its own angle.
        if (input_x.text == string.Empty)
        {
            if (Toggle_X.GetComponent<Toggle>().isOn == true)
            {
                distance_x = Mathf.Cos(Mathf.PI * angle_x / 180) * float.Parse(input_distance.text);
            }
            else
            {
                distance_x = Mathf.Cos(Mathf.PI * angle_x / 180) * float.Parse(input_distance.text) * -1;
            }


            if (Toggle_Y.GetComponent<Toggle>().isOn == true)
            {
                distance_y = Mathf.Cos(Mathf.PI * angle_x / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_y / 180);
            }
            else
            {
                distance_y = Mathf.Cos(Mathf.PI * angle_x / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_y / 180) * -1;
            }

            if (Toggle_Z.GetComponent<Toggle>().isOn == true)
            {
                distance_z = Mathf.Cos(Mathf.PI * angle_x / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_z / 180);
            }
            else
            {
                distance_z = Mathf.Cos(Mathf.PI * angle_x / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_z / 180) * -1;
            }
        }
        // Same pattern with y as the main axis; preview's one-empty rule means only one of these
        // three blocks runs.
        if (input_y.text == string.Empty)
        {
            if (Toggle_Y.GetComponent<Toggle>().isOn == true)
            {
                distance_y = Mathf.Cos(Mathf.PI * angle_y / 180) * float.Parse(input_distance.text);
            }
            else
            {
                distance_y = Mathf.Cos(Mathf.PI * angle_y / 180) * float.Parse(input_distance.text) * -1;
            }
            if (Toggle_Z.GetComponent<Toggle>().isOn == true)
            {
                distance_z = Mathf.Cos(Mathf.PI * angle_y / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_z / 180);
            }
            else
            {
                distance_z = Mathf.Cos(Mathf.PI * angle_y / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_z / 180) * -1;
            }
            if (Toggle_X.GetComponent<Toggle>().isOn == true)
            {
                distance_x = Mathf.Cos(Mathf.PI * angle_y / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_x / 180);
            }
            else
            {
                distance_x = Mathf.Cos(Mathf.PI * angle_y / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_x / 180) * -1;
            }
        }
        // Same pattern with z as the main axis.
        if (input_z.text == string.Empty)
        {
            if (Toggle_Z.GetComponent<Toggle>().isOn == true)
            {
                distance_z = Mathf.Cos(Mathf.PI * angle_z / 180) * float.Parse(input_distance.text);
            }
            else
            {
                distance_z = Mathf.Cos(Mathf.PI * angle_z / 180) * float.Parse(input_distance.text) * -1;
            }
            if (Toggle_X.GetComponent<Toggle>().isOn == true)
            {
                distance_x = Mathf.Cos(Mathf.PI * angle_z / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_x / 180);
            }
            else
            {
                distance_x = Mathf.Cos(Mathf.PI * angle_z / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_x / 180) * -1;
            }
            if (Toggle_Y.GetComponent<Toggle>().isOn == true)
            {
                distance_y = Mathf.Cos(Mathf.PI * angle_z / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_y / 180);
            }
            else
            {
                distance_y = Mathf.Cos(Mathf.PI * angle_z / 180) * float.Parse(input_distance.text) * Mathf.Sin(Mathf.PI * angle_y / 180) * -1;
            }
        }
    }

    void hide()
    {

    }
    #region 暂停动画
    /// <summary>
    /// DOPause pauses every tween targeting obj's transform, not only those with this id; a new
    /// preview kills it and starts over.
    /// </summary>
    public void GetPause()
    {
        obj.transform.DOPause();
    }

    #endregion
    #region 复原
    /// <summary>
    /// Stops the preview and puts obj back where the last preview began.
    /// </summary>
    public void Restore()
    {
        // Before any preview, restore is still the zero vector, so obj would jump to the origin.
        if (previewCount == 0)
        {
            return;
        }
        else
        {
            // Killing first keeps a live tween from moving obj again after the reset.
            DOTween.Kill(this);
            obj.transform.position = restore;
        }
    }
    #endregion
}
