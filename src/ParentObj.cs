/*
 * Keeps a tree snapshot of everything under this GameObject and notifies listeners when an object
 * is added. SetParent attaches an object, may add an MCamera to it, then calls OnNumChanged, which
 * rebuilds the tree with SetTransform and raises ParentObjEvent. objList holds the root node's
 * child list. Instance, objList, parentObjList and the event are static, so all instances share
 * them and the last Awake sets Instance.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 场景物体
/// </summary>
public class ParentObj : MonoBehaviour
{

    public delegate void ParentObjEventHandler(GameObject changedObj);
    public static event ParentObjEventHandler ParentObjEvent;
    public Camera m_Camera;
    public Camera f_Camera;
    GameObject parentGO;
    public ParentObj_data obj_data;
    public static ParentObj Instance;    
    // Use this for initialization
    void Awake()
    {
        parentGO = this.gameObject;
        // Builds the first snapshot in Awake, so objList is filled even if no listener ever
        // subscribes.
        obj_data = this.SetTransform(this.gameObject);
        Instance = GetComponent<ParentObj>();
        objList = obj_data.GetData();
    }
    public static List<ParentObj_data> objList = new List<ParentObj_data>();
    void Start()
    {
        GetObjList(objList);//获取场景
    }
    public static List<GameObject> parentObjList=new List<GameObject>();
    public void GetObjList(List<ParentObj_data> _dataList)
    {
        // Walks the tree depth first, descending only into nodes whose child list is not null;
        // leaves carry null.
        foreach (var data in _dataList)
        {
            if (data.GetData() != null)
            {
                GetObjList(data.GetData());
            }
        }

    }
    #region 物体数量改变
    public void OnNumChanged(GameObject changedObj)
    {
        // The snapshot is rebuilt only when someone listens; with no subscriber, objList keeps its
        // older contents and only a log line is written.
        if (null != ParentObjEvent)
        {
            obj_data = this.SetTransform(this.gameObject);
            objList = obj_data.GetData();
            ParentObjEvent(changedObj);
        }
        else
        {
            Debug.Log("没有");
        }
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 设置物体的父类
    /// </summary>
    /// <param name="parentObj">父物体</param>
    /// <param name="obj">物体</param>
    public void SetParent(GameObject parentObj, GameObject obj)
    {
        #region 根据需要设定父类
        if (parentObj == null)
        {
          
            obj.transform.SetParent(this.gameObject.transform);
        }
        if (parentObj != null)
        {
            obj.transform.SetParent(parentObj.transform);
        }
        #endregion
        // Only an object whose name equals the value GetExml returns for PanelLightObj, and that
        // has neither a BoxCollider nor an MCamera, gets an MCamera wired to both cameras; the
        // MCamera check stops repeated calls from adding a second one.
        if (obj.name == GetExml.GetAttribute("PanelLightObj"))
        {
            if (!obj.GetComponent<BoxCollider>())
            {
                if (!obj.GetComponent<MCamera>())
                {
                    obj.AddComponent<MCamera>();
                    obj.GetComponent<MCamera>().m_Camera = m_Camera;
                    obj.GetComponent<MCamera>().f_Camera = f_Camera;
                    obj.GetComponent<MCamera>().enabled = true;
                }
            }
        }
        // Only objects placed directly under this object are recorded, and a second call with the
        // same object adds it again.
        if (parentObj== null)
        {
            parentObjList.Add(obj);//添加list
        }
        OnNumChanged(obj);//构造父物体对象，获取父物体物品
    }
    //获取需要存储的物体
    public ParentObj_data SetTransform(GameObject _gameObj)
    {
        ParentObj_data obj;
        List<ParentObj_data> _objList = new List<ParentObj_data>();
        // The foreach visits direct children only, and recursion handles depth. Example: A with
        // child A1 plus a childless B gives root{A{A1:null}, B:null}. The root always gets a list,
        // which is empty when it has no children.
        foreach (Transform childGO in _gameObj.transform)
        {
            obj = new ParentObj_data();
            if (childGO.childCount >= 1)
            {
                obj.SetObj(childGO.gameObject);
                _objList.Add(SetTransform(childGO.gameObject));
            }
            else
            {
                obj.SetObj(childGO.gameObject);
                obj.SetData(null);
                _objList.Add(obj);
            }
        }
        obj = new ParentObj_data();
        obj.SetObj(_gameObj);
        obj.SetData(_objList);
        return obj;
    }
    /// <summary>
    /// 实时获取的父物体
    /// </summary>
    public class ParentObj_data
    {
        private GameObject game;
        /// <summary>
        /// Null for a leaf and a list for a node with children, so callers must check for null
        /// before iterating.
        /// </summary>
        private List<ParentObj_data> parentobj_data;
        int layerInt;

        public ParentObj_data()
        {

        }
        /// <summary>
        /// 设置物体
        /// </summary>
        /// <param name="_game"></param>
        public void SetObj(GameObject _game)
        {
            game = _game;
        }
        /// <summary>
        /// 设置子物体
        /// </summary>
        /// <param name="_obj"></param>
        public void SetData(List<ParentObj_data> _obj)
        {
            parentobj_data = _obj;
        }
        /// <summary>
        /// 返回当前物体
        /// </summary>
        /// <returns></returns>
        public GameObject GetObj()
        {
            return game;
        }
        /// <summary>
        /// 返回子物体数据
        /// </summary>
        /// <returns></returns>
        public List<ParentObj_data> GetData()
        {
            return parentobj_data;
        }
    }
}
