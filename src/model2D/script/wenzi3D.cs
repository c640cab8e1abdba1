/*
 * Creates 3D text objects, places them in the scene and edits or deletes them. create3D clones a
 * template found in Awake and sets placing. Update then moves the clone to the mouse ray's hit
 * point until a left click drops it. A click on a collider whose name contains "_3Dwenzi" stores
 * that object in obj and fills the wenzi_bianji panel from its first child's TextMesh. confirm
 * writes the panel back. A second hit within 0.4 seconds stores the object in del_obj and shows
 * del_but, whose listener shanchu destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class wenzi3D : MonoBehaviour {

    public GameObject wenzi_bianji;
    public Button ziti_color_Button;
    public GameObject obj_3D;
    private GameObject obj_ls;
    public GameObject del_but;
    GameObject obj;

    private LayerMask mask;
    private float tm = 0;
    /// <summary>
    /// Holds the time of the last click whose ray hit a collider. It is compared with tm to detect
    /// a quick second click.
    /// </summary>
    private float yc_tm = 0;

    private bool placing = false;
    private string neirong;
    private string ziti_size;
    private int ziti_style;
    private Color ziti_color;
    private string wb_x;
    private string wb_y;

    /// <summary>
    /// Set by a quick second click; shanchu destroys it.
    /// </summary>
    private GameObject del_obj;

    void Awake()
    {
        // GameObject.Find with a slash path matches the hierarchy path and returns only active
        // objects, so the template must be active when Awake runs.
        obj_3D = GameObject.Find("ParentObjcopy/3dtext.txt");
    }

    void Start()
    {
        // Inverting the single-bit mask makes the raycasts in Update hit every layer except "UI".
        mask = ~(1 << LayerMask.NameToLayer("UI"));
        tm = Time.time;
        transform.Find("create3D_Button").GetComponent<Button>().onClick.AddListener(create3D);
        wenzi_bianji.transform.Find("confirm_Button").GetComponent<Button>().onClick.AddListener(confirm);
        wenzi_bianji.transform.Find("quxiao_Button").GetComponent<Button>().onClick.AddListener(quxiao);
        del_but.GetComponent<Button>().onClick.AddListener(shanchu);
        ziti_color_Button.onClick.AddListener(delegate ()
        {

        });
    }

    public void create3D()
    {
        obj_ls = Instantiate(obj_3D);
        obj_ls.name = obj_3D.name;
        placing = true;
        // The renderer and collider are switched on so the clone is visible and can be clicked,
        // whatever their state in the template.
        obj_ls.GetComponent<MeshRenderer>().enabled = true;
        obj_ls.GetComponent<BoxCollider>().enabled = true;
        obj_ls.SetActive(true);

        ParentObj.Instance.SetParent(null, obj_ls);
    }

    public void shanchu()
    {
        Destroy(del_obj);
        wenzi_bianji.SetActive(false);
        del_but.SetActive(false);
    }

    public void shanchu_quxiao()
    {
        del_but.SetActive(false);
    }

    public void confirm()
    {
        // The text sits on obj's first child. Detaching it means the rescale of obj below does not
        // stretch the text. It is reattached afterwards.
        GameObject obja = obj.transform.GetChild(0).gameObject;
        
        obja.transform.parent = obj.transform.parent;

        neirong = wenzi_bianji.transform.FindChild("neirong_InputField").gameObject.GetComponent<InputField>().text;
        ziti_size = wenzi_bianji.transform.FindChild("zitisize_InputField").gameObject.GetComponent<InputField>().text;
        ziti_style = wenzi_bianji.transform.FindChild("ziti_Style_Dropdown").gameObject.GetComponent<Dropdown>().value;
        ziti_color = wenzi_bianji.transform.FindChild("ziti_color_Button").gameObject.GetComponent<Image>().color;
        obja.GetComponent<TextMesh>().text = neirong;



        // Bold stays for any dropdown value outside 0–3. Cases 0–3 follow the order of Unity's
        // FontStyle enum, which Update relies on when it casts fontStyle to the dropdown index.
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

        obja.GetComponent<TextMesh>().fontStyle = fs;
        int size;
        // A size that does not parse keeps the old fontSize. For example, "abc" changes nothing,
        // while "24" sets 24.
        if (int.TryParse(ziti_size, out size))
        {
            obja.GetComponent<TextMesh>().fontSize = size;
        }
        // obj's x and z scale take the width and depth of the text's world-space bounds; its y
        // scale is kept.
        obj.transform.localScale = new Vector3(obja.GetComponent<MeshRenderer>().bounds.size.x, obj.transform.localScale.y, obja.GetComponent<MeshRenderer>().bounds.size.z);
        
        obja.transform.parent = obj.transform;

        obja.GetComponent<TextMesh>().color = ziti_color;
        wenzi_bianji.SetActive(false);
    }

    public void quxiao()
    {
        wenzi_bianji.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (placing) {
            Ray ray;
            // The ray comes from one of two cameras, chosen by lightCamera.IsTopCamera.
            if (lightCamera.IsTopCamera)
            {
                ray = lightCamera.tc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            }
            else {
                ray = lightCamera.fc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            }
            
            RaycastHit hit;
            obj_ls.GetComponent<BoxCollider>().enabled = false;//射线不打到自身
            if (Physics.Raycast(ray, out hit, float.MaxValue, mask.value))
            {
                obj_ls.transform.position = hit.point;
            }
            // Turned back on every frame so the placed object can be hit by later clicks.
            obj_ls.GetComponent<BoxCollider>().enabled = true;
            // The click that drops the object is also handled by the selection block below in the
            // same frame.
            if (Input.GetMouseButtonDown(0))
            {
                //点击放下
                placing = false;
            }

        }

        if (Input.GetMouseButtonDown(0))
        {
            tm = Time.time;
            Ray ray;
            if (lightCamera.IsTopCamera)
            {
                ray = lightCamera.tc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            }
            else
            {
                ray = lightCamera.fc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            }
            
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.MaxValue, mask.value))
            {
                // tm was just set, so this is the time since the previous click that hit
                // something. Clicks at 5.0 s and 5.3 s give 0.3 and show the delete button. Clicks
                // 1 s apart open the editor instead.
                if (tm - yc_tm < 0.4f)
                {
                    yc_tm = Time.time;
                    del_obj = hit.collider.gameObject;
                    del_but.SetActive(true);
                }
                else
                {
                    yc_tm = Time.time;
                    if (hit.collider.name.Contains("_3Dwenzi"))
                    {
                        obj = hit.collider.gameObject;
                        wenzi_bianji.transform.FindChild("neirong_InputField").GetComponent<InputField>().text = obj.transform.GetChild(0).GetComponent<TextMesh>().text;
                        wenzi_bianji.transform.FindChild("zitisize_InputField").GetComponent<InputField>().text = obj.transform.GetChild(0).GetComponent<TextMesh>().fontSize.ToString();
                        // The FontStyle enum value is used directly as the dropdown index,
                        // matching the switch in confirm.
                        wenzi_bianji.transform.FindChild("ziti_Style_Dropdown").GetComponent<Dropdown>().value = (int)(obj.transform.GetChild(0).GetComponent<TextMesh>().fontStyle);
                        wenzi_bianji.transform.FindChild("ziti_color_Button").GetComponent<Image>().color = obj.transform.GetChild(0).GetComponent<TextMesh>().color;
                        wenzi_bianji.SetActive(true);
                    }
                }
            }
        }
    }
}
