/*
 * Acts as one page-number button in a pager. Each frame it reads its page from its child Text
 * label. On click it disables every listed button showing that page and enables the rest, then
 * sends the category, page and total to EnvironmentObjUI.Instance.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class PageButton : MonoBehaviour
{
    //分类id
    public string categoryId;
    //总页数
    public int totalPage;
    //当前页
    public int currentPage;
    //输入框
    public InputField gotoInputField;
    //保存对象集合
    public List<GameObject> totalPageObjList;
    void Start()
    {
        //给按钮附加响应事件的方法
        this.GetComponent<Button>().onClick.AddListener(delegate () {
            //将自己被选择页码传入被编辑的方法
            GetCurrentPage(currentPage);
        });
    }
    void Update()
    {
        // The label must hold an integer, or int.Parse throws every frame.
        currentPage = int.Parse(transform.Find("Text").GetComponent<Text>().text);
    }
    //根据页码选择按钮的不可点击使用
    public void SetCurrentPage(int value,bool isBo)
    {
        foreach (GameObject obj in totalPageObjList)
        {
            obj.GetComponent<Button>().interactable = true;
            if (obj.GetComponent<PageButton>().currentPage == value)
            {
                obj.GetComponent<Button>().interactable = false;
            }
        }
    }
    public void GetCurrentPage(int _currentPage) 
    {
        SetCurrentPage(currentPage,false);
        // Clicks pass this button's own currentPage, so this branch runs on each click.
        if (this.currentPage == _currentPage)
        {
            EnvironmentObjUI.Instance.SetCurrentPage(categoryId, currentPage, totalPage);
            gotoInputField.text = this.transform.Find("Text").GetComponent<Text>().text;
        }
    }
}
