/*
 * Builds and maintains a hierarchy panel of grouped scene objects. When ParentObj raises its
 * event, GetScene walks ParentObj.objList and sends each object whose tag matches the sender's tag
 * to SetGrid. SetGrid finds or creates a group: GetParentObjects clones a header button and a Grid
 * container under ParentGrid, and GetSubObjects clones a row button for the object and wires its
 * lock, view, rename and select handlers. Groups live in onObjList as OnObj records whose ButList
 * and ButObjList pair each row with its scene object by index. Selection is shared through lockObj
 * and lockBut, which row clicks set and which delete, the Ctrl+L toggle in Update and OnClick
 * read.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Specialized;       //引入字典命名空间  
using UnityStandardAssets.CinematicEffects;
public class HierarchyUI : MonoBehaviour
{
    #region 变量


    /// <summary>
    /// Prefix joined with _textureName in GetSubObjects to load a row icon through Resources.Load,
    /// for example "Texture/Scene/" + "Light" for a light row.
    /// </summary>
    private const string sceneIconPath = "Texture/Scene/";//贴图资源IP地址
    /// <summary>
    /// Assigned in Awake from this object's own component, so it refers to whichever instance woke
    /// last.
    /// </summary>
    public static HierarchyUI Instance;//静态实例化
    /// <summary>
    /// The selected scene object. Row and header clicks set it; delete and the Ctrl+L toggle in
    /// Update read it; delete clears it after removing an entry.
    /// </summary>
    public GameObject lockObj;//判断是否点击到物体
    /// <summary>
    /// The lock-icon object of the selected row, recoloured white or grey when Ctrl+L toggles the
    /// lock.
    /// </summary>
    public GameObject lockBut;//判断是否点击到物体
    /// <summary>
    /// The member names double as icon file names under sceneIconPath. Values run 0 to 10 in
    /// declaration order, so Light is 1, BeiJing is 5 and Obj is 9. GetScene stores a value in
    /// sceneType and SetGrid turns it back into a name with Enum.GetName.
    /// </summary>
    private enum SceneTypeEnum//枚举场景类型
    {
        WenJian,
        Light,
        WenZi,
        TuPian,
        ShengYin,
        BeiJing,
        DongZuo,
        ManYou,
        SheXiangJi,
        Obj,
        Avi
    }

    /// <summary>
    /// Holds the enum value GetScene picks just before each SetGrid call. SetGrid reads it to
    /// choose the icon name, so it must be set before that call.
    /// </summary>
    private int sceneType;//用于记录条数   

    private static int sum = 0;//用于记录场景群组生成的条数

    /// <summary>
    /// Becomes true once the rename field has gained focus, so Update closes the field only after
    /// focus has been gained and then lost.
    /// </summary>
    private bool _isFocused;

    /// <summary>
    /// Written by SetGrid and read by GetSubObjects as the icon file name.
    /// </summary>
    private string _textureName;//贴图名称    
    /// <summary>
    /// Written by GetScene before each SetGrid call and read by GetSubObjects as the row label and
    /// initial object name. Because it is a field, a call that does not reassign it reuses the
    /// previous label.
    /// </summary>
    private string _strName;//场景物体名称
    private GameObject parentGO;//当前脚本所挂物体
    /// <summary>
    /// Scratch record for the group being built. SetGrid resets it on every call, then
    /// GetParentObjects and GetSubObjects fill it.
    /// </summary>
    private OnObj onObj;//群组类对象实例化
    private Button newLayerButton;//新添面板按钮

    private Button deleteButton;//删除按钮

    /// <summary>
    /// Parent of every group header and group Grid; OnClick walks its children to re-enable
    /// buttons.
    /// </summary>
    private GameObject parentGrid;//场景群组载体

    private GameObject parDataObj;//存储数据的物体

    /// <summary>
    /// The object whose row was last clicked. If it carries a MeshCollider, the next row click
    /// strips that collider and resets the object to layer 0 and "Untagged".
    /// </summary>
    private GameObject deleteObj = null;//删除物体

    /// <summary>
    /// Template cloned into each group's row container.
    /// </summary>
    private GameObject gridObj;//场景群组载体克隆物体

    private GameObject gooObj;//场景物体摄像机载体

    /// <summary>
    /// Template cloned for both group headers and object rows; its LayoutElement width sets the
    /// base row width.
    /// </summary>
    private GameObject contentButtonObj;//群组按钮

    private GameObject contentImageObj;//群组图片

    /// <summary>
    /// Holder under Canvas that receives deleted rows and objects, which are deactivated instead of
    /// destroyed.
    /// </summary>
    private GameObject temporaryDeleteObj;//临时存储删除物体

    /// <summary>
    /// Holds the most recent header or row clone made by GetParentObjects or GetSubObjects.
    /// </summary>
    private GameObject game;//声明布局物体c#

    private GameObject grid;//声明场景载体c#


    /// <summary>
    /// Filter box; Start hooks it to show or hide rows by name.
    /// </summary>
    private InputField findInputField;//查找场景列表输入框

    /// <summary>
    /// The rename field currently open. The rename button sets it, and Update hides and clears it
    /// once focus leaves.
    /// </summary>
    private InputField renameInputField;//重命名输入框

    private ScrollRect scroll;//滑动条

    private Quaternion direction;//用于判断方向
    /// <summary>
    /// One OnObj per group, in creation order; every builder returns this same list after adding to
    /// it.
    /// </summary>
    public List<OnObj> onObjList = new List<OnObj>();//声明场景列表
    /// <summary>
    /// Latch that makes Ctrl+L toggle once per key press. Update clears it after a toggle and sets
    /// it again when Ctrl or L is released.
    /// </summary>
    private bool isState = true;//当前状态

    private ParentObj.ParentObj_data parentData;//场景类的对象实例化

    private List<GameObject> sceneObjList = new List<GameObject>();

    private List<GameObject> contentObjList = new List<GameObject>();

    private List<TemporaryDeleteObj> deleteList = new List<TemporaryDeleteObj>();

    private Dictionary<GameObject, GameObject> sceneDic = new Dictionary<GameObject, GameObject>();

    //记录每个场景名称的出现个数的字典key为场景名 value为出现次数
    private static Dictionary<string, int> th;

    #endregion

    #region 类

    /// <summary>    
    /// 临时删除类   
    /// </summary>   
    public class TemporaryDeleteObj
    {
        /// <summary>
        /// delete fills these before moving things: the moved button and object, each one's former
        /// parent and its sibling index. They are read first because SetParent changes both.
        /// </summary>
        private GameObject thisBut;
        private GameObject thisObj;
        private GameObject butFormerGrrid;
        private int butFormerLocation;
        private GameObject objFormerGrrid;
        private int objFormerLocation;

        public GameObject ThisObj
        {
            set { thisObj = value; }
            get { return thisObj; }
        }
        public GameObject ThisBut
        {
            set { thisBut = value; }
            get { return thisBut; }
        }
        public GameObject ButFormerGrrid
        {
            set { butFormerGrrid = value; }
            get { return butFormerGrrid; }
        }
        public int ButFormerLocation
        {
            set { butFormerLocation = value; }
            get { return butFormerLocation; }
        }
        public GameObject ObjFormerGrrid
        {
            set { objFormerGrrid = value; }
            get { return objFormerGrrid; }
        }
        public int ObjFormerLocation
        {
            set { objFormerLocation = value; }
            get { return objFormerLocation; }
        }
    }

    /// <summary>    
    /// 场景群组类   
    /// </summary>   
    public class OnObj
    {
        /// <summary>
        /// PareObj and ButObj both hold the header button, and GridObj holds the container its rows
        /// sit in. GameObj is the object attached to the header, which is ARUI for the "AR模板" group
        /// and otherwise null. ButList and ButObjList are parallel: index i of ButList is the row
        /// button for the scene object at index i of ButObjList. delete depends on that pairing.
        /// </summary>
        private GameObject gridObj;
        private GameObject butObj;
        private GameObject gameObj;
        private GameObject pareObj;
        private List<GameObject> butList = new List<GameObject>();
        private List<GameObject> butObjList = new List<GameObject>();


        public GameObject GridObj
        {
            set { gridObj = value; }
            get { return gridObj; }
        }
        public GameObject ButObj
        {
            set { butObj = value; }
            get { return butObj; }
        }
        public GameObject GameObj
        {
            set { gameObj = value; }
            get { return gameObj; }
        }
        public GameObject PareObj
        {
            set { pareObj = value; }
            get { return pareObj; }
        }
        public List<GameObject> ButList
        {
            set { butList = value; }
            get { return butList; }
        }
        public List<GameObject> ButObjList
        {
            set { butObjList = value; }
            get { return butObjList; }
        }
    }
    #endregion

    #region 方法
    /// <summary>    
    /// 初始化界面始终执行
    /// </summary>   
    void Awake()
    {
        parentGO = gameObject;//实例化当前脚本所挂物体
        Instance = parentGO.GetComponent<HierarchyUI>();//获取当前脚本
        // Every ParentObj event from now on adds rows to this panel. Release removes the handler.
        ParentObj.ParentObjEvent += ParentObj_ParentObjEvent;//赋值准备工作
        // transform.Find returns null when a path does not match the prefab, and reading
        // .gameObject then throws, so these paths must match the panel's child names exactly.
        parentGrid = parentGO.transform.Find("SceneContent/Mask/ParentGrid").gameObject;//查找场景载体
        gridObj = parentGO.transform.Find("SceneContent/Mask/ParentGrid/Grid").gameObject;//查找场景数据载体
        // The two templates stay under ParentGrid as children, so they also count when ParentGrid
        // children are indexed or walked.
        contentButtonObj = parentGO.transform.Find("SceneContent/Mask/ParentGrid/ContentButton").gameObject;//获取场景按钮模板
        contentImageObj = parentGO.transform.Find("SceneContent/Mask/ParentGrid/ContentImage").gameObject;//获取场景按钮图片模板
        newLayerButton = parentGO.transform.Find("SceneContent/NewLayerButton").GetComponent<Button>();//实例化添加按钮
        deleteButton = parentGO.transform.Find("SceneContent/DeleteButton").GetComponent<Button>();//实例化删除按钮
        // GameObject.Find searches the whole scene and only finds active objects, so the holder
        // must be active when this runs.
        temporaryDeleteObj = GameObject.Find("Canvas/TemporaryDeleteObj");//实例化临时介质
        findInputField = parentGO.transform.Find("SceneContent/FindInputField").GetComponent<InputField>();
        scroll = this.transform.Find("SceneContent/Mask/Image").GetComponent<ScrollRect>();
        // The panel hides itself last. Awake has already run by then, so the lookups and the event
        // subscription remain in place while it is hidden.
        parentGO.SetActive(false);

    }

    /// <summary>    
    /// 删除物体  
    /// </summary>   

    private void delete()
    {
        //当输入不是根节点的时候

        if (lockObj != null && lockObj.name != "初始点" && lockObj.name != "识别图" && lockObj.name != "ARUI")
        {
            // Each group is checked first for a header whose attached object is lockObj, then for
            // a row whose scene object is lockObj. The first match is handled and the method
            // returns, so at most one entry is removed per call.
            for (int i = 0; i < onObjList.Count; i++)
            {
                //场景群组重新判断遍历
                if (onObjList[i].GameObj != null && onObjList[i].GameObj == lockObj)
                {

                    TemporaryDeleteObj textDelete = new TemporaryDeleteObj();
                    textDelete.ThisBut = onObjList[i].ButObj;
                    textDelete.ThisObj = onObjList[i].GameObj;
                    textDelete.ButFormerGrrid = onObjList[i].PareObj;
                    // The sibling indices and parents are read before SetParent below, which would
                    // change them.
                    textDelete.ButFormerLocation = onObjList[i].ButObj.transform.GetSiblingIndex();
                    textDelete.ObjFormerGrrid = onObjList[i].GameObj.transform.parent.gameObject;
                    textDelete.ObjFormerLocation = onObjList[i].GameObj.transform.GetSiblingIndex();

                    // The button and the object move under the holder and are deactivated, so the
                    // scene object is kept alive rather than destroyed.
                    textDelete.ThisBut.transform.SetParent(temporaryDeleteObj.transform);
                    textDelete.ThisObj.transform.SetParent(temporaryDeleteObj.transform);

                    textDelete.ThisBut.SetActive(false);
                    textDelete.ThisObj.SetActive(false);

                    // Destroying the header and its Grid also takes every row still inside that
                    // Grid. RemoveAt inside the for loop skips nothing because the method returns
                    // straight after.
                    Destroy(onObjList[i].PareObj);
                    Destroy(onObjList[i].GridObj);
                    onObjList.RemoveAt(i);
                    TextEditManager.Instance.containerList.Remove(lockObj.GetComponent<TextContainer>());
                    ParentObj.parentObjList.Remove(null);
                    Hitinfo.Instance.DeleteObj();
                    lockObj = null;
                    // Clears the attribute panel so it no longer shows the removed object.
                    AttributeUI.Instance.SetObject(null);

                    return;
                }
                // ButObjList is changed inside this foreach, which is only allowed because the
                // method returns before the enumerator advances; moving on would throw
                // InvalidOperationException.
                foreach (GameObject item in onObjList[i].ButObjList)
                {
                    if (item == lockObj)
                    {
                        TemporaryDeleteObj textDelete = new TemporaryDeleteObj();
                        textDelete.ThisBut = item;
                        // In this branch ThisBut holds the scene object and ThisObj its row
                        // button, found through the shared index of the parallel lists. This is
                        // the reverse of the header branch.
                        textDelete.ThisObj = onObjList[i].ButList[onObjList[i].ButObjList.IndexOf(item)];
                        textDelete.ButFormerGrrid = item.transform.parent.gameObject;
                        textDelete.ButFormerLocation = item.transform.GetSiblingIndex();
                        textDelete.ObjFormerGrrid = onObjList[i].ButList[onObjList[i].ButObjList.IndexOf(item)].transform.parent.gameObject;
                        textDelete.ObjFormerLocation = onObjList[i].ButList[onObjList[i].ButObjList.IndexOf(item)].transform.GetSiblingIndex();

                        textDelete.ThisBut.transform.SetParent(temporaryDeleteObj.transform);
                        textDelete.ThisObj.transform.SetParent(temporaryDeleteObj.transform);

                        textDelete.ThisBut.SetActive(false);
                        textDelete.ThisObj.SetActive(false);
                        // ARCompileUI is told about the removal only when an instance exists.
                        if (null != ARCompileUI.Instance)
                        {
                            ARCompileUI.Instance.Delete(lockObj);
                        }
                        // RemoveAt must run before the Remove on the next line. IndexOf(lockObj)
                        // needs lockObj still in ButObjList; in the other order it would return -1
                        // and RemoveAt would throw.
                        onObjList[i].ButList.RemoveAt(onObjList[i].ButObjList.IndexOf(lockObj));//从物体列表集合中删除

                        onObjList[i].ButObjList.Remove(lockObj);

                        TextEditManager.Instance.containerList.Remove(lockObj.GetComponent<TextContainer>());

                        ParentObj.parentObjList.Remove(null);
                        Hitinfo.Instance.DeleteObj();
                        lockObj = null;
                        AttributeUI.Instance.SetObject(null);
                        return;
                    }
                }

            }
        }
        else
        {
            // With no selection, or with "初始点", "识别图" or "ARUI" selected, nothing is removed and
            // only deleteObj is cleared.
            deleteObj = null;
        }

    }
    /// <summary>    
    /// 在开始时初始化
    /// </summary>   
    void Start()
    {
        // The match is a case-insensitive substring test on each row's name. Empty text gives
        // IndexOf 0 for every name, so clearing the box shows all rows again. Group headers are
        // never hidden.
        findInputField.onValueChanged.AddListener((v) =>
        {
            foreach (var item in onObjList)
            {
                foreach (var but in item.ButList)
                {
                    string name = but.name.ToLower();
                    if (name.IndexOf(findInputField.text.ToLower()) >= 0)
                    {
                        but.SetActive(true);
                    }
                    else
                    {
                        but.SetActive(false);
                    }
                }
            }
        });

        // The Delete key in Update calls the same method, so both paths behave the same way.
        deleteButton.onClick.AddListener(() =>
        {
            delete();//删除函数
        });
    }

    /// <summary>    
    /// 每帧执行
    /// </summary>   
    void Update()
    {
        // Scroll sensitivity is applied to the panel's ScrollRect on every frame.
        StartScript.SetScrollSensitivity(scroll);
        // && binds tighter than ||, so the test reads (RightControl and L) or (LeftControl and L).
        if (Input.GetKey(KeyCode.RightControl) && Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.L))
        {
            // GetKey stays true on every frame the keys are held. The isState latch limits that to
            // one toggle per press.
            if (isState && lockObj != null)
            {
                // Layer 8 becomes 12 with the BoxCollider disabled and a white icon, and 12
                // becomes 8 with it enabled and a grey icon. This matches the row lock button in
                // GetSubObjects. Any other layer is left as is, but the latch is still consumed.
                if (lockObj.layer == 8)
                {
                    lockObj.layer = 12;
                    if (lockObj.GetComponent<BoxCollider>())
                        lockObj.GetComponent<BoxCollider>().enabled = false;
                    lockBut.GetComponent<Image>().color = Color.white;
                }
                else if (lockObj.layer == 12)
                {
                    lockObj.layer = 8;
                    if (lockObj.GetComponent<BoxCollider>())
                        lockObj.GetComponent<BoxCollider>().enabled = true;
                    lockBut.GetComponent<Image>().color = Color.grey;
                }
                isState = false;
            }
        }
        // Releasing any of the three keys rearms the Ctrl+L toggle.
        if (Input.GetKeyUp(KeyCode.RightControl) || Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.L))
        {
            isState = true;
        }
        // GetKeyUp fires on a single frame, so each keystroke deletes at most one entry.
        if (Input.GetKeyUp(KeyCode.Delete))
        {
            delete();
        }
        // The field is hidden only after it has reported focus and then lost it. Testing
        // !isFocused alone would hide it on any frame before focus arrives.
        if (renameInputField != null)
        {
            if (renameInputField.isFocused)
            {
                _isFocused = true;
            }
            if (_isFocused && !renameInputField.isFocused)
            {
                renameInputField.gameObject.SetActive(false);
                renameInputField = null;
                _isFocused = false;
            }
        }

        //当前所选物体一直处于顶层
        foreach (var item in onObjList)
        {
            // Headers whose name contains "AR模板" are forced to sibling 5 with their Grid at 6, and
            // "物体" headers to 3 and 4. Each header therefore sits directly above its own row
            // container, and this is reapplied every frame.
            if (item.ButObj.name.IndexOf("AR模板") >= 0)
            {
                item.ButObj.transform.SetSiblingIndex(5);
                item.GridObj.transform.SetSiblingIndex(6);
            }
            else if (item.ButObj.name.IndexOf("物体") >= 0)
            {
                item.ButObj.transform.SetSiblingIndex(3);
                item.GridObj.transform.SetSiblingIndex(4);
            }
        }

    }
    #region 方法命名


    /// <summary>    
    /// 事件监听
    /// </summary>   
    public void ParentObj_ParentObjEvent(GameObject tagStr)
    {
        // tagStr is the object that raised the event; its tag decides which category GetScene adds
        // from the full list.
        GetScene(ParentObj.objList, parentGrid, contentButtonObj.GetComponent<LayoutElement>().minWidth, tagStr);
    }

    /// <summary>    
    /// 释放（不需要此组件时）
    /// </summary>   
    public void Release()
    {
        // ParentObjEvent is accessed through the type, so the handler stays attached after this
        // component is gone unless Release removes it.
        ParentObj.ParentObjEvent -= ParentObj_ParentObjEvent;
    }

    /// <summary>    
    /// 获取场景
    /// </summary>   
    public void GetScene(List<ParentObj.ParentObj_data> _dataList, GameObject _parentObj, float _minWidth, GameObject tagStr)
    {
        // Only objects on layer 8 or 12 whose tag equals tagStr's tag are added, so one event adds
        // a single category. SetGrid returns early for objects already listed, so walking the
        // whole list again adds no duplicate rows.
        foreach (ParentObj.ParentObj_data item in _dataList)
        {
            // Set for every item, including ones the tag check rejects; only the value left before
            // a SetGrid call becomes a row label.
            _strName = item.GetObj().name;
            if (item.GetObj().layer == 8 || item.GetObj().layer == 12)
            {
                // For example, a "Light" object with a "Light" sender gives sceneType 1. SetGrid
                // then loads the icon "Texture/Scene/Light" and files the row under the "灯光"
                // header.
                switch (item.GetObj().tag)
                {
                    //灯光记录
                    case "Light":
                        if (tagStr.tag == "Light")
                        {
                            sceneType = (int)SceneTypeEnum.Light;
                            onObjList = SetGrid(onObjList, _parentObj, "灯光", item.GetObj(), false);
                        }
                        break;
                    //物体记录
                    case "Obj":
                        if (tagStr.tag == "Obj")
                        {
                            sceneType = (int)SceneTypeEnum.Obj;
                            onObjList = SetGrid(onObjList, _parentObj, "物体", item.GetObj(), false);
                        }
                        break;
                    //贴图记录
                    case "Texture":
                        if (tagStr.tag == "Texture")
                        {
                            sceneType = (int)SceneTypeEnum.TuPian;
                            onObjList = SetGrid(onObjList, _parentObj, "图片", item.GetObj(), false);
                        }
                        break;
                    //文字记录
                    case "txt":
                        if (tagStr.tag == "txt")
                        {
                            sceneType = (int)SceneTypeEnum.WenZi;
                            onObjList = SetGrid(onObjList, _parentObj, "字体", item.GetObj(), false);
                        }
                        break;
                    //视频记录
                    case "avi":
                        if (tagStr.tag == "avi")
                        {
                            sceneType = (int)SceneTypeEnum.Avi;
                            onObjList = SetGrid(onObjList, _parentObj, "视频", item.GetObj(), false);
                        }
                        break;
                    //音频记录
                    case "mp3":
                        if (tagStr.tag == "mp3")
                        {
                            sceneType = (int)SceneTypeEnum.ShengYin;
                            onObjList = SetGrid(onObjList, _parentObj, "音频", item.GetObj(), false);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // VR mode then adds the "晴天" row under "天气", bound to the object at "Canvas/weather".
        // GameObject.Find gives null if that object is missing or inactive, and SetGrid then only
        // makes sure the group exists.
        if (LoginUI.value == "VR")
        {
            sceneType = (int)SceneTypeEnum.Obj;
            _strName = "晴天";//天气名称
            onObjList = SetGrid(onObjList, _parentObj, "天气", GameObject.Find("Canvas/weather"), false);
        }
        else if (LoginUI.value == "AR")
        {
            sceneType = (int)SceneTypeEnum.Obj;
            // With a null object this call only creates the "AR模板" header, with ARUI attached, if
            // it is missing. A row for tagStr follows only when the sender is on layer 5.
            onObjList = SetGrid(onObjList, _parentObj, "AR模板", null, false);
            if (tagStr.layer == 5)
            {
                if (tagStr.name.IndexOf("LinkButton") == 0)
                {
                    // Replace removes every occurrence of the prefix, so "LinkButton3" becomes
                    // "链接按钮3".
                    _strName = "链接按钮" + tagStr.name.Replace("LinkButton", string.Empty);
                }
                else if (tagStr.name.IndexOf("VideoButton") == 0)
                {
                    _strName = "视频按钮" + tagStr.name.Replace("VideoButton", string.Empty);
                }
                else if (tagStr.name.IndexOf("TextButton") == 0)
                {
                    _strName = "图文按钮" + tagStr.name.Replace("TextButton", string.Empty);
                }
                else if (tagStr.name.IndexOf("MusicButton") == 0)
                {
                    _strName = "音频按钮" + tagStr.name.Replace("MusicButton", string.Empty);
                }
                else if (tagStr.name.IndexOf("ContentImage") == 0)
                {
                    _strName = StartScript.SetModifyTheName(tagStr.name);
                }
                else
                {
                    _strName = tagStr.name;
                }
                onObjList = SetGrid(onObjList, _parentObj, "AR模板", tagStr, false);
            }
        }

        // SetParent keeps world scale by default, so clones placed under the panel can end up with
        // a non-unit local scale. This loop resets every header and row to one.
        foreach (var item in onObjList)
        {
            foreach (var items in item.ButList)
            {
                items.transform.localScale = Vector3.one;
            }
            item.ButObj.transform.localScale = Vector3.one;
        }

    }

    /// <summary>    
    /// 获取是否为触发   
    /// </summary>   
    public void GetBool(bool isBo)
    {
        // Only the "灯光" group is touched. For each light object, direct children tagged "Wuti"
        // that have a MeshRenderer have it enabled or disabled to match isBo.
        foreach (var item in onObjList)
        {
            if (item.PareObj.name == "灯光")
            {
                foreach (var items in item.ButObjList)
                {
                    foreach (Transform lit in items.transform)
                    {
                        if (lit.tag == "Wuti" && lit.gameObject.GetComponent<MeshRenderer>())
                        {
                            lit.gameObject.GetComponent<MeshRenderer>().enabled = isBo;
                        }
                    }
                }
            }
        }
    }

    /// <summary>    
    /// 设置场景
    /// </summary>   
    private List<OnObj> SetGrid(List<OnObj> objlist, GameObject _parentGrid, string name, GameObject positionObj, bool isBo)
    {
        List<GameObject> lightChild = new List<GameObject>();
        bool isBool = false;
        // A fresh record replaces the shared field on every call, so a group from an earlier call
        // is never reused unless one of the searches below finds it.
        onObj = new OnObj();
        // If positionObj already sits in some group's ButObjList, the list comes back unchanged,
        // which prevents duplicate rows.
        foreach (OnObj item in objlist)
        {
            foreach (GameObject items in item.ButObjList)
            {
                if (items == positionObj)
                {
                    onObj = item;
                    isBool = true;
                }
            }
        }
        // The icon name is worked out from sceneType before any return; sceneType 9 gives "Obj".
        _textureName = Enum.GetName(typeof(SceneTypeEnum), sceneType);//转换贴图名称
        if (isBool)
        {
            return objlist;
        }
        // The group is found by header name. If several headers share the name, the last one wins.
        foreach (OnObj item in objlist)
        {
            
            if (item.PareObj != null && item.PareObj.name == name)
            {
                onObj=item;
            }
        }
        // A header is created only when none exists and the name is not "初始点" or "识别图".
        if (onObj.PareObj == null && name != "初始点" && name != "识别图")//如果群组条件不符合
        {
            if (name != "AR模板")
            {
                onObj = GetParentObjects(_parentGrid, null, name, onObj, false); //则创建新群组

            }
            else
            {
                // The AR header is bound to ARUI, which its view and header buttons then show,
                // hide and select.
                onObj = GetParentObjects(_parentGrid, GameObject.Find("ARUI"), name, onObj, false); //则创建新群组
            }
        }


        // With an object, GetSubObjects adds the row and stores the group in the list. Without
        // one, the group record is replaced in place if listed and appended if not.
        if (positionObj != null)
        {
            objlist = GetSubObjects(objlist, _parentGrid, name, positionObj, onObj, isBo);
        }

        else if (objlist.IndexOf(onObj) >= 0)
        {
            objlist[objlist.IndexOf(onObj)] = onObj;
        }
        else
        {
            objlist.Add(onObj);
        }


        return objlist;

    }

    /// <summary>    
    /// 获取群组
    /// </summary>   
    private OnObj GetParentObjects(GameObject _parentGrid, GameObject _positionObj, string name, OnObj onObj, bool isBo)
    {
        // These locals are captured by the click handlers below. Each call gets its own copies, so
        // each header's handlers act on that header's own grid, icon and object.
        GameObject repetitionObj = null;
        GameObject repetitionGrid = null;
        GameObject examineButton = null;
        GameObject lockButton = null;
        GameObject lockobj = null;
        // Repeats SetGrid's test. When a header already exists, onObj is returned untouched.
        if (onObj.PareObj == null && name != "初始点" && name != "识别图")//如果群组条件不符合
        {
            #region 场景群组生成
            game = Instantiate(contentButtonObj);//实例化贴图模板
            game.SetActive(true);                                //激活贴图模板
            lockButton = game.transform.Find("LockButton/Image").gameObject;//找到锁的图标
            game.transform.Find("InputField").GetComponent<InputField>().text = name;//更改群组场景名称
            game.transform.Find("InputField").gameObject.SetActive(false);//更改群组场景名称
            // The header label sits further left than a row label (-140.24 against -116.2) because
            // the header hides its icon.
            game.transform.Find("Text").localPosition = new Vector3(-140.24f, 1.87f);
            game.transform.Find("TcpImage").gameObject.SetActive(false);//隐藏按钮前图片
            game.name = name;        //更改场景名称
            grid = Instantiate(gridObj);                                                              //实例化场景数据模板
            grid.name = "Grid";                                                                       //场景数据模板命名

            game.transform.SetParent(_parentGrid.transform);//赋值父物体
            game.transform.localScale = Vector3.one;//按钮比例归一

            grid.transform.SetParent(_parentGrid.transform);//赋值父物体
            grid.transform.localScale = Vector3.one;//数据比例归一
            // Both calls in SetGrid pass isBo false, so a new group's container starts visible,
            // its lock button hidden and its arrow at 0.
            grid.SetActive(!isBo);                  //隐藏数据载体
            repetitionGrid = grid;
            repetitionObj = game;
            examineButton = game.transform.Find("ExamineButton").gameObject;
            // The lock icon colour follows the container's visibility at creation: white when it
            // is active and grey when it is not.
            if (repetitionGrid.activeSelf)
            {
                lockButton.GetComponent<Image>().color = Color.white;
            }
            else
            {
                lockButton.GetComponent<Image>().color = Color.grey;
            }
            if (name == "AR模板")
            {
                examineButton.SetActive(true);
            }
            else
            {
                examineButton.SetActive(false);
            }
            // For a header with an attached object, the view button shows or hides that object
            // together with arBackImage. On showing, it resets the lightCamera.fc camera position,
            // rotation, target and distance, then calls chushihua. The button image switches
            // between ExamineButton1 (shown) and ExamineButton2 (hidden).
            examineButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (_positionObj != null)
                {
                    if (_positionObj.activeSelf)
                    {
                        _positionObj.SetActive(false);
                        UIScene.Instance.arBackImage.SetActive(false);
                        examineButton.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Prefabs/ExamineButton2");

                    }
                    else if (!_positionObj.activeSelf)
                    {
                        _positionObj.SetActive(true);
                        lightCamera.fc.transform.GetComponent<forwardCamera>().pattern = true;
                        lightCamera.fc.transform.position = new Vector3(0f, 2.53608f, -6.27f);
                        lightCamera.fc.transform.rotation = Quaternion.Euler(22f, 0f, 0f);
                        lightCamera.fc.transform.GetComponent<forwardCamera>().target.position = new Vector3(0f, 0f, 0f);
                        lightCamera.fc.transform.GetComponent<forwardCamera>().target.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        lightCamera.fc.transform.GetComponent<forwardCamera>().distance = 6.77f;
                        lightCamera.fc.transform.GetComponent<forwardCamera>().chushihua();
                        UIScene.Instance.arBackImage.SetActive(true);
                        examineButton.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Prefabs/ExamineButton1");
                    }
                }
            });

            game.transform.Find("LockButton").gameObject.SetActive(isBo);

            //隐藏锁
            if (name == "AR模板" || name == "识别图")
            {
                game.transform.Find("LockButton").gameObject.SetActive(false);
            }


            //对此层添加开始、结束按钮事件
            game.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                // The arrow is set from the state before the toggle: 90 degrees when the container
                // is about to close and 0 when it is about to open, so 90 means collapsed.
                if (repetitionGrid.activeSelf)
                {
                    repetitionObj.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 90);
                }
                else
                {
                    repetitionObj.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 0);
                }
                repetitionGrid.SetActive(!repetitionGrid.activeSelf);

                // lockobj is assigned further down, after this listener is added. The closure
                // reads the variable at click time, so it sees that later value.
                if (_positionObj != null && _positionObj.GetComponents<BoxCollider>() != null)
                    lockObj = lockobj;
            });
            // The AR header's expand button starts hidden; GetSubObjects shows it once a row is
            // added to that group.
            if (name == "AR模板")
            {
                game.transform.Find("Button").gameObject.SetActive(false);
            }

            //触发函数
            if (_positionObj != null && _positionObj.GetComponents<BoxCollider>() != null)
            {
                lockobj = _positionObj;
            }
            game.transform.Find("RenameButton").gameObject.SetActive(false);
            // Clicking a header selects its attached object and runs OnClick. Headers without an
            // attached object do nothing.
            game.GetComponent<Button>().onClick.AddListener(delegate ()//赋值
            {
                if (_positionObj != null && _positionObj.GetComponents<BoxCollider>() != null)
                {
                    lockObj = lockobj;
                    OnClick(lockobj);
                }
            });

            // Toggles the attached object's BoxCollider, with a white icon for disabled and grey
            // for enabled, the same colours the row lock button uses.
            game.transform.Find("LockButton").GetComponent<Button>().onClick.AddListener(delegate ()//赋值
            {
                if (lockobj.GetComponent<BoxCollider>().enabled)
                {
                    lockobj.GetComponent<BoxCollider>().enabled = false;
                    lockButton.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    lockobj.GetComponent<BoxCollider>().enabled = true;
                    lockButton.GetComponent<Image>().color = Color.grey;
                }
            });
            #endregion

            if (!isBo)
            {
                // Collapsed is 90 and expanded is 0, matching the expand handler above.
                repetitionObj.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                repetitionObj.transform.Find("Button/Image").localEulerAngles = new Vector3(0, 0, 90);
            }


            //保护图层中层的 父物体
            onObj.PareObj = game;//返回预设物体的预制物体
            onObj.GridObj = grid;//返回预设物体ARUI下预制物体的子物体
            onObj.ButObj = game;//保存按钮
            onObj.GameObj = _positionObj;//保存物体
        }
        return onObj;
    }
    /// <summary>    
    /// 获取子物体内容
    /// </summary>   
    private List<OnObj> GetSubObjects(List<OnObj> objlist, GameObject _parentGrid, string name, GameObject _positionObj, OnObj onObj, bool isBo)
    {

        // Builds one row for _positionObj inside the group in onObj and returns the list with that
        // group stored in it.
        GameObject lockButton = null;
        GameObject examineButton = null;
        GameObject renameInputFieldObj = null;
        #region 物体层预设生成
        game = Instantiate(contentButtonObj);                        //实例化贴图模板
        game.SetActive(true);//激活贴图模板
        // Rows have no expand arrow; only headers do.
        game.transform.Find("Button").gameObject.SetActive(false);
        // Resources.Load returns null for a missing icon, so the row image is then left with no
        // sprite.
        game.transform.Find("TcpImage").GetComponent<Image>()
            .sprite = Resources.Load(sceneIconPath + _textureName, typeof(Sprite)) as Sprite;//更改场景贴图名称
        game.transform.Find("TcpImage").GetComponent<Image>().SetNativeSize();
        game.transform.Find("InputField").GetComponent<InputField>().text = _strName;
        game.transform.Find("InputField").GetComponent<InputField>().interactable = false;
        game.transform.Find("Text").localPosition = new Vector3(-116.2f, 1.87f);
        game.transform.Find("InputField").gameObject.SetActive(false);
        // A row is 15 narrower than its header, so a 300-wide header gives 285-wide rows.
        game.GetComponent<LayoutElement>().minWidth = onObj.PareObj.GetComponent<LayoutElement>().minWidth - 15;//按钮物体层宽度设置

        game.name = _strName;        //更改场景名称 
        lockButton = game.transform.Find("LockButton/Image").gameObject;//找到锁的图标
        examineButton = game.transform.Find("ExamineButton/Image").gameObject;//更改场景名称 
        //InputField输入框修改物体名字
        game.transform.Find("InputField").GetComponent<InputField>().onValueChanged.AddListener((v => {
            foreach (Transform item in _positionObj.transform)
            {
                if (item.name.IndexOf("name:") >= 0)
                {
                    item.gameObject.name = "name:" + v;
                }
            }
        }));
        // Applies the same child naming once at creation, using the row label.
        foreach (Transform item in _positionObj.transform)
        {
            if (item.name.IndexOf("name:") >= 0)
            {
                item.gameObject.name = "name:" + _strName;
            }
        }
        #region 点击查看按钮事件
        //还原详情点击按钮的图片
        if (!_positionObj.activeSelf)
        {
            examineButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Prefabs/ExamineButton2");
        }
        else if (_positionObj.activeSelf)
        {
            examineButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Prefabs/ExamineButton1");
        }
        //设置物体按钮状态
        if (_positionObj.layer == 12)
        {
            lockButton.GetComponent<Image>().color = Color.white;
            PanelLightObjBox(_positionObj, false);
        }
        else if (_positionObj.layer == 8)
        {
            lockButton.GetComponent<Image>().color = Color.grey;
            PanelLightObjBox(_positionObj, true);
        }
        //详情按钮点击事件
        game.transform.Find("ExamineButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (_positionObj.activeSelf)
            {
                _positionObj.SetActive(false);
                examineButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Prefabs/ExamineButton2");

            }
            else if (!_positionObj.activeSelf)
            {
                _positionObj.SetActive(true);
                examineButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Prefabs/ExamineButton1");
            }
        });
        #endregion

        #region 点击锁按钮事件
        // Same 8 and 12 swap as Ctrl+L in Update, except that colliders go through
        // PanelLightObjBox so the panel light's three child lights are covered.
        game.transform.Find("LockButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            //解锁则设置为不可点击的物体，反之亦然
            if (_positionObj.layer == 8)
            {
                _positionObj.layer = 12;
                PanelLightObjBox(_positionObj, false);
                lockButton.GetComponent<Image>().color = Color.white;
            }
            else if (_positionObj.layer == 12)
            {
                _positionObj.layer = 8;
                PanelLightObjBox(_positionObj, true);
                lockButton.GetComponent<Image>().color = Color.grey;
            }
        });
        #endregion

        #region 重命名按钮事件
        renameInputFieldObj = game.transform.Find("InputField").gameObject;
        // Opens and focuses this row's input field and records it in renameInputField, so Update
        // closes it once focus moves elsewhere.
        game.transform.Find("RenameButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            game.GetComponent<Button>().interactable = true;
            renameInputFieldObj.SetActive(true);
            renameInputFieldObj.GetComponent<InputField>().interactable = true;
            //此条订单选择为被点击的物体，并且输入框获得焦点
            renameInputFieldObj.GetComponent<InputField>().Select();
            //获取焦点，用于点击其他地方重置场景
            renameInputField = renameInputFieldObj.GetComponent<InputField>();
        });
        // This second listener renames the scene object itself. The earlier listener on the same
        // field renames its "name:" children, and both run on every change.
        renameInputFieldObj.GetComponent<InputField>().onValueChanged.AddListener(v =>
        {
            _positionObj.name = v;
        });
        #endregion

        #region 物体按钮点击事件
        // The "晴天" weather row gets no selection handler.
        if (game.name != "晴天")
        {
            //添加点击事件并设置点击物体层为绿色
            game.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Before selecting, the previous object loses the MeshCollider, layer and tag
                // added below, unless the newly clicked object has a VideoModel.
                if (deleteObj != null && deleteObj.GetComponent<MeshCollider>() != null && _positionObj.GetComponent<VideoModel>() == null)
                {
                    deleteObj.layer = 0;
                    deleteObj.tag = "Untagged";
                    Destroy(deleteObj.GetComponent<MeshCollider>());
                }

                // Root objects and video objects are never recorded for that cleanup.
                if (_positionObj.name != "初始点" && _positionObj.name != "识别图" && _positionObj.GetComponent<VideoModel>() == null)
                {
                    deleteObj = _positionObj;
                }
                lockObj = _positionObj;
                lockBut = lockButton;

                // A layer 0 object becomes layer BeiJing + 3, that is 5 + 3 = 8, is tagged "Obj"
                // and gets a MeshCollider. The cleanup above undoes this when another row is
                // clicked.
                if (_positionObj.layer == 0)
                {
                    _positionObj.layer = (int)SceneTypeEnum.BeiJing + 3;//设置物体为激活状态
                    _positionObj.tag = "Obj";
                    _positionObj.AddComponent<MeshCollider>();//为被点击的物体添加检测器
                }
                // Only layer 8 (including an object just changed to it) or layer 5 runs OnClick. A
                // locked object on layer 12 becomes the selection but gets no camera move.
                if (_positionObj.layer == 8 || _positionObj.layer == 5)
                {
                    OnClick(_positionObj);//执行鼠标点击函数
                }
            });
        }
        else
        {
            //如果为晴天则无法点击
            lockButton.SetActive(false);
            game.transform.Find("RenameButton").gameObject.SetActive(false);
            // Clicking the weather row only resets the object's scale to one.
            game.GetComponent<Button>().onClick.AddListener(() =>
            {
                _positionObj.transform.localScale = Vector3.one;
            });
        }
        #endregion

        #region 最顶层的子物体设置
        //将初始点和识别图设置为根节点
        if (game.name == "初始点" || game.name == "识别图")
        {
            game.transform.Find("RenameButton").gameObject.SetActive(false);
            game.transform.SetParent(_parentGrid.transform);
            game.transform.SetSiblingIndex(0);
        }
        //防止物体被锁定
        if (name == "AR模板" || game.name == "识别图")
        {
            game.transform.Find("LockButton").gameObject.SetActive(false);
        }
        // Shows the AR header's expand button, which was hidden when the header was created.
        if (name == "AR模板")
        {
            onObj.PareObj.transform.Find("Button").gameObject.SetActive(true);
        }

        #endregion
        //更改物体比例
        game.transform.localScale = new Vector3(1, 1, 1);
        #endregion

        // Adding to both lists in the same step keeps the index pairing that delete relies on.
        onObj.ButList.Add(game);//添加预设物体到群组
        onObj.ButObjList.Add(_positionObj);//添加物体到群组
        // IndexOf compares references, so a group built in this call is appended and an existing
        // one is written back in place.
        if (objlist.IndexOf(onObj) >= 0)
        {
            objlist[objlist.IndexOf(onObj)] = onObj;
        }
        else
        {
            objlist.Add(onObj);
        }
        // With isBo true the group container is shown and the row is not moved into it here.
        // Otherwise the row joins the container unless it is a root row.
        if (isBo)
        {
            onObj.GridObj.SetActive(true);
        }
        else
        {
            if (game.name != "初始点" && game.name != "识别图")
                game.transform.SetParent(onObj.GridObj.transform);//群组下的子物体实例化载体
        }
        //将场景按钮另寻处理
        if (_positionObj.layer == 5 && game.name.IndexOf("图文内容") < 0)
        {
            examineButton.transform.parent.gameObject.SetActive(false);
        }
        // Puts ParentGrid's anchored position back at zero, returning the list to its starting
        // scroll position after each added row.
        _parentGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, 0);

        return objlist;
    }

    /// <summary>    
    /// 获取物体
    /// </summary>   
    private void GetObjTransform(List<OnObj> objlist, GameObject _parentObj, string name, GameObject positionObj, OnObj onObj)
    {
        // For each direct child without a MeshRenderer whose name has none of the "needsave:",
        // "model:", "uuid:", "synchro:" or "name:" markers, SetGrid is called with the child's
        // name as group name and isBo true. Children with a MeshRenderer only set the next row
        // label.
        foreach (Transform item in positionObj.transform)
        {
            if (item.GetComponent<MeshRenderer>() == null)
            {
                if (item.name.IndexOf("needsave:") < 0 && item.name.IndexOf("model:") < 0 && item.name.IndexOf("uuid:") < 0 && item.name.IndexOf("synchro:") < 0 && item.name.IndexOf("name:") < 0)
                {
                    objlist = SetGrid(objlist, _parentObj, item.name, item.gameObject, true);//递归调用
                }
            }
            else
            {
                _strName = item.name;
            }
        }
    }

    public void PanelLightObjBox(GameObject positionObj, bool isBo)
    {
        // An object whose name equals the "PanelLightObj" attribute has its DirectionalLight,
        // PointLight and SpotLight children's BoxColliders switched. Any other object has its own
        // BoxCollider switched, if it has one.
        if (positionObj.name == GetExml.GetAttribute("PanelLightObj"))
        {
            if (positionObj.transform.Find("DirectionalLight").GetComponent<BoxCollider>())
                positionObj.transform.Find("DirectionalLight").GetComponent<BoxCollider>().enabled = isBo;
            if (positionObj.transform.Find("PointLight").GetComponent<BoxCollider>())
                positionObj.transform.Find("PointLight").GetComponent<BoxCollider>().enabled = isBo;
            if (positionObj.transform.Find("SpotLight").GetComponent<BoxCollider>())
                positionObj.transform.Find("SpotLight").GetComponent<BoxCollider>().enabled = isBo;
        }
        else
        {
            if (positionObj.GetComponent<BoxCollider>())
                positionObj.GetComponent<BoxCollider>().enabled = isBo;
        }
    }
    /// <summary>    
    /// 点击事件
    /// </summary>   
    public void OnClick(GameObject _positionObj)
    {

        //判断是否为物体按钮
        foreach (Transform item in parentGrid.transform)
        {
            // First makes every root row button and every row button inside the group containers
            // interactable again, looking one nested "Grid" level deeper as well.
            if (item.name == "初始点" || item.name == "识别图" || item.name == "AR模板")
            {
                if (item.GetComponent<Button>() != null)
                {
                    item.GetComponent<Button>().interactable = true;
                }
            }
            if (item.name == "Grid")
            {
                foreach (Transform child in item.transform)
                {
                    if (child.name == "Grid")
                    {
                        foreach (Transform grandson in child.transform)
                        {
                            if (grandson.GetComponent<Button>() != null)
                            {
                                grandson.GetComponent<Button>().interactable = true;
                            }
                        }
                    }
                    if (child.GetComponent<Button>() != null)
                    {
                        child.GetComponent<Button>().interactable = true;
                    }
                }
            }
        }
        // In non-AR mode the active cameras move to the object. For example, an object at (3, 0,
        // -2) puts the top camera at (3, 20, -2).
        if (LoginUI.value != "AR")
        {
            //上帝相机的转移
            if (Hitinfo.Instance.mainCamera.activeSelf)
            {
                Hitinfo.Instance.mainCamera.transform.position = new Vector3(_positionObj.transform.position.x, 20, _positionObj.transform.position.z);
            }
            //第一人称相机的转移
            if (Hitinfo.Instance.forwardCamera.activeSelf)
            {
                // The forward camera is given the BoxCollider size when there is one, and the
                // object's local scale otherwise.
                if (_positionObj.GetComponent<BoxCollider>() != null)
                {
                    Hitinfo.Instance.forwardCamera.GetComponent<forwardCamera>().Location(_positionObj.transform.position, _positionObj.GetComponent<BoxCollider>().size);
                }
                else
                {
                    Hitinfo.Instance.forwardCamera.GetComponent<forwardCamera>().Location(_positionObj.transform.position, _positionObj.transform.localScale);
                }
            }
        }

        //为物体执行射线方法
        if (_positionObj.name != GetExml.GetAttribute("PanelLightObj"))//若物体不为PanelLightObj
        {
            if (_positionObj.tag == "Untagged" && _positionObj.layer == 5)
            {
                ARHitinfo.Instance.GetButtonObj(_positionObj, _positionObj.activeSelf);
            }
            else
            {
                Hitinfo.Instance.GetTransform(_positionObj, true);          //创建基类Hitinfo对象引用GetTransform()函数
            }
        }
        else
        {
            foreach (Transform item in _positionObj.transform)
            {
                if (item.tag == "Wuti" && item.gameObject.activeSelf)
                {
                    Hitinfo.Instance.GetTransform(item.gameObject, true);//创建基类Hitinfo对象引用GetTransform()函数
                }
            }
        }
    }
    #endregion
    #endregion
}
