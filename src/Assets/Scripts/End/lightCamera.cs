/*
 * Keeps the scene's three cameras in static fields that other code uses. When the view switches,
 * it places the 2D top camera and the 3D camera's target over the same ground point. Awake must
 * run before yidong is called, because Awake fills tc, fc and FPSc.
 */
using UnityEngine;

/// <summary>
/// 场景的摄像机：2D顶视相机、3D相机和第一人称相机，挂在"UI"场景里放相机的物体上
/// </summary>
public class lightCamera : MonoBehaviour
{
    public static GameObject tc;            //2D顶视相机（正交，TopMouse）
    public static GameObject fc;            //3D相机（forwardCamera）
    public static GameObject FPSc;          //第一人称相机
    public static bool IsTopCamera;         //当前是否2D视图
    public static bool CameraRun;           //相机已切换

    void Awake()
    {
        tc = transform.Find("TopCamera").gameObject;
        fc = transform.Find("ForwardCamera").gameObject;
        FPSc = transform.Find("FPSCamera").gameObject;
        IsTopCamera = tc.activeSelf;
        CameraRun = false;
    }

    /// <summary>
    /// 切换视图时移动相机：2D相机移到3D相机目标点的上方，3D相机的目标点移到2D相机的下方
    /// </summary>
    public static void yidong()
    {
        forwardCamera forward = fc.GetComponent<forwardCamera>();
        // Only x and z are copied, so each camera keeps its own height. The moved camera's
        // chushihua is then called.
        if (IsTopCamera)
        {
            tc.transform.position = new Vector3(forward.target.position.x, tc.transform.position.y, forward.target.position.z);
            tc.GetComponent<TopMouse>().chushihua();
        }
        else
        {
            forward.target.position = new Vector3(tc.transform.position.x, forward.target.position.y, tc.transform.position.z);
            forward.chushihua();
        }
    }
}
