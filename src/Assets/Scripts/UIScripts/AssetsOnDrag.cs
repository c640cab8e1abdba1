/*
 * Lets the user drag an asset item from the UI into the 3D scene. On pointer down, a floating icon
 * is created under the Canvas. While dragging, the icon follows the mouse and a ray from
 * mainCamera records where it last hit a "Terrain"-tagged collider. On pointer up, if a terrain
 * point was recorded and the cursor is inside the active camera's viewport, CreateObj places the
 * asset 0.1 units above that point. The sentinel (-1.1, -1.1, -1.1) in mouseMove means "no terrain
 * hit yet". forwardCamera.dianji is cleared when the drag starts and set back to true on every
 * pointer-up path. CreateObj either builds a new object through the OBJ loader or clones a
 * template found under "ParentObjcopy", rebuilding its collider and writing its save metadata.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AssetsOnDrag : MonoBehaviour, IPointerDownHandler, IDragHandler,IPointerUpHandler
{
    #region 属性

    /// <summary>
    /// 12层类型
    /// </summary>
    public enum EnumObjLayer
    {
        /// <summary>
        /// Layer 8 is assigned to every object CreateObj produces.
        /// </summary>
        transform = 8
    }

    private Texture2D _texture;

    /// <summary>
    /// 赋值Layer中创建的Material
    /// </summary>
    public Texture texture;

    /// <summary>
    /// 拥有12层的父物体的的全局属性
    /// </summary>
    GameObject transformObj;

    /// <summary>
    /// 本地模型文件名
    /// </summary>
   public string name;

    /// <summary>
    /// 模型的文件名（服务器）
    /// </summary>
    public string objName;

    /// <summary>
    /// IP的模型名称
    /// </summary>
    public string objIP;

    public string objTexture;

    List<GameObject> lightObjList;

    private const string tagString = "Terrain";

    /// <summary>
    /// 动态的Camera
    /// </summary>
    public static Camera mainCamera;

    GameObject canvasObj;   
    GameObject prefabObj;
    GameObject prefabLightObj;
    GameObject lightObj;

    MainLightUI prefabLight;


    Ray ray;
    RaycastHit hitInfo;

    Vector3 mouseMove;

    GameObject gameObj;
    #endregion

    void Awake()
    {
        canvasObj = GameObject.Find("Canvas");
        transformObj = GameObject.Find("transform");
        // Sentinel value meaning no terrain point has been recorded; OnPointerUp compares against
        // it component by component.
        mouseMove = new Vector3(-1.1f, -1.1f, -1.1f);
        // One texture per component, reused for every drag; LoadImage resizes it and replaces its
        // contents each time.
        _texture = new Texture2D(4, 4);
    }

    void Start () {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (prefabObj != null)
        {
            prefabObj.transform.position = Input.mousePosition;
        }

        if (mainCamera != null)
        {
            ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo))
            {
                gameObj = hitInfo.collider.gameObject;
                // Hits on objects with other tags leave mouseMove at its previous value.
                if (gameObj.tag == AssetsOnDrag.tagString)
                {
                    mouseMove = hitInfo.point;
                }
              
            }
        }
    }

    #region 按下和返回时的操作

    public void OnPointerDown(PointerEventData eventData)
    {
        // new GameObject() is named "New Game Object" by default, so this blocks starting a second
        // icon while one from any drag still exists under the Canvas.
        if (null == GameObject.Find("Canvas/New Game Object"))
        {
            if (mainCamera != null && mainCamera.gameObject.activeSelf)
            {
                prefabObj = new GameObject();
                prefabObj.AddComponent<Image>();
                if (objTexture != string.Empty)
                {
                    // ReadPng reads the whole file into memory for LoadImage; a missing file makes
                    // FileStream throw before the sprite is set.
                    _texture.LoadImage(ReadPng(objTexture));
                    prefabObj.GetComponent<Image>().sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), Vector2.zero);
                }

                prefabObj.transform.SetParent(canvasObj.transform);
                prefabObj.transform.localPosition = this.transform.localPosition;
                prefabObj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                // Cleared here and set back to true in OnPointerUp, including on the
                // cancelled-drop paths.
                forwardCamera.dianji = false;
                ProjectUI.Instance.SetDeleteObj(this.gameObject);
            }
        }
    }


    /// <summary>
    /// Reads the full file length with a single Read call into a buffer of exactly that size.
    /// </summary>
    private byte[] ReadPng(string path)
    {
        //创建文件读取流
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        //读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        return bytes;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (prefabObj != null)
        {
            prefabObj.transform.localScale = new Vector3(1, 1, 1);
            // Any component differing from the sentinel means the drag hit terrain at least once.
            if (mouseMove.x != -1.1f || mouseMove.y != -1.1f || mouseMove.z != -1.1f)
            {
                // Viewport coordinates run from 0 to 1 across the camera's rect. For example, x =
                // 1.2 means the cursor was to the right of the view, so the icon is destroyed and
                // nothing is created. IsTopCamera decides whether the top or the front camera is
                // checked.
                if (lightCamera.IsTopCamera)
                {
                    Vector3 cameraPosition = lightCamera.tc.transform.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
                    Debug.Log(cameraPosition);
                    if (cameraPosition.x < 0.0f || cameraPosition.x >= 1f || cameraPosition.y < 0.0f || cameraPosition.y >= 1f)
                    {
                        Destroy(prefabObj);
                        forwardCamera.dianji = true;
                        return;
                    }
                }
                else
                {
                    Vector3 cameraPosition = lightCamera.fc.transform.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
                    if (cameraPosition.x < 0.0f || cameraPosition.x >= 1f || cameraPosition.y < 0.0f || cameraPosition.y >= 1f)
                    {
                        Destroy(prefabObj);
                        forwardCamera.dianji = true;
                        return;
                    }
                }
                // The drop is lifted 0.1 units above the terrain hit point.
                Vector3 newPosition = new Vector3(mouseMove.x, mouseMove.y + 0.1f, mouseMove.z);
                GameObject cloneObj = CreateObj(newPosition);

                // Reset after a successful drop, so the next drag must hit terrain again.
                mouseMove = new Vector3(-1.1f, -1.1f, -1.1f);
                if (texture != null)
                {
                    // The assigned texture replaces the main texture of the clone's first
                    // material; this requires a MeshRenderer on the returned object.
                    cloneObj.GetComponent<MeshRenderer>().materials[0].mainTexture = texture;
                }
            }
            // The floating icon is removed whether or not an object was created.
            Destroy(prefabObj);
            
        }

        forwardCamera.dianji = true;
    }

    #endregion
    public GameObject CreateObj(Vector3 now_postion)
    {
        lightObjList = new List<GameObject>();
        GameObject prefabObj = null;

        GameObject childObj = null;
        // Looks for a template named objName under "ParentObjcopy"; that object must exist, or the
        // chained call throws.
        if(GameObject.Find("ParentObjcopy").transform.FindChild(objName))
        {
            prefabObj = GameObject.Find("ParentObjcopy").transform.FindChild(objName).gameObject;
        }
        if (prefabObj == null)
        {
            prefabObj = new GameObject();
            prefabObj.name = name;

            if (texture == null)
            {
                // IndexOf >= 1 needs the extension after at least one character: "song.mp3" gives
                // index 4 and is tagged "mp3", while ".mp3" alone gives 0 and falls through.
                if (objName.IndexOf(".mp3") >= 1)
                {
                    prefabObj.tag = "mp3";
                    prefabObj.AddComponent<MusicPlayer>().path = name;
                }
                else if (objName.IndexOf(".avi") >= 1)
                {
                    prefabObj.tag = "avi";
                }
                else
                {
                    prefabObj.tag = "Obj";
                }
            }
            else
            {
                prefabObj.tag = "Texture";
            }


            // Without a template, the OBJ component loads from objIP and positions the result at
            // now_postion through go_create.
            prefabObj.AddComponent<OBJ>().objPath = objIP;

            prefabObj.GetComponent<OBJ>().tem_position = now_postion;
            prefabObj.GetComponent<OBJ>().go_create();



            prefabObj.layer = (int)EnumObjLayer.transform;
            ParentObj.Instance.SetParent(null, prefabObj);

        }
        else
        {
            //生成物体
            childObj = GameObject.Instantiate(prefabObj);
            childObj.name = name;

            if (texture == null)
            {
                if (objName.IndexOf(".mp3") > 1)
                {
                    childObj.tag = "mp3";
                    childObj.GetComponent<MusicPlayer>().path = name;
                }
                else if (objName.IndexOf(".avi") >= 1)
                {
                    childObj.tag = "avi";
                }
                else
                {
                    childObj.tag = "Obj";
                }
            }
            else
            {
                childObj.tag = "Texture";
                // Each textured clone takes the texture's current name, and then "_textured" is
                // appended. For example, a texture named "wood" gives the clone "wood" and renames
                // the texture "wood_textured", so the next clone becomes "wood_textured".
                childObj.name = texture.name;
                texture.name += "_textured";
            }
            // Re-enables colliders and mesh renderers on the clone and all of its descendants.
            loop_obj(childObj, true);

            // The transform is saved and reset to identity, so renderer bounds are measured
            // without rotation or scale; the saved values are restored after the collider is
            // built.
            Transform vtransform = childObj.transform;
            childObj.transform.localPosition = now_postion;
            Vector3 tPosition = vtransform.position;
            Quaternion tRotation = vtransform.rotation;
            Vector3 tScale = vtransform.localScale;
            vtransform.position = Vector3.zero;
            vtransform.rotation = Quaternion.Euler(Vector3.zero);
            vtransform.localScale = Vector3.one;

            // DestroyImmediate removes the old colliders at once, before the new BoxCollider is
            // added, so only the rebuilt box remains.
            Collider[] cs = vtransform.GetComponentsInChildren<Collider>();
            foreach (var c in cs)
            {
                DestroyImmediate(c);
            }

            var center = Vector3.zero;
            var mfs = vtransform.GetComponentsInChildren<Renderer>();
            if (mfs.Length > 0)
            {
                foreach (var mf in mfs)
                    center += mf.bounds.center;

                // The summed centers are divided by the child count, not by the renderer count.
                // For example, three renderers under two children give sum/2. With no children,
                // the center falls back to the origin.
                if (vtransform.childCount != 0)
                    center /= vtransform.childCount;
                else
                    center = Vector3.zero;
                // The bounds start as a zero-size box at that center and grow to enclose every
                // renderer, so the result also contains the starting point.
                var chilbounds = new Bounds(center, Vector3.zero);
                foreach (var mf in mfs)
                {
                    chilbounds.Encapsulate(mf.bounds);
                }
                BoxCollider boxcoll = vtransform.gameObject.AddComponent<BoxCollider>();
                // The position is zero at this step, so the box center equals the bounds center.
                boxcoll.center = chilbounds.center - vtransform.position;
                boxcoll.size = chilbounds.size;
            }
            else
            {
                // With no renderers, GetComponent<Renderer> also finds none, so the box keeps its
                // default size.
                BoxCollider bc = vtransform.gameObject.AddComponent<BoxCollider>();
                if (vtransform.gameObject.GetComponent<Renderer>() != null)
                {
                    bc.center = vtransform.gameObject.GetComponent<Renderer>().bounds.center;
                    bc.size = vtransform.gameObject.GetComponent<Renderer>().bounds.size;
                }
            }
            vtransform.position = tPosition;
            vtransform.rotation = tRotation;
            vtransform.localScale = tScale;
            // Save metadata for the clone: a fresh uuid, the source model name and the display
            // name.
            StartScript.insert_value(childObj, "needsave", "true");
            StartScript.insert_value(childObj, "model", objName);
            StartScript.insert_value(childObj, "uuid", System.Guid.NewGuid().ToString());
            StartScript.insert_value(childObj, "synchro", "false");
            StartScript.insert_value(childObj, "name", name);
            childObj.layer = (int)EnumObjLayer.transform;
            ParentObj.Instance.SetParent(null, childObj);

            return childObj;
        }
        prefabObj.transform.localScale = new Vector3(1, 1, 1);


        return prefabObj;
    }

    /// <summary>
    /// Sets enabled on mesh, box and capsule colliders and on mesh renderers, for the object and
    /// recursively for all descendants; direct children are set both in the loop and in their own
    /// recursive call, with the same result.
    /// </summary>
    public void loop_obj(GameObject ob, bool value)
    {
        if (ob.transform.GetComponent<MeshCollider>())
        {
            ob.transform.GetComponent<MeshCollider>().enabled = value;
        }
        if (ob.transform.GetComponent<BoxCollider>())
        {
            ob.transform.GetComponent<BoxCollider>().enabled = value;
        }
        if (ob.transform.GetComponent<CapsuleCollider>())
        {
            ob.transform.GetComponent<CapsuleCollider>().enabled = value;
        }
        if (ob.transform.GetComponent<MeshRenderer>())
        {
            ob.transform.GetComponent<MeshRenderer>().enabled = value;
        }
        for (int i = 0; i < ob.transform.childCount; i++)
        {
            if (ob.transform.GetChild(i).GetComponent<MeshCollider>())
            {
                ob.transform.GetChild(i).GetComponent<MeshCollider>().enabled = value;
            }
            if (ob.transform.GetChild(i).GetComponent<BoxCollider>())
            {
                ob.transform.GetChild(i).GetComponent<BoxCollider>().enabled = value;
            }
            if (ob.transform.GetChild(i).GetComponent<CapsuleCollider>())
            {
                ob.transform.GetChild(i).GetComponent<CapsuleCollider>().enabled = value;
            }
            if (ob.transform.GetChild(i).GetComponent<MeshRenderer>())
            {
                ob.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = value;
            }
            loop_obj(ob.transform.GetChild(i).gameObject, value);
        }
    }
}
