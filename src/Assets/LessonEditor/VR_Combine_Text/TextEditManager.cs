/*
 * Coordinates several TextContainer canvases: it creates and removes them, tracks which one is
 * selected and forwards each toolbar command to that selected container. Other scripts reach it
 * through the static Instance set in Awake, and TextContainer reads its dropdowns and colour
 * window while applying edits. Selecting a container masks all others and unmasks the chosen one.
 * Saving goes by container name, while loading always goes to the selected container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字编辑管理器
/// </summary>
public class TextEditManager : MonoBehaviour {

    private static TextEditManager _instance;
    /// <summary>
    /// 操作的容器
    /// </summary>
    public TextContainer opTextContainer;
    /// <summary>
    /// 容器管理器
    /// </summary>
    public Transform containerLayout;
    /// <summary>
    /// 字号设置
    /// </summary>
    public Dropdown dropdown_FontSize;
    /// <summary>
    /// 字体设置（加粗、斜体）
    /// </summary>
    public Dropdown dropdown_FontType;
    /// <summary>
    /// 颜色面板
    /// </summary>
    public ColorWindow colorWindow;
    /// <summary>
    /// 文本容器列表
    /// </summary>
    public List<TextContainer> containerList = new List<TextContainer>();
    /// <summary>
    /// 文本容器游戏对象
    /// </summary>
    public List<GameObject> containerGoList = new List<GameObject>();

    public static TextEditManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Each Awake overwrites the instance, so Instance returns the manager that woke last, and null
    /// before any has woken.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }

    void Start () {

    }

    /// <summary>
    /// 增加容器
    /// </summary>
    public void AddContainer()
    {
        // Each new container is built from the Resources prefab, kept in both lists and made the
        // selected one.
        GameObject containerGo = Instantiate(Resources.Load("Prefabs/TextContainer", typeof(GameObject))) as GameObject;
        containerGo.transform.SetParent(containerLayout);

        containerList.Add(containerGo.GetComponent<TextContainer>());
        containerGoList.Add(containerGo);      
        opTextContainer = containerGo.GetComponent<TextContainer>();

        SelectContainer(containerGo.GetComponent<TextContainer>());
    }

    /// <summary>
    /// 删除操作的容器
    /// </summary>
    public void RemoveContainer()
    {
        if(opTextContainer != null)
        {
            // It is removed from both lists before being destroyed; afterwards no container is
            // selected, so the forwarding commands do nothing until another one is chosen.
            containerGoList.Remove(opTextContainer.gameObject);
            containerList.Remove(opTextContainer);
            Destroy(opTextContainer.gameObject);
            opTextContainer = null;
        }
    }

    /// <summary>
    /// 选中容器
    /// </summary>
    public void SelectContainer(TextContainer container)
    {
        // Masks every container, then unmasks only the chosen one.
        foreach (var item in containerList)
        {
            item.SetDisable();
        }
        opTextContainer = container;
        container.SetActive();
    }

    /// <summary>
    /// 增加文本
    /// </summary>
    public void AddText()
    {
        // This and each forwarding command below do nothing while no container is selected.
        if(opTextContainer != null)
        {
            opTextContainer.AddText();
        }
    }

    /// <summary>
    /// 增加图片
    /// </summary>
    public void AddImage()
    {
        if (opTextContainer != null)
        {
            opTextContainer.AddImage();
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    public void Delete()
    {
        if(opTextContainer != null)
        {
            opTextContainer.Delete();
        }
    }

    /// <summary>
    /// 字体大小控制
    /// </summary>
    public void SelectFontSize()
    {
        if(opTextContainer != null)
        {
            opTextContainer.SelectFontSize();
        }     
    }

    /// <summary>
    /// 设置字体加粗、斜体
    /// </summary>
    public void SelectFontType()
    {
        if (opTextContainer != null)
        {
            opTextContainer.SelectFontType();
        }

    }

    /// <summary>
    /// 打开颜色面板  设置字体颜色
    /// </summary>
    public void OpenColorWindow()
    {
        if (opTextContainer != null)
        {
            opTextContainer.OpenColorWindow();
        }
    }

    /// <summary>
    /// 设置靠左
    /// </summary>
    public void SetAnchorLeft()
    {
        if (opTextContainer != null)
        {
            opTextContainer.SetAnchorLeft();
        }
    }

    /// <summary>
    /// 设置居中
    /// </summary>
    public void SetAnchorCenter()
    {
        if (opTextContainer != null)
        {
            opTextContainer.SetAnchorCenter();
        }
    }

    /// <summary>
    /// 设置靠右
    /// </summary>
    public void SetAnchorRight()
    {
        if (opTextContainer != null)
        {
            opTextContainer.SetAnchorRight();
        }
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="url">网络路径</param>
    public void SetImage(string url)
    {
        if(opTextContainer != null)
        {
            opTextContainer.SetImage(url);
        }
    }

    /// <summary>
    /// 读取
    /// </summary>
    /// <param name="name">场景名</param>
    public void Load(string name)
    {
        if (opTextContainer != null)
        {
            // Loading replaces the contents of the selected container, whatever its name.
            opTextContainer.Load(name);
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="name">场景名</param>
    public void Save(string name)
    {
        foreach (var item in containerList)
        {
            // Compares against each container's GameObject name; every container with that name
            // saves, and each one looks the name up again in containerList.
            if(item.name == name)
            {
                item.Save(name);
            }
        }
    }

 
}
