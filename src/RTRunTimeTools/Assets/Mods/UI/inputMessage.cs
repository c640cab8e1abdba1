using UnityEngine;

/// <summary>
/// 当前打开的项目信息
/// </summary>
public class inputMessage : MonoBehaviour
{
    /// <summary>当前项目的文件夹</summary>
    public static string mypro_path;
}
