/*
 * Holds one editable canvas of text and image elements inside a scroll view. Each element's
 * GameObject is kept in goList and its serialisable DataModel in dataModelList. Positions and
 * sizes are stored as fractions of containerSize, so a saved layout can be rebuilt at any
 * container size. The font and alignment setters act on operationObj and write each change both to
 * the UI component and to its DataModel, which Save turns into JSON. Load clears the container,
 * rebuilds the elements from that JSON and refits the container height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using System.IO;
using System;
using LitJson;

/// <summary>
/// 单个容器控制器
/// </summary>
public class TextContainer : MonoBehaviour,IPointerDownHandler  {

    public ScrollRect scrollRect;
    public Transform container;
    /// <summary>
    /// Reference size of the container in local units; DataModel positions and sizes are divided by
    /// it on creation and multiplied by it on load and when sizing the container.
    /// </summary>
    public Vector2 containerSize;
    /// <summary>
    /// Element the edit commands act on; each command does nothing while it is null.
    /// </summary>
    public GameObject operationObj;
    /// <summary>
    /// Overlay shown by SetDisable and hidden by SetActive to mark whether this container is the
    /// selected one.
    /// </summary>
    public GameObject mask;
    /// <summary>
    /// Serialisable models of the elements; CreateEditObj adds to it alongside goList, Delete
    /// removes from both, and Load replaces both.
    /// </summary>
    public List<DataModel> dataModelList = new List<DataModel>();
    public List<GameObject> goList = new List<GameObject>();

    /// <summary>
    /// 选中编辑对象
    /// </summary>
    /// <param name="obj"></param>
    public void SelectObj(EditObj obj)
    {
        // Every element's highlight is hidden first so that only the passed object ends up marked;
        // each entry in goList must carry an EditObj.
        foreach (GameObject go in goList)
        {
            go.GetComponent<EditObj>().mask.SetActive(false);
        }
        obj.mask.SetActive(true);
    }

    #region 添加元素

    /// <summary>
    /// 增加文字
    /// </summary>
    public void AddText()
    {
        // Text and image creation share CreateEditObj and differ only in the template name and the
        // element type.
        CreateEditObj(GetAssetBundle.Instance.GetObjName("EditObj_Text"), EditObjType.Text);
    }

    /// <summary>
    /// 增加图片
    /// </summary>
    public void AddImage()
    {
        CreateEditObj(GetAssetBundle.Instance.GetObjName("EditObj_Image"), EditObjType.Image);
    }

    /// <summary>
    /// 创建图片或文字
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    private void CreateEditObj (GameObject go, EditObjType type)
    {
        // The asset-bundle object is a template, so a copy is placed in the container at its local
        // origin.
        GameObject item = GameObject.Instantiate(go);
        item.transform.SetParent(container.transform);
        item.transform.localPosition = Vector3.zero;
        //设置图片
        if (type == EditObjType.Image)
        {
            // A new image takes the sprite currently shown in the picker preview if there is one;
            // otherwise it keeps the template's own sprite.
            if (TextAndTextureUI.Instance.ima.sprite != null)
            {
                item.GetComponent<Image>().sprite = TextAndTextureUI.Instance.ima.sprite;
                
            }
        }
        DataModel newModel = item.GetComponent<EditObj>().dataModel;
        newModel.type = type;
        //坐标和宽高对数据模型赋值
        newModel.pos_x = item.transform.localPosition.x / containerSize.x;
        newModel.pos_y= item.transform.localPosition.y / containerSize.y;
        newModel.width = item.GetComponent<RectTransform>().sizeDelta.x / containerSize.x;
        newModel.height = item.GetComponent<RectTransform>().sizeDelta.y / containerSize.y;
        //文字
        if (type == EditObjType.Text)
        {
            Transform transform = item.transform.Find("Text");
            // The Text component and the model both get size 14 so the saved value matches what is
            // shown.
            transform.GetComponent<Text>().fontSize = 14;

            newModel.fontSize = 14;
            AttributeUI.Instance.SetARText(item);
        }
        else //图片
        {
            // Only an image with a chosen url is registered in the AR camera path list, keyed by
            // the dictionary's current count and with forward slashes turned into backslashes.
            if(TextAndTextureUI.Instance.url != string.Empty && TextAndTextureUI.Instance.url != null)
            {
                ARCameraInit.Instance.SetPathList("DataModel" + ARCameraInit.pathDic.Count, TextAndTextureUI.Instance.url.Replace("/", "\\"));
                item.GetComponent<EditObj>().dataModel.imageUrl = TextAndTextureUI.Instance.url;
            }
        }
        dataModelList.Add(newModel);
        goList.Add(item);
    }

    #endregion

    /// <summary>
    /// 删除
    /// </summary>
    public void Delete()
    {
        if (operationObj != null)
        {                    
            // The model is removed through the element's EditObj before the object is destroyed,
            // and the container height is then refitted to the remaining elements.
            dataModelList.Remove(operationObj.GetComponent<EditObj>().dataModel);
            goList.Remove(operationObj);
            Destroy(operationObj);
            operationObj = null;

            SetContainerHeight();
        }
    }

    /// <summary>
    /// 字体大小控制
    /// </summary>
    public void SelectFontSize()
    {
        if (operationObj != null)
        {
            if(operationObj.GetComponent<EditObj>().dataModel.type == EditObjType.Text)
            {
                // The size is read from the dropdown's visible label text, so int.Parse throws if
                // that label is not a whole number.
                int value = int.Parse(TextEditManager.Instance.dropdown_FontSize.transform.Find("Label").GetComponent<Text>().text);
                operationObj.transform.Find("Text").GetComponent<Text>().fontSize = value;
                //数据模型赋值
                operationObj.GetComponent<EditObj>().dataModel.fontSize = value;
            }          
        }
    }

    /// <summary>
    /// 设置字体加粗、斜体
    /// </summary>
    public void SelectFontType()
    {
        if (operationObj != null)
        {
            if (operationObj.GetComponent<EditObj>().dataModel.type == EditObjType.Text)
            {
                // The option index is cast straight to Unity's FontStyle, so the dropdown options
                // must follow its order: Normal, Bold, Italic, BoldAndItalic.
                int value = TextEditManager.Instance.dropdown_FontType.value;
                operationObj.transform.Find("Text").GetComponent<Text>().fontStyle = (FontStyle)value;
                //数据模型赋值
                operationObj.GetComponent<EditObj>().dataModel.fontStyle =(FontStyle)value;
            }
        }
    }

    /// <summary>
    /// 打开颜色面板  设置字体颜色
    /// </summary>
    public void OpenColorWindow()
    {
        if (operationObj != null)
        {
            if (operationObj.GetComponent<EditObj>().dataModel.type == EditObjType.Text)
            {
                // Colour editing is handed to the colour window with the element's Text component;
                // this method itself writes nothing to the DataModel.
                TextEditManager.Instance.colorWindow.Open(operationObj.transform.Find("Text").GetComponent<Text>());

            }
        }

    }

    /// <summary>
    /// 设置靠左
    /// </summary>
    public void SetAnchorLeft()
    {
        if (operationObj != null)
        {
            if (operationObj.GetComponent<EditObj>().dataModel.type == EditObjType.Text)
            {
                operationObj.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.UpperLeft;
                //数据模型赋值
                operationObj.GetComponent<EditObj>().dataModel.textAnchor = TextAnchor.UpperLeft;
            }
        }
    }

    /// <summary>
    /// 设置居中
    /// </summary>
    public void SetAnchorCenter()
    {
        if (operationObj != null)
        {
            if (operationObj.GetComponent<EditObj>().dataModel.type == EditObjType.Text)
            {
                operationObj.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.UpperCenter;
                //数据模型赋值
                operationObj.GetComponent<EditObj>().dataModel.textAnchor = TextAnchor.UpperCenter;
            }
        }
    }

    /// <summary>
    /// 设置靠右
    /// </summary>
    public void SetAnchorRight()
    {
        if (operationObj != null)
        {
            if (operationObj.GetComponent<EditObj>().dataModel.type == EditObjType.Text)
            {
                operationObj.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.UpperRight;
                //数据模型赋值
                operationObj.GetComponent<EditObj>().dataModel.textAnchor = TextAnchor.UpperRight;
            }
        }
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="url">网络路径</param>
    public void SetImage(string url)
    {
        if (operationObj != null)
        {
            DataModel dataModel = operationObj.GetComponent<EditObj>().dataModel;
            // Both text and image elements may carry a picture; the sprite is fetched
            // asynchronously onto the element's own Image component.
            if (dataModel.type == EditObjType.Text || dataModel.type == EditObjType.Image)
            {
                StartCoroutine(WWWLoadImage(operationObj.GetComponent<Image>(), url));
            }
        }
    }

    /// <summary>
    /// 读取
    /// </summary>
    /// <param name="name">场景名</param>
    public void Load(string name)
    {
        //清屏
        foreach (var go in goList)
        {
            Destroy(go);
        }
        goList = new List<GameObject>();
        dataModelList = new List<DataModel>();

        // Reads the file named after the scene under the project's Data folder; only the first
        // line is parsed, as a JSON array of DataModel.
        string path = all_project.btn_path + "/Data/" + name;
        string[] data;
        try
        {
            data = File.ReadAllLines(path);
            this.dataModelList = JsonMapper.ToObject<List<DataModel>>(data[0]);
            foreach(var item in dataModelList)
            {
                GameObject go = null;
                switch (item.type)
                {
                    case EditObjType.Text://文本
                        go = GetAssetBundle.Instance.GetObjName("EditObj_Text");
                        Text text = go.transform.Find("Text").GetComponent<Text>();
                        text.text = item.text;
                        text.fontSize = (int)item.fontSize;
                        text.fontStyle = item.fontStyle;
                        text.color = new UnityEngine.Color32(item.color_r, item.color_g, item.color_b, item.color_a);
                        text.alignment = item.textAnchor;
                        //数据模型存储
                        go.GetComponent<EditObj>().dataModel.text = item.text;
                        if (item.imageUrl != string.Empty)
                        {
                            //读取图片
                           StartCoroutine(WWWLoadImage(go.GetComponent<Image>(),"file://" + all_project.btn_path.Replace("/","\\") + item.imageUrl));
                        }
                        goList.Add(go);
                        break;
                    case EditObjType.Image://图片
                        go = GetAssetBundle.Instance.GetObjName("EditObj_Image");
                        if (item.imageUrl != string.Empty)
                        {
                            //读取图片
                            StartCoroutine(WWWLoadImage(go.GetComponent<Image>(), "file://" + all_project.btn_path.Replace("/", "\\") + item.imageUrl));
                        }
                        goList.Add(go);
                        break;
                }
                // The loaded model replaces the element's own, so later edits change the objects
                // in dataModelList directly; the stored fractions are then scaled back by
                // containerSize.
                go.GetComponent<EditObj>().dataModel = item;                
                go.transform.SetParent(container);
                go.transform.localPosition = new Vector3((float)item.pos_x * containerSize.x, (float)item.pos_y * containerSize.y);
                go.GetComponent<RectTransform>().sizeDelta = new Vector2((float)item.width * containerSize.x, (float)item.height * containerSize.y);
                // Each element is selected in turn, which leaves only the last loaded one
                // highlighted.
                SelectObj(go.GetComponent<EditObj>());
            }
            //设置容器高度
            float height = 1;
            foreach (var item in dataModelList)
            {
                float mayHeight = Mathf.Abs((float)item.pos_y) + (float)item.height;
                if (mayHeight > height)
                {
                    height = mayHeight;
                }
            }
            container.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height * containerSize.y);
        }
        catch (Exception ex)
        {
            // Any read, parse or build error is only logged; the elements destroyed at the start
            // stay gone.
            Debug.LogWarning("读取失败：" + ex.Message);
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="name">场景名</param>
    public void Save(string name)
    {
        List<DataModel> saveData = new List<DataModel>();
        try
        {
            // Saves the data of the container whose GameObject name equals name, not necessarily
            // this one; the last match wins, and with no match an empty list is written.
            string path = all_project.btn_path + "Data";
            string path2 = path + "/" + name;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            foreach (var item in TextEditManager.Instance.containerList)
            {
                if(item.name == name)
                {
                    saveData = item.dataModelList;
                }
            }

            string jsonText = JsonMapper.ToJson(saveData);
            // FileMode.Create overwrites any earlier save under the same name; the JSON is written
            // as UTF-8 bytes.
            using (FileStream fs = new FileStream(path2, FileMode.Create))
            {
                byte[] by = Encoding.UTF8.GetBytes(jsonText);
                fs.Write(by, 0, by.Length);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("保存失败：" + ex.Message);
        }
    }

    /// <summary>
    /// 设置容器高度
    /// </summary>
    public void SetContainerHeight()
    {
        RectTransform containerRect = container.GetComponent<RectTransform>();
        // Takes the largest |pos_y| + height in containerSize units, with a floor of 1. E.g. pos_y
        // -1.5 and height 0.3 give 1.8, so with containerSize.y 600 the container becomes 1080
        // high.
        float height = 1;
        foreach (var item in goList)
        {
            float mayHeight = Mathf.Abs((float)item.GetComponent<EditObj>().dataModel.pos_y) + (float)item.GetComponent<EditObj>().dataModel.height;
            if (mayHeight > height)
            {
                height = mayHeight;
            }
        }
        containerRect.sizeDelta = new Vector2(0, height * containerSize.y);
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator WWWLoadImage(Image image, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a download error nothing changes and the image keeps its current sprite.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture texture = www.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite spr = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            if (image != null)
            {
                image.sprite = spr;
                image.GetComponent<EditObj>().dataModel.imageUrl = url.Replace("file://" + all_project.btn_path.Replace("/","\\"), string.Empty);
            }
        }
    }

    /// <summary>
    /// 设置不可选中 (显示遮罩)
    /// </summary>
    public void SetDisable()
    {
        mask.SetActive(true);
    }

    /// <summary>
    /// 设置可选中状态 (隐藏遮罩)
    /// </summary>
    public void SetActive()
    {
        mask.SetActive(false);
    }

    #region 事件
    public void OnPointerDown(PointerEventData eventData)
    {
        // A click anywhere on the container makes it the manager's selected container, which masks
        // all the others.
        TextEditManager.Instance.SelectContainer(this);
    }


    #endregion
}
