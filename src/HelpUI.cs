using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帮助面板 (skeleton: issue 10 fills it in)
/// </summary>
public class HelpUI : MonoBehaviour
{
    public static HelpUI Instance;

}
