/*
 * Sets up a video surface: Start derives a file path under the Avi folder from the object's name,
 * swaps a box collider for a mesh collider and replaces a Standard shader. SetVideo then copies
 * the mesh and collider shape from the VideoManager template that matches shape.
 */
using UnityEngine;

public class VideoModel : MonoBehaviour {


    public string id;

    /// <summary>
    /// 视频地址
    /// </summary>
    public string url;
    /// <summary>
    /// 形状
    /// </summary>
    public VideoShapeType shape;
    /// <summary>
    /// 是否循环播放
    /// </summary>
    public bool isLoop;

    /// <summary>
    /// 开始播放触发
    /// </summary>
    public VideoTriggerType trigger;
    /// <summary>
    /// 关联ID
    /// </summary>
    public string relationObjectID;

    public bool isOpen;

    void Awake()
    {
    }

    void Start()
    {
        // IndexOf must be above zero, so a name lacking ".mp4", or starting with it, gets the
        // default file; for example "clip.mp4" gives index 4 and url btn_path + "Avi/clip.mp4".
        if (this.name .IndexOf(".mp4")>0)
        {
            this.url = all_project.btn_path + "Avi/" + this.name;
        }
        else
        {
            this.url = all_project.btn_path + "Avi/示例视频.mp4";
        }
        if (null != this.GetComponent<BoxCollider>())
        {
            Destroy(this.GetComponent<BoxCollider>());
            // SetVideo assigns sharedMesh on a MeshCollider, which this step supplies when a box
            // collider was present.
            this.gameObject.AddComponent<MeshCollider>();
        }
        // Reading materials gives this renderer its own copies, so the shader change touches only
        // this object.
        if (GetComponent<MeshRenderer>().materials[0].shader.name == "Standard")
        {
            GetComponent<MeshRenderer>().materials[0].shader = Shader.Find("Standard (Specular setup)2");
        }

    }

    /// <summary>
    /// 设置形状
    /// </summary>
    public void SetVideo()
    {
        GameObject obj = GetAssetBundle.Instance.GetObjName("Manager");
        obj.name = "Manager";
        // A shape outside these three cases leaves the mesh and collider unchanged.
        switch (this.shape)
        {
            case VideoShapeType.Plane:
                this.gameObject.GetComponent<MeshFilter>().mesh = VideoManager.Instance.planeObject.GetComponent<MeshFilter>().mesh;
                this.gameObject.GetComponent<MeshCollider>().sharedMesh = VideoManager.Instance.planeObject.GetComponent<MeshCollider>().sharedMesh;
                break;
            case VideoShapeType.Sphere:
                this.gameObject.GetComponent<MeshFilter>().mesh = VideoManager.Instance.sphereObject.GetComponent<MeshFilter>().mesh;
                this.gameObject.GetComponent<MeshCollider>().sharedMesh = VideoManager.Instance.sphereObject.GetComponent<MeshCollider>().sharedMesh;
                break;
            case VideoShapeType.Cube:
                this.gameObject.GetComponent<MeshFilter>().mesh = VideoManager.Instance.cubeObject.GetComponent<MeshFilter>().mesh;
                this.gameObject.GetComponent<MeshCollider>().sharedMesh = VideoManager.Instance.cubeObject.GetComponent<MeshCollider>().sharedMesh;
                break;
        }
    }
}
