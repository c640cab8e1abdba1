/*
 * Handles a click on one sub-category button. It marks this button as selected among its siblings,
 * fills and shows the label buttons, shows the third path step with this sub-category's name, and
 * asks EnvironmentObjUI to load its goods by CategoryId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 分类按钮的值：点击后选中该子分类，显示它的标签和位置路径，并加载它的商品
/// </summary>
public class ButtonValue : MonoBehaviour
{
    public GameObject Location3Obj;                                  //位置路径第三级
    public string Value;                                             //子分类名称
    public string CategoryId;                                        //子分类ID
    public List<GameObject> ContainerList = new List<GameObject>();  //同级的子分类按钮
    public List<GameObject> LabelObjList = new List<GameObject>();   //标签按钮
    public List<string> LabelStrList = new List<string>();           //标签名称

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => {
            OnButton();
        });
    }

    public void OnButton()
    {
        //选中当前子分类
        foreach (GameObject go in ContainerList)
        {
            // Every button in ContainerList, reached through its Text child, is made clickable
            // again before this button is disabled, so the disabled state marks the current
            // choice.
            go.transform.Find("Text").GetComponent<Button>().interactable = true;
        }
        GetComponent<Button>().interactable = false;

        //显示标签
        for (int i = 0; i < LabelObjList.Count; i++)
        {
            // Label slots beyond the number of names are hidden. For example, 5 slots and 3 names
            // fill and show slots 0 to 2 and hide slots 3 and 4.
            if (i < LabelStrList.Count)
            {
                LabelObjList[i].transform.Find("Text").GetComponent<Text>().text = LabelStrList[i];
            }
            LabelObjList[i].SetActive(i < LabelStrList.Count);
        }

        //位置路径
        Location3Obj.transform.Find("Text").GetComponent<Text>().text = Value;
        // The layout minimum is the text's preferred size times 0.23, so the path step grows with
        // longer names.
        Location3Obj.GetComponent<LayoutElement>().minWidth = Location3Obj.transform.Find("Text").GetComponent<Text>().preferredWidth * 0.23f;
        Location3Obj.GetComponent<LayoutElement>().minHeight = Location3Obj.transform.Find("Text").GetComponent<Text>().preferredHeight * 0.23f;
        Location3Obj.SetActive(true);

        //加载商品
        EnvironmentObjUI.Instance.GetGoodsCategory(CategoryId);
    }
}
