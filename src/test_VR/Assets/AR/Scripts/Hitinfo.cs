/*
 * Turns a mouse click in the scene into a selection. Update picks whichever camera is active,
 * skips clicks on the UI or outside lightCamera.fc's viewport, and raycasts against the transform,
 * sounds and rps layers. A hit that is not tagged "Terrain" goes to GetTransform, which routes by
 * tag to one of the Get* methods. Each of those points the scale, position and rotation controls
 * on the shared "transform" object (tra) at the target, marks its hierarchy button and can fill
 * AttributeUI. Hitting terrain or nothing deselects, as DeleteObj does. The static is_move,
 * is_rotation and is_scale flags then decide which single control is live.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Hitinfo : MonoBehaviour
{

    /// <summary>
    /// Preferred ray source: when both cameras are active, Update uses this one.
    /// </summary>
    public GameObject mainCamera;
    public GameObject forwardCamera;

    /// <summary>
    /// Bit mask of the three pickable layers, built in Start; objects on other layers are invisible
    /// to the click raycast.
    /// </summary>
    private LayerMask layer_transform;      //轴向
    /// <summary>
    /// Kept as fields and overwritten each frame; when neither camera is active the ray keeps its
    /// value from the last frame that had one.
    /// </summary>
    private RaycastHit hitInfo;
    private Ray ray;
    private GameObject gameObj;

    /// <summary>
    /// Last light clicked through GetLight. The next call compares against it to switch off the
    /// previous light's type group.
    /// </summary>
    private GameObject thisObj = null;
    private GameObject parentObj;
    /// <summary>
    /// The shared gizmo object holding scaleControl, PosControl and rotationControl plus
    /// "position", "rotation" and "scale" children. A local scale of zero hides it and 0.5 shows
    /// it.
    /// </summary>
    private GameObject tra;

    /// <summary>
    /// Transform-mode flags read by GetTransform in the order move, rotation, scale. The first true
    /// one wins, and when all are false the controls keep their previous enabled state.
    /// </summary>
    public static bool is_move = false;
    public static bool is_scale = false;
    public static bool is_rotation = false;

    private GameObject canvasObj;
    public static Hitinfo Instance;

    private GameObject mainLightObj = null;

    /// <summary>
    /// Filled by DiGui with every MeshRenderer under the object passed to GetMaterials.
    /// </summary>
    private List<MeshRenderer> meshList = new List<MeshRenderer>();

    void Awake()
    {
        // GameObject.Find only returns active objects, so "transform" and "Canvas" must be active
        // when Awake runs or later calls dereference null.
        tra = GameObject.Find("transform");
        canvasObj = GameObject.Find("Canvas");
        // Static fields outlive this component, so Awake clears them and each load starts with no
        // transform mode chosen.
        is_move = false;
        is_scale = false;
        is_rotation = false;

        // Returns the first Hitinfo on this GameObject, which is this component when only one is
        // attached.
        Instance = GetComponent<Hitinfo>();
    }
    // Use this for initialization
    void Start()
    {
        // Each NameToLayer result becomes one bit. For example, layers 8, 9 and 10 give 256 | 512
        // | 1024 = 1792.
        layer_transform = (1 << LayerMask.NameToLayer("transform") | 1 << LayerMask.NameToLayer("sounds") | 1 << LayerMask.NameToLayer("rps"));
    }

    // Update is called once per frame
    void Update()
    {
        // Before the ray is built, the active camera is pushed to the drag scripts every frame so
        // dragging uses the same view as picking.
        if (mainCamera.activeSelf)
        {
            LightOnDrag.mainCamera = mainCamera.GetComponent<Camera>();
            AssetsOnDrag.mainCamera = mainCamera.GetComponent<Camera>();
            AudioOnDrag.mainCamera = mainCamera.GetComponent<Camera>();
            ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        }
        else if (forwardCamera.activeSelf)
        {
            LightOnDrag.mainCamera = forwardCamera.GetComponent<Camera>();
            AssetsOnDrag.mainCamera = forwardCamera.GetComponent<Camera>();
            AudioOnDrag.mainCamera = forwardCamera.GetComponent<Camera>();
            ray = forwardCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        }
        // A touch start also passes this test, but the raycast below additionally requires
        // GetMouseButtonDown(0).
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            if (null != lightCamera.fc)
            {
                Vector3 fcPos = lightCamera.fc.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
                // Viewport coordinates run from 0 to 1 inside the camera's rect. A click at x =
                // 1.2 lies outside fc's view, so the whole frame's click handling is abandoned.
                if (fcPos.x < 0 || fcPos.x >= 1 || fcPos.y < 0 || fcPos.y >= 1)
                {
                    return;
                }
            }
            // Clicks that land on a UI element are left to the EventSystem and never select scene
            // objects.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                // Takes null out of ParentObj.parentObjList before the loops below read par.name
                // from its entries.
                ParentObj.parentObjList.Remove(null);
                if (Input.GetMouseButtonDown(0))
                {
                    if (Physics.Raycast(ray, out hitInfo, float.MaxValue, layer_transform))
                    {
                        gameObj = hitInfo.collider.gameObject;
                        //控制图上唯一性
                        if (gameObj.layer != 11)
                        {
                            foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
                            {
                                for (int i = 0; i < onObj.ButList.Count; i++)
                                {
                                    onObj.ButList[i].GetComponent<Button>().interactable = true;
                                }
                                if (null != onObj.GameObj && onObj.GameObj.name == "ARUI")
                                {
                                    onObj.ButObj.GetComponent<Button>().interactable = true;
                                }
                            }
                        }
                        // Terrain hits take the same deselect path as clicking empty space (the
                        // else branch below).
                        if (gameObj.tag != "Terrain")
                        {
                            // Set here and then overwritten by the Get* method when the hierarchy
                            // lists contain the object. When GetLight runs, it is replaced by the
                            // light's parent.
                            HierarchyUI.Instance.lockObj = gameObj;
                            GetTransform(gameObj, true);
                        }
                        else                      //点击地形灯光信息显示
                        {
                            // Deselecting first shows the main light's panel for the object named
                            // by the "PanelLightObj" attribute and hides its Directional, Point
                            // and Spot groups. Find must succeed for all three or SetActive
                            // throws.
                            foreach (GameObject par in ParentObj.parentObjList)
                            {
                                if (par.name == GetExml.GetAttribute("PanelLightObj"))
                                {             //主光源信息界面显示
                                    MainLightUI.Instance.SetOBJ(par);
                                    par.transform.Find("Directional").gameObject.SetActive(false);
                                    par.transform.Find("Point").gameObject.SetActive(false);
                                    par.transform.Find("Spot").gameObject.SetActive(false);
                                }
                            }
                            // Same teardown as DeleteObj. The previously locked object loses its
                            // MeshCollider and moves to layer 0, Untagged, so later raycasts and
                            // tag checks no longer match it. Objects named "初始点" or "识别图", objects
                            // with a VideoModel and objects without a MeshCollider are left alone.
                            if (null != HierarchyUI.Instance.lockObj && HierarchyUI.Instance.lockObj.name != "初始点"
                                && HierarchyUI.Instance.lockObj.name != "识别图" && null == HierarchyUI.Instance.lockObj.GetComponent<VideoModel>()
                                && null != HierarchyUI.Instance.lockObj.GetComponent<MeshCollider>())
                            {
                                HierarchyUI.Instance.lockObj.layer = 0;                   //摄像机忽略
                                HierarchyUI.Instance.lockObj.tag = "Untagged";
                                Destroy(HierarchyUI.Instance.lockObj.GetComponent<MeshCollider>());     //删除物体上的碰撞体
                            }
                            // Zero scale hides the gizmo, and the three controls are parked on the
                            // object named "Cube" so none of them keeps driving the old selection.
                            tra.transform.localScale = new Vector3(0, 0, 0);
                            tra.GetComponent<scaleControl>().target_obj = GameObject.Find("Cube");
                            tra.GetComponent<PosControl>().target_obj = GameObject.Find("Cube");
                            tra.GetComponent<rotationControl>().target_obj = GameObject.Find("Cube");
                        }
                    }
                    else
                    {
                        // Missed every pickable layer: identical deselect steps to the terrain
                        // branch.
                        foreach (GameObject par in ParentObj.parentObjList)
                        {
                            if (par.name == GetExml.GetAttribute("PanelLightObj"))
                            {             //主光源信息界面显示
                                MainLightUI.Instance.SetOBJ(par);
                                par.transform.Find("Directional").gameObject.SetActive(false);
                                par.transform.Find("Point").gameObject.SetActive(false);
                                par.transform.Find("Spot").gameObject.SetActive(false);
                            }
                        }
                        if (null != HierarchyUI.Instance.lockObj && HierarchyUI.Instance.lockObj.name != "初始点"
                            && HierarchyUI.Instance.lockObj.name != "识别图" && null == HierarchyUI.Instance.lockObj.GetComponent<VideoModel>()
                            && null != HierarchyUI.Instance.lockObj.GetComponent<MeshCollider>())
                        {
                            HierarchyUI.Instance.lockObj.layer = 0;                   //摄像机忽略
                            HierarchyUI.Instance.lockObj.tag = "Untagged";
                            Destroy(HierarchyUI.Instance.lockObj.GetComponent<MeshCollider>());     //删除物体上的碰撞体
                        }
                        tra.transform.localScale = new Vector3(0, 0, 0);
                        tra.GetComponent<scaleControl>().target_obj = GameObject.Find("Cube");
                        tra.GetComponent<PosControl>().target_obj = GameObject.Find("Cube");
                        tra.GetComponent<rotationControl>().target_obj = GameObject.Find("Cube");
                    }
                }
            }

        }
    }
    /// <summary>
    /// Shows the gizmo at half scale, dispatches on the tag, and then enables exactly one control
    /// and its handle child according to the mode flags. isBool is passed through to the Get*
    /// methods, and only when it is true do they fill AttributeUI (GetLight ignores it).
    /// </summary>
    public void GetTransform(GameObject gameObj, bool isBool)
    {
        tra.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        if (gameObj.tag == "Wuti")
        {              //灯光信息界面显示
            GetLight(gameObj, isBool);
        }
        if (gameObj.tag == "Obj")
        {              //模型信息界面显示
            // The "识别图" object returns before the mode block, so the three handles stay hidden as
            // GetIdentifyObj left them even though tra was just scaled to 0.5.
            if (gameObj.name == "识别图")
            {
                GetIdentifyObj(gameObj, isBool);
                return;
            }
            else
            {
                GetObj(gameObj, isBool);
            }
        }
        if (gameObj.tag == "Texture")
        {          //纹理信息界面显示
            GetTexture(gameObj, isBool);
        }
        if (gameObj.tag == "txt")
        {              //文本信息界面显示
            GetText(gameObj, isBool);
        }
        if (gameObj.tag == "mp3")
        {              //音频信息界面显示
            GetMp3(gameObj, isBool);
        }
        if (gameObj.tag == "weather")
        {              //天气信息界面显示
            GetWeather(gameObj, isBool);
        }
        if (gameObj.tag == "avi")
        {              //视频信息界面显示
            GetVideo(gameObj, isBool);
        }
        // FindChild requires "position", "rotation" and "scale" children under tra; a missing one
        // throws on the SetActive call.
        if (is_move)
        {
            tra.GetComponent<scaleControl>().enabled = false;
            tra.GetComponent<PosControl>().enabled = true;
            tra.GetComponent<rotationControl>().enabled = false;
            tra.transform.FindChild("position").gameObject.SetActive(true);
            tra.transform.FindChild("rotation").gameObject.SetActive(false);
            tra.transform.FindChild("scale").gameObject.SetActive(false);
        }
        else if (is_rotation)
        {
            tra.GetComponent<scaleControl>().enabled = false;
            tra.GetComponent<PosControl>().enabled = false;
            tra.GetComponent<rotationControl>().enabled = true;
            tra.transform.FindChild("position").gameObject.SetActive(false);
            tra.transform.FindChild("rotation").gameObject.SetActive(true);
            tra.transform.FindChild("scale").gameObject.SetActive(false);
        }
        else if (is_scale)
        {
            // In scale mode, lights ("Wuti") get no scale handle. Obj, mp3 and txt get one.
            // Texture, weather and avi leave the scale control as it was, while position and
            // rotation are switched off for every tag.
            if (gameObj.tag == "Wuti")
            {
                tra.GetComponent<scaleControl>().enabled = false;
                tra.transform.FindChild("scale").gameObject.SetActive(false);
            }
            else if (gameObj.tag == "Obj" || gameObj.tag == "mp3" || gameObj.tag == "txt")
            {
                tra.GetComponent<scaleControl>().enabled = true;
                tra.transform.FindChild("scale").gameObject.SetActive(true);
            }
            tra.GetComponent<PosControl>().enabled = false;
            tra.GetComponent<rotationControl>().enabled = false;
            tra.transform.FindChild("position").gameObject.SetActive(false);
            tra.transform.FindChild("rotation").gameObject.SetActive(false);
        }

    }
    //天气信息界面显示
    public void GetWeather(GameObject gameObj, bool isBool)
    {
        // Every Get* method except GetIdentifyObj and GetLight follows this pattern. It aims the
        // three controls at the object, moves tra onto it and searches each hierarchy group for
        // the matching button. ButObjList[i] and ButList[i] must describe the same entry, since
        // the index found in one is used in the other.
        tra.GetComponent<scaleControl>().target_obj = gameObj;
        tra.GetComponent<PosControl>().target_obj = gameObj;
        tra.GetComponent<rotationControl>().target_obj = gameObj;
        tra.transform.position = gameObj.transform.position;
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    // The match opens its group, records the lock icon and the locked object, and
                    // makes the button non-interactable, which marks it as the current selection
                    // after Update's reset.
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetWeather(gameObj);
        }
    }
    //模型信息界面显示
    public void GetObj(GameObject gameObj, bool isBool)
    {
        tra.GetComponent<scaleControl>().target_obj = gameObj;
        tra.GetComponent<PosControl>().target_obj = gameObj;
        tra.GetComponent<rotationControl>().target_obj = gameObj;
        tra.transform.position = gameObj.transform.position;
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetObject(gameObj);
        }
    }
    //识别图界面显示
    public void GetIdentifyObj(GameObject gameObj, bool isBool)
    {
        // Unlike the other Get* methods, tra is not moved and the controls are parked on "Cube",
        // so this object can be selected and inspected but not moved, rotated or scaled.
        tra.GetComponent<scaleControl>().target_obj = GameObject.Find("Cube");
        tra.GetComponent<PosControl>().target_obj = GameObject.Find("Cube");
        tra.GetComponent<rotationControl>().target_obj = GameObject.Find("Cube");
        tra.transform.FindChild("position").gameObject.SetActive(false);
        tra.transform.FindChild("rotation").gameObject.SetActive(false);
        tra.transform.FindChild("scale").gameObject.SetActive(false);
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetIdentifyTheFigure(gameObj);
        }
    }
    //纹理信息界面显示
    public void GetTexture(GameObject gameObj, bool isBool)
    {
        tra.GetComponent<scaleControl>().target_obj = gameObj;
        tra.GetComponent<PosControl>().target_obj = gameObj;
        tra.GetComponent<rotationControl>().target_obj = gameObj;
        tra.transform.position = gameObj.transform.position;
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetTexture(gameObj);
        }
    }
    //文本信息界面显示
    public void GetText(GameObject gameObj, bool isBool)
    {
        tra.GetComponent<scaleControl>().target_obj = gameObj;
        tra.GetComponent<PosControl>().target_obj = gameObj;
        tra.GetComponent<rotationControl>().target_obj = gameObj;
        tra.transform.position = gameObj.transform.position;
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetText(gameObj);
        }
    }
    //视频信息界面显示
    public void GetVideo(GameObject gameObj, bool isBool)
    {
        tra.GetComponent<scaleControl>().target_obj = gameObj;
        tra.GetComponent<PosControl>().target_obj = gameObj;
        tra.GetComponent<rotationControl>().target_obj = gameObj;
        tra.transform.position = gameObj.transform.position;
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetVideo(gameObj);
        }
    }
    //音频信息界面显示
    public void GetMp3(GameObject gameObj, bool isBool)
    {
        tra.GetComponent<scaleControl>().target_obj = gameObj;
        tra.GetComponent<PosControl>().target_obj = gameObj;
        tra.GetComponent<rotationControl>().target_obj = gameObj;
        tra.transform.position = gameObj.transform.position;
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                if (onObj.ButObjList[i] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            AttributeUI.Instance.SetSound(gameObj);
        }
    }
    //灯光信息界面显示
    public void GetLight(GameObject gameObj, bool isBool)
    {
        // parentObj is refreshed only when the MainLightUI panel exists under the Canvas path;
        // otherwise it keeps the value from an earlier call.
        if (null != canvasObj.transform.Find("AttributeUI/Mask/Grid/MainLightUI"))
        {
            parentObj = gameObj.transform.parent.gameObject;
            MainLightUI.Instance.SetOBJ(parentObj);
        }
        tra.GetComponent<scaleControl>().target_obj = parentObj;
        tra.GetComponent<PosControl>().target_obj = parentObj;
        tra.GetComponent<rotationControl>().target_obj = parentObj;
        tra.transform.position = parentObj.transform.position;
        // The light is enabled together with its type group under the parent, which matches on its
        // name. The Find in the condition also guards the Find inside against a missing group.
        if (gameObj.name == "DirectionalLight" && parentObj.transform.Find("Directional"))
        {  //激活灯光类型的父级
            parentObj.transform.Find("Directional").gameObject.SetActive(true);
            gameObj.SetActive(true);
        }
        if (gameObj.name == "PointLight" && parentObj.transform.Find("Point"))
        {
            parentObj.transform.Find("Point").gameObject.SetActive(true);
            gameObj.SetActive(true);
        }

        if (gameObj.name == "SpotLight" && parentObj.transform.Find("Spot"))
        {
            parentObj.transform.Find("Spot").gameObject.SetActive(true);
            gameObj.SetActive(true);
        }

        // Runs after the new group is switched on. If the previous light sat in the same group
        // under the same parent, it would be switched back off here.
        if (null != thisObj && thisObj != gameObj)
        {               //比较点击的灯光类型是否为一样的，不是则将前一个点击的灯光类型父级禁用，可保证每次只允许激活一个类型的灯光
            if (thisObj.name == "DirectionalLight" && null != thisObj.transform.parent.Find("Directional"))
            {
                thisObj.transform.parent.Find("Directional").gameObject.SetActive(false);
                // Re-enabling the old light itself keeps it ready for the next time its group is
                // shown.
                thisObj.SetActive(true);
            }
            if (thisObj.name == "PointLight" && null != thisObj.transform.parent.Find("Point"))
            {
                thisObj.transform.parent.Find("Point").gameObject.SetActive(false);
                thisObj.SetActive(true);
            }

            if (thisObj.name == "SpotLight" && null != thisObj.transform.parent.Find("Spot"))
            {
                thisObj.transform.parent.Find("Spot").gameObject.SetActive(false);
                thisObj.SetActive(true);
            }
        }
        // Both conditions reduce to thisObj != gameObj, so thisObj always ends as the light just
        // clicked.
        if (null == thisObj || thisObj != gameObj)
        {
            thisObj = gameObj;
        }
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {       //hierarchy上的层级状态、锁定状态显示
            for (int i = 0; i < onObj.ButObjList.Count; i++)
            {
                // The hierarchy lists hold the light's parent, not the light, so the search
                // compares against the parent.
                if (onObj.ButObjList[i] == gameObj.transform.parent.gameObject)
                {
                    onObj.GridObj.SetActive(true);
                    HierarchyUI.Instance.lockBut = onObj.ButList[i].transform.Find("LockButton/Image").gameObject;
                    // From GetTransform the tag is always "Wuti", so the lock goes to the parent.
                    // The other branch only applies to callers that pass a differently tagged
                    // object.
                    if (gameObj.tag == "Wuti")
                    {
                        HierarchyUI.Instance.lockObj = gameObj.transform.parent.gameObject;
                    }
                    else
                    {
                        HierarchyUI.Instance.lockObj = gameObj;
                    }
                    onObj.ButList[i].GetComponent<Button>().interactable = false;
                }
            }
        }

        // Unlike the other Get* methods, the attribute panel is filled regardless of isBool, and
        // it receives the parent.
        AttributeUI.Instance.SetLight(gameObj.transform.parent.gameObject);
    }

    /// <summary>
    /// Public form of Update's deselect teardown, so other scripts can drop the current selection
    /// the same way a click on empty space does.
    /// </summary>
    public void DeleteObj()
    {       //tra消失，控制器忽略
        if (null != HierarchyUI.Instance.lockObj && HierarchyUI.Instance.lockObj.name != "初始点"
    && HierarchyUI.Instance.lockObj.name != "识别图" && null == HierarchyUI.Instance.lockObj.GetComponent<VideoModel>()
    && null != HierarchyUI.Instance.lockObj.GetComponent<MeshCollider>())
        {
            HierarchyUI.Instance.lockObj.layer = 0;                   //摄像机忽略
            HierarchyUI.Instance.lockObj.tag = "Untagged";
            // Destroy takes effect at the end of the frame, so the collider can still be hit by
            // another raycast in the same frame.
            Destroy(HierarchyUI.Instance.lockObj.GetComponent<MeshCollider>());     //删除物体上的碰撞体
        }
        tra.transform.localScale = new Vector3(0, 0, 0);
        tra.GetComponent<scaleControl>().target_obj = GameObject.Find("Cube");
        tra.GetComponent<PosControl>().target_obj = GameObject.Find("Cube");
        tra.GetComponent<rotationControl>().target_obj = GameObject.Find("Cube");
    }

    /// <summary>
    /// Rebuilds the material list for an object. The old AttributeUI entries are destroyed and both
    /// lists are cleared before DiGui refills meshList, so no renderer is listed twice across
    /// calls.
    /// </summary>
    public void GetMaterials(GameObject gameObj)
    {
        foreach (GameObject materialObj in AttributeUI.Instance.materialList)
        {
            // Destroy is deferred, so these objects linger until the frame ends even though the
            // list is cleared at once.
            Destroy(materialObj);
        }

        AttributeUI.Instance.materialList.Clear();
        meshList.Clear();
        DiGui(gameObj);

        test_global._a("cyderel.Attribute_op", "active", null);
    }

    /// <summary>
    /// Depth-first walk that adds this object's own MeshRenderer and then visits each child.
    /// Children that have children recurse (and add their own renderer at the top of that call),
    /// and leaf children add theirs directly. Each renderer in the subtree is therefore added once,
    /// parent before children. For example, root R with child A, which has child B, and leaf C, all
    /// carrying renderers, gives the order R, A, B, C.
    /// </summary>
    public void DiGui(GameObject _gameObj)
    {
        if (null != _gameObj.GetComponent<MeshRenderer>())
        {
            meshList.Add(_gameObj.GetComponent<MeshRenderer>());
        }
        // Enumerating a Transform visits inactive children as well, so hidden parts are collected
        // too.
        foreach (Transform item in _gameObj.transform)
        {
            if (item.childCount > 0)
            {
                DiGui(item.gameObject);
            }
            else if (null != item.GetComponent<MeshRenderer>())
            {
                meshList.Add(item.GetComponent<MeshRenderer>());
            }
        }
    }
}
