using UnityEngine;

/// <summary>
/// 移动控制 (skeleton: issue 6 fills it in)
/// </summary>
public class PosControl : MonoBehaviour
{
    public GameObject target_obj;
}
