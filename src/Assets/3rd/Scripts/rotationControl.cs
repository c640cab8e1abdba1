using UnityEngine;

/// <summary>
/// 旋转控制 (skeleton: issue 6 fills it in)
/// </summary>
public class rotationControl : MonoBehaviour
{
    public GameObject target_obj;
}
