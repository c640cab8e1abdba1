using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 分类按钮的值 (skeleton: issue 10 fills it in)
/// </summary>
public class ButtonValue : MonoBehaviour
{
    public GameObject Location3Obj;
    public string Value;
    public string CategoryId;
    public List<GameObject> ContainerList = new List<GameObject>();
    public List<GameObject> LabelObjList = new List<GameObject>();
    public List<string> LabelStrList = new List<string>();

    public void OnButton() { }
}
