/*
 * When this UI element is pressed, it clones a hidden light template found under the Canvas and
 * marks the clone and its parts with hidden child objects whose names hold "field:value" pairs. It
 * then adds a Light of the kind named by the pressed object and passes the clone to AttributeUI.
 * Awake must find the template before Start hides it, and each press makes a new, independent
 * clone. The pressed object's name must match one of the EnumLightName members for any Light to be
 * added.
 */
using HighlightingSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

//组件对象脚本
public class LightOnDrag : MonoBehaviour, IPointerDownHandler
{
    const string tagString = "Light";
    public static Camera mainCamera;
    //组件内容
    private GameObject panelLightObj;//组件
    private GameObject transformObj;
    List<GameObject> lightObjList;
    private GameObject canvasObj;
    GameObject prefabObj;
    GameObject prefabLightObj;
    GameObject lightObj;
    Ray ray;
    RaycastHit hitInfo;
    Vector3 mouseMove;
    private GameObject gameObj;
    /// <summary>
    /// Member names are compared as strings with the pressed object's name, and each must also
    /// match a child name in the template.
    /// </summary>
    private enum EnumLightName 
    {
        Directional,
        Point,
        Spot
    }
    /// <summary>
    /// The value 8 is used directly as the Unity layer index of each clone.
    /// </summary>
    public enum EnumObjLayer:int
    {
        transform=8
    }
    /// <summary>
    /// The Canvas, its "PanelLightObj" child and "transform" are looked up by name, so the clone
    /// source comes from the scene; a missing object throws here.
    /// </summary>
    private void Awake()
    {
        canvasObj = GameObject.Find("Canvas");
        panelLightObj = canvasObj.transform.Find("PanelLightObj").gameObject;
        transformObj = GameObject.Find("transform");
        mouseMove = new Vector3(-1.1f, -1.1f, -1.1f);
    }
   
    void Start()
    {
        panelLightObj.SetActive(false);
    }
    /// <summary>
    /// SetLightType must run first because it creates prefabLightObj; the template must carry an
    /// MCamera component or GetComponent returns null and the next line throws.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        SetLightType(this.name);
        prefabLightObj.transform.localPosition = new Vector3(0, 3, 0);
        prefabLightObj.GetComponent<MCamera>().enabled = true;
        
        AttributeUI.Instance.SetLight(prefabLightObj);
        // Hides the parent of this element, which is the menu that holds the light buttons.
        transform.parent.gameObject.SetActive(false);
    }
    //设置灯光数据
    public static string insert_value(GameObject go, string field, string value)
    {
        //1.获取当前对象节点
        for (int i = 0; i < go.transform.childCount; i++)
        {
            //2.1 获取当前节点的某个属性节点
            string objname = go.transform.GetChild(i).gameObject.name;
            // Only the text before the first colon is matched, so calling with "uuid" and then
            // "uuid" again renames the one "uuid:..." child rather than adding a second.
            if (objname.StartsWith(string.Format("{0}:", field)))
            {
                go.transform.GetChild(i).name = string.Format("{0}:{1}", field, value);
                return "update";
            }
        }
        // With no match, a new child named, for example, "synchro:false" is added under go and
        // deactivated, and "true" is returned; "update" signals that an existing child was
        // renamed.
        GameObject attributeGO = new GameObject
        {
            name = string.Format("{0}:{1}", field, value),
            transform = { parent = go.transform }
        };
        attributeGO.SetActive(false);
        return "true";
    }
    public void SetLightType(string name)
    {
        lightObjList = new List<GameObject>();
        // The template was deactivated in Start, so the clone starts inactive and is switched on
        // here.
        prefabLightObj = Instantiate(panelLightObj);
        prefabLightObj.SetActive(true);
        prefabLightObj.layer = (int)EnumObjLayer.transform;
        prefabLightObj.tag = tagString;
        //灯光及其各部分都要保存
        foreach (Transform part in prefabLightObj.transform)
        {
            insert_value(part.gameObject, "needsave", "true");
        }
        insert_value(prefabLightObj, "needsave", "true");
        insert_value(prefabLightObj, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj, "synchro", "false");
        insert_value(prefabLightObj, "name", "灯光");
        // Transform.Find looks only at direct children; a template missing any of these named
        // parts makes .gameObject throw.
        insert_value(prefabLightObj.transform.Find("Directional").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("Directional").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("Directional").gameObject, "name", "Directional");
        insert_value(prefabLightObj.transform.Find("Point").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("Point").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("Point").gameObject, "name", "Point");
        insert_value(prefabLightObj.transform.Find("Spot").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("Spot").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("Spot").gameObject, "name", "Spot");
        insert_value(prefabLightObj.transform.Find("LightObj").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("LightObj").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("LightObj").gameObject, "name", "LightObj");
        insert_value(prefabLightObj.transform.Find("DirectionalLight").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("DirectionalLight").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("DirectionalLight").gameObject, "name", "DirectionalLight");
        insert_value(prefabLightObj.transform.Find("PointLight").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("PointLight").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("PointLight").gameObject, "name", "PointLight");
        insert_value(prefabLightObj.transform.Find("SpotLight").gameObject, "uuid", Guid.NewGuid().ToString());
        insert_value(prefabLightObj.transform.Find("SpotLight").gameObject, "synchro", "false");
        insert_value(prefabLightObj.transform.Find("SpotLight").gameObject, "name", "SpotLight");
        lightObj = prefabLightObj.transform.Find("LightObj").gameObject;
        prefabLightObj.transform.localScale = new Vector3(1, 1, 1);
        prefabLightObj.name = GetExml.GetAttribute("PanelLightObj");
        ParentObj.Instance.SetParent(null,prefabLightObj);
        // At most one branch matches; a name that matches none leaves LightObj without a Light and
        // no variant child activated.
        if (System.Enum.GetName(typeof(EnumLightName), EnumLightName.Directional) == name) 
        {
            lightObj.AddComponent<Light>().type = UnityEngine.LightType.Directional;
            prefabLightObj.transform.Find("DirectionalLight").gameObject.SetActive(true);
        }
        if (System.Enum.GetName(typeof(EnumLightName), EnumLightName.Point) == name) 
        {
            lightObj.AddComponent<Light>().type = UnityEngine.LightType.Point;
            prefabLightObj.transform.Find("PointLight").gameObject.SetActive(true);
        }
        if (System.Enum.GetName(typeof(EnumLightName), EnumLightName.Spot) == name) 
        {
            lightObj.AddComponent<Light>().type = UnityEngine.LightType.Spot;
            prefabLightObj.transform.Find("SpotLight").gameObject.SetActive(true);
        }
    }
}
