using UnityEngine;

/// <summary>
/// 识别图 (skeleton: issue 11 fills it in)
/// </summary>
public class IdentifyScript : MonoBehaviour
{
}
