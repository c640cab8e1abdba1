using UnityEngine;

/// <summary>
/// 运行时加载obj模型 (skeleton: issue 7 fills it in)
/// </summary>
public class OBJ : MonoBehaviour
{
    public string objPath;
    public Vector3 tem_position;
    public bool usemultobj;

    public void go_create() { }
    public void go_load() { }
}
