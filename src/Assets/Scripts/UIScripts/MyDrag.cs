using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拖拽AR按钮 (skeleton: issue 10 fills it in)
/// </summary>
public class MyDrag : MonoBehaviour
{
    public GameObject backImage;
}
