using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 颜色面板 (skeleton: issue 10 fills it in)
/// </summary>
public class ColorUI : MonoBehaviour
{
    public static ColorUI Instance;

    public void SetColor(Image button, Image alpha, GameObject target, string kind, Material mat) { }
}
