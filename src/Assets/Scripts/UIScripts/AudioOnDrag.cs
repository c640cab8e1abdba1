using UnityEngine;

/// <summary>
/// 拖拽音频到场景：音频按钮由资源面板按 sounds.mp3 模板创建（AssetsOnDrag），这里只保存 Hitinfo 设置的动态 Camera
/// </summary>
public class AudioOnDrag : MonoBehaviour
{
    #region 属性

    /// <summary>
    /// 动态的Camera
    /// </summary>
    public static Camera mainCamera;

    #endregion
}
