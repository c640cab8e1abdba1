using UnityEngine;

/// <summary>
/// 拖拽音频到场景 (skeleton: issue 11 fills it in)
/// </summary>
public class AudioOnDrag : MonoBehaviour
{
    public static Camera mainCamera;
}
