using UnityEngine;

/// <summary>
/// 场景的摄像机 (skeleton: issue 6 fills it in)
/// </summary>
public class lightCamera : MonoBehaviour
{
    public static GameObject tc;
    public static GameObject fc;
    public static GameObject FPSc;
    public static bool IsTopCamera;
    public static bool CameraRun;

    public static void yidong() { }
}
