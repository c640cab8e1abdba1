using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR界面元素的选框 (skeleton: issue 10 fills it in)
/// </summary>
public class GridlinesImage : MonoBehaviour
{
    public static GridlinesImage Instance;

    public void SetObj(GameObject obj) { }
}
