using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 删除提示 (skeleton: issue 10 fills it in)
/// </summary>
public class DeleteHintUI : MonoBehaviour
{
    public static DeleteHintUI Instance;

    public void Init(string path, string name, string kind) { }
}
