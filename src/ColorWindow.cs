using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字颜色窗口 (skeleton: issue 10 fills it in)
/// </summary>
public class ColorWindow : MonoBehaviour
{
    public Text text;

    public void Open(Text _text) { text = _text; }
}
