using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物体的位置、旋转、缩放 (skeleton: issue 10 fills it in)
/// </summary>
public class TransformUI : MonoBehaviour
{
    public static TransformUI Instance;

    public void SetOBJ(GameObject obj, string name) { }
}
