/*
 * Creates 2D UI labels and lets the user edit, drag, resize and delete them. create clones a
 * template found in Awake, adds children whose names carry key:value data, and puts it at the
 * mouse. Update counts in l how long the pointer rests on one selected UI object. A second click
 * within 0.4 s on a "_2Dwenzi" object fills tupian_bianji, which confirm writes back to obj. A
 * click after a rest over 0.3 s starts a drag, or a resize on "edit_size". Holding still over 1 s
 * shows tupian_del, whose del destroys del_obj.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class wenzi_bianji : MonoBehaviour {

    public Button ziti_color_Button;
    public GameObject tupian_bianji;
    public GameObject image_2D;
    public GameObject image_2D_all;
    public GameObject tupian_del;
    public GameObject image_back; 
    GameObject obj;
    GameObject go;
    public static  bool bj_test = false;
    private LayerMask mask;
    private float tm = 0;
    private float yc_tm = 0;

    private string neirong;
    private string ziti_size;
    private int ziti_style;
    private Color ziti_color;
    private string wb_x;
    private string wb_y;
    private Vector3 vec;
    private float l = 0;

    private GameObject obj_2d;
    private GameObject del_obj;
    private bool resizing = false, dragging = false,ms_test = false;
    private Vector3 vec1 = new Vector3(0, 0, 0), vec2 = new Vector3(0, 0, 0);

    // Use this for initialization
    void Awake()
    {
        image_2D = GameObject.Find("ParentObjcopy/3dtext.txt");
    }

    void Start()
    {
        mask = 1 << LayerMask.NameToLayer("UI");
        tm = Time.time;
        transform.Find("create_Button").GetComponent<Button>().onClick.AddListener(create);
        tupian_bianji.transform.Find("confirm_Button").GetComponent<Button>().onClick.AddListener(confirm);
        tupian_bianji.transform.Find("quxiao_Button").GetComponent<Button>().onClick.AddListener(quxiao);
        tupian_bianji.transform.Find("back_Button/Button").GetComponent<Button>().onClick.AddListener(show_back);
        tupian_del.GetComponent<Button>().onClick.AddListener(del);
        ziti_color_Button.onClick.AddListener(delegate ()
        {

        });
    }

    public void show_back()
    {
        image_back.SetActive(true);
    }

    /// <summary>
    /// While this is false, Update ignores new left clicks. Showing the delete button clears it.
    /// del, del_quxiao and mouse movement during a hold set it again.
    /// </summary>
    private bool active_test = true;

    /// <summary>
    /// Copies the sprite of the UI object just selected onto the panel's back button and hides the
    /// picker. It does nothing when nothing is selected.
    /// </summary>
    public void active_back()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            tupian_bianji.transform.FindChild("back_Button").FindChild("Button").gameObject.GetComponent<Image>().sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite;
            image_back.SetActive(false);
        }
    }

    public void confirm()
    {
        neirong = tupian_bianji.transform.FindChild("neirong_InputField").gameObject.GetComponent<InputField>().text;
        // The font size is read from the dropdown's label text rather than its index. The label
        // must hold a whole number for the int.Parse further down.
        ziti_size = tupian_bianji.transform.FindChild("zitisize_Dropdown/Image/Label").gameObject.GetComponent<Text>().text;

        wb_x = tupian_bianji.transform.FindChild("ziti_size_x_InputField").gameObject.GetComponent<InputField>().text;
        wb_y = tupian_bianji.transform.FindChild("ziti_size_y_InputField").gameObject.GetComponent<InputField>().text;
        ziti_style = tupian_bianji.transform.FindChild("ziti_Style_Dropdown").gameObject.GetComponent<Dropdown>().value;
        ziti_color = tupian_bianji.transform.FindChild("ziti_color_Button").gameObject.GetComponent<Image>().color;

        float size_x, size_y;
        // The size changes only when both fields parse. For example, "120" with "abc" leaves
        // sizeDelta unchanged.
        if (float.TryParse(wb_x, out size_x) && float.TryParse(wb_y, out size_y))
        {
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(size_x, size_y);
        }
        obj.GetComponent<Image>().sprite = tupian_bianji.transform.FindChild("back_Button").FindChild("Button").GetComponent<Image>().sprite;
        obj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = neirong;
        // Values outside 0–3 keep Bold. The indices follow Unity's FontStyle order, matching the
        // cast used when the panel is filled.
        FontStyle fs = FontStyle.Bold;

        switch (ziti_style)
        {
            case 0:
                fs = FontStyle.Normal;
                break;
            case 1:
                fs = FontStyle.Bold;
                break;
            case 2:
                fs = FontStyle.Italic;
                break;
            case 3:
                fs = FontStyle.BoldAndItalic;
                break;
            default:
                break;
        }

        obj.transform.FindChild("Text").gameObject.GetComponent<Text>().fontStyle = fs;
        obj.transform.FindChild("Text").gameObject.GetComponent<Text>().fontSize = int.Parse(ziti_size);
        obj.transform.FindChild("Text").gameObject.GetComponent<Text>().color = ziti_color;

        tupian_bianji.SetActive(false);
    }

    public void quxiao()
    {
        tupian_bianji.SetActive(false);
    }

    public void del_quxiao()
    {
        tupian_del.SetActive(false);
        active_test = true;
    }

    public void del()
    {
        Destroy(del_obj);
        tupian_del.SetActive(false);
        active_test = true;
    }

    public void create()
    {

        obj_2d = Instantiate(image_2D);
        obj_2d.transform.localScale = Vector3.one;
        // These four empty children carry data in their names as key:value text: a model name, a
        // save flag, a fresh GUID and a sync flag.
        GameObject fnmodel = new GameObject { name = "model:3dtext.txt" };//添加fmodel节点
        fnmodel.transform.SetParent(obj_2d.transform);

        GameObject fnsave = new GameObject { name = "needsave:true" };//添加fsave节点
        fnsave.transform.SetParent(obj_2d.transform);

        GameObject fnuuid = new GameObject { name = "uuid:" + System.Guid.NewGuid().ToString() };//添加fuuid节点
        fnuuid.transform.SetParent(obj_2d.transform);

        GameObject fnasy = new GameObject { name = "synchro:false" };//添加asy节点
        fnasy.transform.SetParent(obj_2d.transform);

        vec = Input.mousePosition;
        // Screen pixels from the mouse are used directly as the world position, as in the drag
        // code in Update.
        obj_2d.transform.position = vec;
        obj_2d.name = image_2D.name;
        obj_2d.SetActive(true);
        // resizing starts with vec at the click point, so Update measures from there until the
        // button is released.
        resizing = true;

        ParentObj.Instance.SetParent(null,obj_2d);

    }

    // Update is called once per frame
    void Update()
    {

        // l grows only while the pointer is over UI and the same object stays selected. Any change
        // of selection resets it to zero.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            if (EventSystem.current.currentSelectedGameObject != go)
            {
                //当前所选的游戏物体不等于预存的物体
                go = EventSystem.current.currentSelectedGameObject;
                l = 0;
            }
            else
            {
                //当前所选的游戏物体等于预存的物体时
                l += Time.deltaTime;
            }

        }

        // ms_test is set by a click and cleared on release. Any mouse movement during the hold
        // cancels the long press and allows clicks again.
        if (ms_test)
        {
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                l = 0;
                ms_test = false;
                active_test = true;
            }
            else
            {
                //当预存物体的长按时间大于1秒时
                if (l > 1 && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name.Contains("_2Dwenzi"))
                {
                    // New clicks are blocked until the delete button is answered.
                    active_test = false;
                    // The delete button is placed half the object's width to the right and half
                    // its height down. For example, a sizeDelta of 200×100 gives an offset of
                    // (+100, −50).
                    tupian_del.transform.position = del_obj.transform.position + new Vector3(del_obj.GetComponent<RectTransform>().sizeDelta.x / 2, -del_obj.GetComponent<RectTransform>().sizeDelta.y / 2, 0);
                    tupian_del.SetActive(true);
                }
            }

        }

        if (Input.GetMouseButtonDown(0) && active_test)
        {
            ms_test = true;
            tm = Time.time;
            if (EventSystem.current.IsPointerOverGameObject())
            {
                // Every click over UI updates del_obj, so the long-press delete acts on the object
                // pressed last.
                del_obj = EventSystem.current.currentSelectedGameObject;
                if (tm - yc_tm < 0.4f)
                {
                    yc_tm = Time.time;
                    if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name.Contains("_2Dwenzi"))
                    {    
                        obj = EventSystem.current.currentSelectedGameObject;
                        tupian_bianji.transform.FindChild("neirong_InputField").GetComponent<InputField>().text = obj.transform.FindChild("Text").GetComponent<Text>().text;
                        tupian_bianji.transform.FindChild("ziti_size_x_InputField").GetComponent<InputField>().text = obj.GetComponent<RectTransform>().sizeDelta.x.ToString();
                        tupian_bianji.transform.FindChild("ziti_size_y_InputField").GetComponent<InputField>().text = obj.GetComponent<RectTransform>().sizeDelta.y.ToString();
                        // The dropdown index is fontSize minus 3, so size 14 selects option 11.
                        // confirm reads the label text back instead of this index.
                        tupian_bianji.transform.FindChild("zitisize_Dropdown").GetComponent<Dropdown>().value = obj.transform.FindChild("Text").GetComponent<Text>().fontSize - 3;
                        tupian_bianji.transform.FindChild("ziti_Style_Dropdown").GetComponent<Dropdown>().value = (int)(obj.transform.FindChild("Text").GetComponent<Text>().fontStyle);
                        tupian_bianji.transform.FindChild("back_Button").FindChild("Button").GetComponent<Image>().sprite = obj.GetComponent<Image>().sprite;
                        tupian_bianji.transform.FindChild("ziti_color_Button").GetComponent<Image>().color = obj.transform.FindChild("Text").GetComponent<Text>().color;
                        tupian_bianji.SetActive(true);
                    }
                }
                else
                {
                    yc_tm = Time.time;
                    // l still holds the rest time from before this click. The pointer must have
                    // stayed on the same selected object for over 0.3 s to start a drag or resize;
                    // otherwise l resets.
                    if (l > 0.3f)
                    {
                        l = 0;
                        if (EventSystem.current.currentSelectedGameObject != null)
                        {
                            if (EventSystem.current.currentSelectedGameObject.name == "edit_size")
                            {
                                // The parent of the "edit_size" handle is resized, with its
                                // current position as the anchor in vec.
                                obj_2d = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
                                vec = obj_2d.transform.position;
                                resizing = true;
                            }
                            else if (EventSystem.current.currentSelectedGameObject.name.Contains("_2Dwenzi"))
                            {
                                obj_2d = go;
                                // vec holds the offset from the object to the cursor, so the grab
                                // point stays under the cursor while dragging. go is the object
                                // tracked for l.
                                vec = Input.mousePosition - go.transform.position;
                                dragging = true;
                            }
                        }
                    }
                    else
                    {
                        l = 0;
                    }
                }
            }
        }

        if (dragging)
        {
            obj_2d.transform.position = Input.mousePosition - vec;
        }

        // Releasing the button ends the drag, the resize and long-press tracking.
        if (Input.GetMouseButtonUp(0))
        {
            resizing = false;
            dragging = false;
            ms_test = false;
        }

        // vec1 is how far the cursor is right of and below the anchor, with 0 in the other
        // directions. vec2 caps each part at 20. For example, anchor (100,300) and mouse (150,290)
        // give vec1 (50,10) and vec2 (20,10).
        if (resizing) {
            if (Input.mousePosition.x > vec.x)
            {
                vec1.x = Input.mousePosition.x - vec.x;
            }
            else {
                vec1.x = 0;
            }

            if (Input.mousePosition.y < vec.y)
            {
                vec1.y = (Input.mousePosition.y - vec.y)*-1;
            }
            else
            {
                vec1.y = 0;
            }

            if (vec1.x < 20)
            {
                vec2.x = vec1.x;
            }
            else {
                vec2.x = 20;
            }

            if (vec1.y < 20)
            {
                vec2.y = vec1.y;
            }
            else
            {
                vec2.y = 20;
            }
        }

    }
}
