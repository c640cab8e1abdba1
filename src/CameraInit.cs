/*
 * Creates the starting-point object: Init clones the createObj prefab, marks it with hidden
 * metadata children through SetObj, hands it to ParentObj.SetParent and only then moves it and
 * switches its renderer and colliders on. Awake must run first so Instance is set, and
 * ParentObj.Instance must already exist when Init is called.
 */
using UnityEngine;

/// <summary>
/// 相机初始化
/// </summary>
public class CameraInit : MonoBehaviour
{

    public GameObject createObj;
    public static CameraInit Instance;
    // Use this for initialization
    GameObject parentGO;
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = GetComponent<CameraInit>();
    }
    void Start()
    {
    }

    public void Init()
    {
        GameObject currCreateObj = Instantiate(createObj);
        currCreateObj.name = "初始点";
        currCreateObj.layer = 8;
        currCreateObj.tag = "Obj";
        SetObj(currCreateObj, "model", "sxj01.obj");
        //自己初始化这些属性
        SetObj(currCreateObj, "needsave", "true");
        SetObj(currCreateObj, "uuid", "初始点");
        SetObj(currCreateObj, "synchro", "false");
        //自己初始化这些属性
        SetObj(currCreateObj, "name", "初始点");
        // SetParent raises ParentObjEvent before the position below is set, so listeners see the
        // clone at its prefab position. The metadata children are already attached, so they appear
        // in the tree ParentObj rebuilds.
        ParentObj.Instance.SetParent(GameObject.Find("ParentObj"), currCreateObj);
        currCreateObj.transform.position = new Vector3(0f, 1.2f, 0f);
       currCreateObj.GetComponent<MeshRenderer>().enabled = true;
        if (currCreateObj.GetComponent<BoxCollider>())
        {
            currCreateObj.GetComponent<BoxCollider>().enabled = true;
        }
        if (currCreateObj.GetComponent<MeshCollider>())
        {
            currCreateObj.GetComponent<MeshCollider>().enabled = true;
        }
    }
    /// <summary>
    /// 新建物体，赋予名称，存储新建物体的名称与信息
    /// </summary>
    /// <param name="fileObj">被操控的物体</param>
    /// <param name="field">物体的字段</param>
    /// <param name="value">物体对应的值</param>
    void SetObj(GameObject fileObj, string field, string value)
    {
        // Each pair lives only in the name of an inactive, empty child, for example uuid:初始点.
        GameObject childObj = new GameObject();
        childObj.name = field + ":" + value;
        childObj.transform.SetParent(fileObj.transform);
        childObj.SetActive(false);
    }
    void Update()
    {

    }
}
