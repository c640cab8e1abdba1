/*
 * Checks ARCameraInit's image-target path and name every frame, and calls SetIdentify once each
 * time either of them changes.
 */
using UnityEngine;

/// <summary>
/// 识别图：识别图的贴图换了（识别图面板改了ARCameraInit的路径和名称），就把识别图数据写回AR界面的XML
/// </summary>
public class IdentifyScript : MonoBehaviour
{
    /// <summary>
    /// 已写入的贴图路径
    /// </summary>
    private string pathStr;

    /// <summary>
    /// 已写入的贴图名称
    /// </summary>
    private string nameStr;

    void Start()
    {
        pathStr = ARCameraInit.Instance.pathStr;
        nameStr = ARCameraInit.Instance.nameStr;
    }

    void Update()
    {
        if (ARCameraInit.Instance.pathStr != pathStr || ARCameraInit.Instance.nameStr != nameStr)
        {
            // Both values are copied before SetIdentify is called, so one change triggers it once
            // rather than on every frame after it.
            pathStr = ARCameraInit.Instance.pathStr;
            nameStr = ARCameraInit.Instance.nameStr;
            ARCameraInit.Instance.SetIdentify();
        }
    }
}
