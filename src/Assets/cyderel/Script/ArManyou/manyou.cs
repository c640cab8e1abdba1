/*
 * Lets the user draw paths on the ground by clicking, then edit, drag, delete and preview them.
 * After create(), the first left click opens a new "xian" container, and every click places a
 * "dian" copy of zhuang and a jiantou copy, recorded in the static x_d list, while the newest
 * jiantou trails to the cursor in Update. A right click or Escape closes the path into a
 * xian_table in the static all_x_d list. When no path is being drawn, a quick second click on a
 * dian or jiantou opens the manyou_edit panel, whose handlers act on the static obj and the table
 * holding it; a click after resting on one for over half a second starts a drag. The preview
 * button hands the path container to a manyou_camera added to m_c.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
public class manyou : MonoBehaviour
{
    public GameObject delete_ui;
    public GameObject zhuang;
    public GameObject jiantou;
    public GameObject manyou_edit;
    public GameObject path_slider;
    public GameObject camera_slider;
    public GameObject time_InputField;
    public GameObject path_name_InputField;
    public GameObject m_c;
    public GameObject xunhuan_Toggle;
    LayerMask mask2;
    LayerMask mask;
    /// <summary>
    /// Points of the path being drawn, in click order; each entry's first_xian is the previous
    /// entry's two_xian, so neighbouring entries share one jiantou. Cleared once the path is copied
    /// into all_x_d.
    /// </summary>
    public static List<xian_data> x_d = new List<xian_data>();
    /// <summary>
    /// Every finished path. Edit, delete and drag find a path by scanning each table's entries for
    /// the clicked object, and manyou_camera looks one up by its container.
    /// </summary>
    public static List<xian_table> all_x_d = new List<xian_table>();

    /// <summary>
    /// Non-null from the first placed point until right click or Escape closes the path; both the
    /// finish branch and the cursor-following code test it.
    /// </summary>
    GameObject zhuang_obj;
    /// <summary>
    /// The jiantou trailing from the last placed point to the cursor while drawing; del_xian also
    /// reuses this field for the bridging jiantou it builds.
    /// </summary>
    GameObject jt_obj;
    /// <summary>
    /// Container of the path being drawn; every dian and jiantou is parented to it and each stored
    /// entry points back to it.
    /// </summary>
    GameObject xian;
    /// <summary>
    /// Time of the current left press, compared with yc_tm (set on the last press that hit a scene
    /// object while no path was drawn) to detect a double click under 0.4 seconds.
    /// </summary>
    float tm;
    float yc_tm;
    
    /// <summary>
    /// Collider under the cursor in the last Update and how long it has stayed there; hoverTime
    /// restarts at 0 whenever the hit object changes.
    /// </summary>
    GameObject go;
    float hoverTime;

    /// <summary>
    /// True while dragging: Update then moves yd_obj instead of the zhuang marker, and releasing
    /// the left button clears it.
    /// </summary>
    bool yidong;
    /// <summary>
    /// Object the edit panel acts on, set by a double click; the panel handlers treat its parent as
    /// the path container.
    /// </summary>
    public static GameObject obj = null;
    GameObject yd_obj;
    /// <summary>
    /// Offset added to the hit point while dragging: zero for a dian, container position minus grab
    /// point for a jiantou, so the container keeps its offset from the cursor instead of jumping
    /// its origin under it.
    /// </summary>
    Vector3 c_vec;

    /// <summary>
    /// 0:初次点击
    /// 1：连续点击
    /// 2：结束点击
    /// </summary>
    public static onclick one_click = onclick.end;
    /// <summary>
    /// Wires the edit panel controls to their handlers; the names passed to Find must match
    /// children of manyou_edit.
    /// </summary>
    void Start()
    {
        yidong = false;
        tm = Time.time;
        mask2 = 1 << LayerMask.NameToLayer("UI");
        // Every layer except UI, so the scene raycasts skip objects on the UI layer.
        mask = ~(1 << LayerMask.NameToLayer("UI"));
        time_InputField.GetComponent<InputField>().onEndEdit.AddListener(delegate { path_time(); });
        manyou_edit.transform.Find("yulan_Button").GetComponent<Button>().onClick.AddListener(yulan);
        manyou_edit.transform.Find("quxiaoyulan_Button").GetComponent<Button>().onClick.AddListener(quxiaoyulan);
        path_name_InputField.GetComponent<InputField>().onEndEdit.AddListener(delegate { path_name(); });
        path_slider.GetComponent<Slider>().onValueChanged.AddListener(delegate { path_gaodu(); });
        xunhuan_Toggle.GetComponent<Toggle>().onValueChanged.AddListener(delegate { path_xunhuan(); });
        camera_slider.GetComponent<Slider>().onValueChanged.AddListener(delegate { camera_jiaodu(); });
        manyou_edit.transform.Find("del_xian_Button").GetComponent<Button>().onClick.AddListener(del_xian);
    }
    /// <summary>
    /// One point of a path: obj_name is the dian, first_xian the jiantou arriving from the previous
    /// point (null on the first), two_xian the jiantou leaving toward the next (null on the last
    /// once the path is closed), and xian the container.
    /// </summary>
    public class xian_data
    {
        public GameObject obj_name;
        public GameObject first_xian;
        public GameObject two_xian;
        public GameObject xian;
        public xian_data(GameObject o, GameObject f, GameObject t, GameObject x)
        {
            obj_name = o;
            first_xian = f;
            two_xian = t;
            xian = x;
        }
    }
    /// <summary>
    /// A stored path: tm is the total preview time that manyou_camera spreads over the path length,
    /// xh whether the preview loops, xd the ordered points. New paths get tm 30 and xh false.
    /// </summary>
    public class xian_table
    {
        public int tm;
        public List<xian_data> xd;
        public bool xh;
        public xian_table(int tms, bool x_h, List<xian_data> xd1)
        {
            tm = tms;
            xd = xd1;
            xh = x_h;
        }
    }
    public void edit_close()
    {
        manyou_edit.SetActive(false);
    }
    /// <summary>
    /// Fills the panel from obj: height from the container's y, time and loop flag from any table
    /// with an entry referencing obj (a later match overwrites an earlier one), the name without
    /// its "xian" suffix, and the angle controls only when obj is a dian.
    /// </summary>
    public void edit()
    {
        manyou_edit.SetActive(true);
        // The slider holds y times 0.4, the inverse of path_gaodu; a container at y 0.5 shows 0.2
        // and a label of 50cm.
        path_slider.GetComponent<Slider>().value = obj.transform.parent.position.y * 0.4f;
        path_slider.transform.parent.FindChild("path_Text1").GetComponent<Text>().text = obj.transform.parent.position.y * 100 + "cm";
        for (int i = 0; i < all_x_d.Count; i++)
        {
            for (int j = 0; j < all_x_d[i].xd.Count; j++)
            {
                if (all_x_d[i].xd[j].obj_name == obj || all_x_d[i].xd[j].first_xian == obj || all_x_d[i].xd[j].two_xian == obj)
                {
                    time_InputField.GetComponent<InputField>().text = all_x_d[i].tm.ToString();
                    xunhuan_Toggle.GetComponent<Toggle>().isOn = all_x_d[i].xh;
                }
            }
        }
        // path_name appends the suffix again, so only the part before it is edited.
        path_name_InputField.GetComponent<InputField>().text = obj.transform.parent.name.Replace("xian", string.Empty);
        if (obj.name.Contains("dian"))
        {
            camera_slider.SetActive(true);
            camera_slider.transform.parent.FindChild("camera_Text").gameObject.SetActive(true);
            camera_slider.transform.parent.FindChild("camera_Text1").gameObject.SetActive(true);
            // Multiplying by 0.0027777778 is dividing by 360, so a local yaw of 90 degrees sets
            // the slider to 0.25; camera_jiaodu multiplies back.
            camera_slider.GetComponent<Slider>().value = obj.transform.localEulerAngles.y * 0.0027777778f;
            camera_slider.transform.parent.FindChild("camera_Text1").GetComponent<Text>().text = Mathf.Round(obj.transform.eulerAngles.y) + "度";

        }
        else
        {
            camera_slider.SetActive(false);
            camera_slider.transform.parent.FindChild("camera_Text").gameObject.SetActive(false);
            camera_slider.transform.parent.FindChild("camera_Text1").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stores the toggle on every table with an entry referencing obj; an empty time field is first
    /// set to "0".
    /// </summary>
    public void path_xunhuan()
    {
        if (time_InputField.GetComponent<InputField>().text == string.Empty)
        {
            time_InputField.GetComponent<InputField>().text = "0";
        }
        for (int i = 0; i < all_x_d.Count; i++)
        {
            for (int j = 0; j < all_x_d[i].xd.Count; j++)
            {
                if (all_x_d[i].xd[j].obj_name == obj || all_x_d[i].xd[j].first_xian == obj || all_x_d[i].xd[j].two_xian == obj)
                {
                    all_x_d[i].xh = xunhuan_Toggle.GetComponent<Toggle>().isOn;
                }
            }
        }
    }
    /// <summary>
    /// Writes the time field into tm of every table referencing obj; empty text becomes "0" first,
    /// so int.Parse reads 0 instead of an empty string.
    /// </summary>
    public void path_time()
    {
        if (time_InputField.GetComponent<InputField>().text == string.Empty)
        {
            time_InputField.GetComponent<InputField>().text = "0";
        }
        for (int i = 0; i < all_x_d.Count; i++)
        {
            for (int j = 0; j < all_x_d[i].xd.Count; j++)
            {
                if (all_x_d[i].xd[j].obj_name == obj || all_x_d[i].xd[j].first_xian == obj || all_x_d[i].xd[j].two_xian == obj)
                {
                    all_x_d[i].tm = int.Parse(time_InputField.GetComponent<InputField>().text);
                }
            }
        }
    }
    public void path_name()
    {
        obj.transform.parent.name = path_name_InputField.GetComponent<InputField>().text + "xian";
    }
    /// <summary>
    /// Moves the whole container, and with it every child point and jiantou, to y = slider / 0.4;
    /// slider 0.2 gives y 0.5 and a label of 50cm.
    /// </summary>
    public void path_gaodu()
    {
        obj.transform.parent.position = new Vector3(obj.transform.parent.position.x, path_slider.GetComponent<Slider>().value / 0.4f, obj.transform.parent.position.z);
        path_slider.transform.parent.FindChild("path_Text1").GetComponent<Text>().text = Mathf.Round(obj.transform.parent.position.y * 100) + "cm";
    }
    /// <summary>
    /// Starts a preview: hides the lightCamera object chosen by IsTopCamera, shows m_c and adds a
    /// manyou_camera that plays along obj's container. quxiaoyulan undoes these steps.
    /// </summary>
    public void yulan()
    {
        if (lightCamera.IsTopCamera)
        {
            lightCamera.tc.SetActive(false);
        }
        else
        {
            lightCamera.fc.SetActive(false);
        }
        m_c.SetActive(true);
        m_c.AddComponent<manyou_camera>().camera_manyou(obj.transform.parent.gameObject);
    }
    /// <summary>
    /// Restores the camera chosen by IsTopCamera and removes the manyou_camera component, whose
    /// FixedUpdate drives the playback.
    /// </summary>
    public void quxiaoyulan()
    {
        if (lightCamera.IsTopCamera)
        {
            lightCamera.tc.SetActive(true);
        }
        else
        {
            lightCamera.fc.SetActive(true);
        }
        m_c.SetActive(false);
        Destroy(m_c.GetComponent<manyou_camera>());
    }

    /// <summary>
    /// Sets obj's yaw to slider / 0.0027777778, that is slider times 360, so 0.5 gives 180 degrees;
    /// pitch and roll are kept from the local angles.
    /// </summary>
    public void camera_jiaodu()
    {
        obj.transform.eulerAngles = new Vector3(obj.transform.localEulerAngles.x, camera_slider.GetComponent<Slider>().value / 0.0027777778f, obj.transform.localEulerAngles.z);
        camera_slider.transform.parent.FindChild("camera_Text1").GetComponent<Text>().text = Mathf.Round( obj.transform.localEulerAngles.y) + "度";
    }
    public void del_xian()
    {
        manyou_edit.SetActive(false);
        // A jiantou deletes its whole path; a dian removes only that point and re-links its
        // neighbours so each remaining entry still shares one jiantou with the next.
        if (obj.name.Contains("jiantou"))
        {
            for (int i = 0; i < all_x_d.Count; i++)
            {
                for (int j = 0; j < all_x_d[i].xd.Count; j++)
                {
                    // The table is found through the container, so any of its entries matches;
                    // destroying the container also destroys every point and jiantou parented to
                    // it.
                    if (all_x_d[i].xd[j].xian == obj.transform.parent.gameObject)
                    {
                        Destroy(obj.transform.parent.gameObject);
                        all_x_d.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        else if (obj.name.Contains("dian"))
        {
            for (int i = 0; i < all_x_d.Count; i++)
            {
                for (int j = 0; j < all_x_d[i].xd.Count; j++)
                {
                    if (all_x_d[i].xd[j].xian == obj.transform.parent.gameObject)
                    {
                        // Only the entry whose dian is obj is removed, and its incoming and
                        // outgoing jiantou are destroyed with it.
                        if (all_x_d[i].xd[j].obj_name == obj)
                        {
                            if (obj != null)
                            {
                                Destroy(obj);
                            }
                            if (all_x_d[i].xd[j].first_xian != null)
                            {
                                Destroy(all_x_d[i].xd[j].first_xian);
                            }
                            if (all_x_d[i].xd[j].two_xian != null)
                            {
                                Destroy(all_x_d[i].xd[j].two_xian);
                            }
                            // A middle point leaves a gap, so a new jiantou is built from point
                            // j-1 aimed at j+1. With points at x 0, 10 and 30, deleting the one at
                            // 10 gives a jiantou at x 0 with z scale 3 (30 × 0.1) that becomes
                            // both xd[j-1].two_xian and xd[j+1].first_xian.
                            if (j < all_x_d[i].xd.Count - 1 && j > 0)
                            {

                                jt_obj = Instantiate(jiantou);
                                jt_obj.SetActive(true);
                                jt_obj.AddComponent<MeshCollider>().enabled = true;
                                all_x_d[i].xd[j - 1].obj_name.transform.LookAt(all_x_d[i].xd[j + 1].obj_name.transform.position);
                                jt_obj.transform.rotation = all_x_d[i].xd[j - 1].obj_name.transform.rotation;
                                jt_obj.transform.position = new Vector3(all_x_d[i].xd[j - 1].obj_name.transform.position.x, 0.4f, all_x_d[i].xd[j - 1].obj_name.transform.position.z);
                                jt_obj.GetComponent<MeshRenderer>().enabled = true;
                                float l = Vector3.Distance(all_x_d[i].xd[j + 1].obj_name.transform.position, all_x_d[i].xd[j - 1].obj_name.transform.position);
                                // A jiantou's z scale is distance × 0.1, and the texture tiling on
                                // its second axis is set to that scale, so a 30 unit jiantou has
                                // scale and tiling 3.
                                jt_obj.transform.localScale = new Vector3(jt_obj.transform.localScale.x, jt_obj.transform.lossyScale.y, l * 0.1f);
                                jt_obj.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(jt_obj.GetComponent<MeshRenderer>().material.mainTextureScale.x, jt_obj.transform.localScale.z);
                                // The "jiantou" and "dian" suffixes matter because click handling
                                // and del_xian choose what to do by checking names.
                                jt_obj.name = DateTime.Now.Ticks + "jiantou";
                                jt_obj.transform.parent = all_x_d[i].xd[j - 1].xian.transform;
                                all_x_d[i].xd[j - 1].two_xian = jt_obj;
                                all_x_d[i].xd[j + 1].first_xian = jt_obj;


                                all_x_d[i].xd.RemoveAt(j);
                            }
                            else if (j == 0)
                            {
                                if (all_x_d[i].xd.Count > 1)
                                {
                                    all_x_d[i].xd[j + 1].first_xian = null;
                                }
                                all_x_d[i].xd.RemoveAt(j);
                            }
                            else
                            {
                                all_x_d[i].xd[j - 1].two_xian = null;
                                all_x_d[i].xd.RemoveAt(j);
                            }
                        }
                    }
                }
            }
        }
        delete_ui.SetActive(false);
    }

    /// <summary>
    /// Arms drawing: the next left click outside the UI opens a new container. Reached through
    /// manyou_op.create, including the Space shortcut.
    /// </summary>
    public void create()
    {
        yidong = false;
        one_click = onclick.begin;
    }

    /// <summary>
    /// Per frame: the Space shortcut, a hover raycast that moves the cursor marker or a dragged
    /// object, closing a path on right click or Escape, ending a drag on release, and, on left
    /// press, selection, drag start or point placement.
    /// </summary>
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            cyderel.manyou_op.create();
        }

        // The ray comes from the Camera on lightCamera.tc or fc depending on IsTopCamera, the same
        // choice the preview makes.
        Ray ray;
        if (lightCamera.IsTopCamera)
        {
            ray = lightCamera.tc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        }
        else
        {
            ray = lightCamera.fc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        }

        RaycastHit hitInfo;
        // This hover raycast fills hitInfo, which the left-press code below also reads for names
        // and the placement point; when nothing is hit its collider is null.
        if (Physics.Raycast(ray, out hitInfo, float.MaxValue, mask.value))
        {
            if (hitInfo.collider.gameObject != go)
            {
                go = hitInfo.collider.gameObject;
                hoverTime = 0;
            }
            else
            {
                hoverTime += Time.deltaTime;
            }
            // Not dragging: the zhuang marker follows the cursor at height 0.4, and while a path
            // is open the last point and trailing jiantou turn toward it and the jiantou stretches
            // to reach it.
            if (!yidong)
            {
                zhuang.transform.position = new Vector3(hitInfo.point.x, 0.4f, hitInfo.point.z);
                if (zhuang_obj != null && jt_obj != null)
                {
                    zhuang_obj.GetComponent<MeshCollider>().enabled = true;
                    zhuang_obj.transform.LookAt(zhuang.transform);
                    zhuang.transform.rotation = zhuang_obj.transform.rotation;
                    jt_obj.transform.LookAt(zhuang.transform);

                    // A cursor 15 units from the jiantou gives z scale 1.5.
                    float l = Vector3.Distance(zhuang.transform.position, jt_obj.transform.position);
                    jt_obj.transform.localScale = new Vector3(jt_obj.transform.localScale.x, jt_obj.transform.lossyScale.y, l * 0.1f);
                    jt_obj.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(jt_obj.GetComponent<MeshRenderer>().material.mainTextureScale.x, jt_obj.transform.localScale.z);
                }
            }
            else if (yd_obj != null)
            {
                // Dragging: the object follows the cursor plus c_vec. For a dian the loop re-aims
                // and rescales its jiantou; a dragged container matches no entry, and its children
                // move with it.
                yd_obj.transform.position = new Vector3(hitInfo.point.x, 0.4f, hitInfo.point.z)+ c_vec;
                for (int i = 0; i < all_x_d.Count; i++)
                {
                    for(int j=0;j<all_x_d[i].xd.Count;j++)
                    {
                        if(all_x_d[i].xd[j].obj_name==yd_obj)
                        {
                            // The outgoing jiantou starts at the point, so it is moved with it and
                            // re-aimed at the next point; the last entry's two_xian is cleared
                            // when a path closes or its following point is deleted.
                            if(all_x_d[i].xd[j].two_xian!=null)
                            {
                                all_x_d[i].xd[j].two_xian.transform.position = yd_obj.transform.position;
                                yd_obj.transform.LookAt(all_x_d[i].xd[j + 1].obj_name.transform);
                                all_x_d[i].xd[j].two_xian.transform.LookAt(all_x_d[i].xd[j + 1].obj_name.transform);
                                float l = Vector3.Distance(yd_obj.transform.position, all_x_d[i].xd[j + 1].obj_name.transform.position);
                                all_x_d[i].xd[j].two_xian.transform.localScale = new Vector3(all_x_d[i].xd[j].two_xian.transform.localScale.x, all_x_d[i].xd[j].two_xian.transform.lossyScale.y, l * 0.1f);
                                all_x_d[i].xd[j].two_xian.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(all_x_d[i].xd[j].two_xian.GetComponent<MeshRenderer>().material.mainTextureScale.x, all_x_d[i].xd[j].two_xian.transform.localScale.z);
                            }
                            // The incoming jiantou stays at the previous point, so only it and
                            // that point turn toward the dragged one, and the jiantou is rescaled
                            // to the new distance.
                            if (all_x_d[i].xd[j].first_xian != null)
                            {
                                
                                all_x_d[i].xd[j].first_xian.transform.LookAt(yd_obj.transform);
                                all_x_d[i].xd[j-1].obj_name.transform.LookAt(yd_obj.transform);
                                float l = Vector3.Distance(yd_obj.transform.position, all_x_d[i].xd[j-1].obj_name.transform.position);
                                all_x_d[i].xd[j].first_xian.transform.localScale = new Vector3(all_x_d[i].xd[j].first_xian.transform.localScale.x, all_x_d[i].xd[j].first_xian.transform.lossyScale.y, l * 0.1f);
                                all_x_d[i].xd[j].first_xian.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(all_x_d[i].xd[j].first_xian.GetComponent<MeshRenderer>().material.mainTextureScale.x, all_x_d[i].xd[j].first_xian.transform.localScale.z);

                            }
                        }
                    }
                }
            }
        }
        // Right click or Escape closes an open path: drawing stops, the trailing jiantou is
        // destroyed and unlinked from the last entry, and the entries are stored with the
        // container as a table with time 30 and no loop.
        if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (zhuang_obj != null)
            {
                one_click = onclick.end;
                Destroy(jt_obj);
                zhuang_obj = null;
                x_d[x_d.Count - 1].two_xian = null;
                // A new list is built because x_d is cleared right after; storing x_d itself would
                // leave the table empty.
                List<xian_data> points = new List<xian_data>();
                for (int i2 = 0; i2 < x_d.Count; i2++)
                {
                    points.Add(new xian_data(x_d[i2].obj_name, x_d[i2].first_xian, x_d[i2].two_xian, xian));
                }
                all_x_d.Add(new xian_table(30, false, points));
                x_d.Clear();
            }
        }
        // Releasing the left button ends a drag, and yd_obj stays where it was last moved.
        if (Input.GetMouseButtonUp(0))
        {
            if (yidong)
            {
                yd_obj = null;
                yidong = false;

            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            tm = Time.time;
            // Presses over UI return before the panels are hidden, so clicking the edit panel's
            // controls does not close it; presses outside the camera's viewport are ignored the
            // same way.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            manyou_edit.SetActive(false);
            delete_ui.SetActive(false);
            Vector3 viewportPos;
            if (lightCamera.IsTopCamera)
            {
                viewportPos = lightCamera.tc.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
            }
            else
            {
                viewportPos = lightCamera.fc.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
            }
            if (viewportPos.x < 0 || viewportPos.x >= 1 || viewportPos.y < 0 || viewportPos.y >= 1)//是否在摄像机范围内
            {
                return;
            }
            Ray ray1;
            if (lightCamera.IsTopCamera)
            {
                ray1 = lightCamera.tc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            }
            else
            {
                ray1 = lightCamera.fc.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            }
            RaycastHit hitInfo1;
            if (Physics.Raycast(ray1, out hitInfo1, 1000f, mask.value))
            {
                // Selection and dragging only apply when no path is being drawn.
                if (one_click == onclick.end)
                {
                    // Presses 0.3 seconds apart (5.0 and 5.3) count as a double click and open the
                    // panel for the hit dian or jiantou; yc_tm is refreshed either way, so a third
                    // quick press counts too.
                    if (tm - yc_tm < 0.4f)
                    {
                        yc_tm = Time.time;
                        if (hitInfo.collider.name.Contains("jiantou")||hitInfo.collider.name.Contains("dian"))
                        {
                            obj = hitInfo1.collider.gameObject;
                            edit();
                            manyou_edit.SetActive(true);
                        }
                    }
                    else
                    {
                        yc_tm = Time.time;
                        // A single press starts a drag only after the cursor has rested on the
                        // object for over half a second.
                        if (hoverTime > 0.5f)
                        {
                            if (hitInfo.collider.name.Contains("dian"))
                            {
                                // A dian is dragged by itself with no offset.
                                yidong = true;
                                c_vec = new Vector3(0, 0, 0);
                                yd_obj = hitInfo1.collider.gameObject;
                            }
                            else if(hitInfo.collider.name.Contains("jiantou") )
                            {
                                // A jiantou drags its whole container, keeping the grab offset.
                                yidong = true;
                                c_vec = hitInfo1.collider.transform.parent.position - hitInfo1.point;
                                yd_obj = hitInfo1.collider.transform.parent.gameObject;
                            }
                        }
                    }
                }
            }
            // First press after create(): a new empty container is made under this object and the
            // state moves to continue1, so the same press also places the first point.
            if (one_click == onclick.begin)
            {
                xian = new GameObject();
                xian.transform.parent = transform;
                xian.name = DateTime.Now.Ticks + "xian";
                one_click = onclick.continue1;
                
            }
            // Each press in continue1 over a scene object places a dian copy of zhuang and a
            // jiantou copy of jiantou at the hit point, height 0.4; that jiantou then trails to
            // the cursor until the next press.
            if (one_click == onclick.continue1 && hitInfo.collider != null)
            {
                
                zhuang.GetComponent<MeshRenderer>().enabled = true;
                zhuang_obj = Instantiate(zhuang);
                zhuang_obj.SetActive(true);
                zhuang_obj.AddComponent<MeshCollider>().enabled = true;
                zhuang_obj.transform.rotation = zhuang.transform.rotation;
                zhuang_obj.transform.position = new Vector3(hitInfo.point.x, 0.4f, hitInfo.point.z);
                zhuang_obj.GetComponent<MeshRenderer>().enabled = true;
                zhuang_obj.name = DateTime.Now.Ticks + "dian";

                jt_obj = Instantiate(jiantou);
                jt_obj.SetActive(true);
                jt_obj.AddComponent<MeshCollider>().enabled = true;
                jt_obj.transform.rotation = zhuang.transform.rotation;
                jt_obj.transform.position = new Vector3(hitInfo.point.x, 0.4f, hitInfo.point.z);
                jt_obj.GetComponent<MeshRenderer>().enabled = true;
                jt_obj.name = DateTime.Now.Ticks + "jiantou";
                // The new entry's incoming jiantou is the previous entry's outgoing one, keeping
                // the chain linked; the first entry gets null.
                if (x_d.Count > 0)
                {
                    x_d.Add(new xian_data(zhuang_obj, x_d[x_d.Count - 1].two_xian, jt_obj, xian));
                }
                else
                {
                    x_d.Add(new xian_data(zhuang_obj, null, jt_obj, xian));
                }
                zhuang_obj.transform.parent = xian.transform;
                jt_obj.transform.parent = xian.transform;
            }

        }
    }

    /// <summary>
    /// begin opens a container on the next press, continue1 places points, and end allows selection
    /// and dragging.
    /// </summary>
    public enum onclick
    {
        begin = 0,
        continue1 = 1,
        end = 2
    }
}
