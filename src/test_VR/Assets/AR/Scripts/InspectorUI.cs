/*
 * Locates two child panels under Grid, prepares empty texture and object collections, and exposes
 * itself through a static Instance, all in Awake; Start then switches both panels on, relying on
 * Unity running Awake first so the panel references already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InspectorUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts should read it only after that runs; a second copy of
    /// this component would overwrite it.
    /// </summary>
    public static InspectorUI Instance;
    private GameObject parentGO;            //父级
    private GameObject hierarchyContentObj;      //hierarchyUI所有内容
    private GameObject projectContentObj;        //projectUI所有内容

    public Dictionary<string, List<Texture2D>> textureDic;

    private List<GameObject> sceneObjList;
    private List<GameObject> parObjList;
    private List<GameObject> environmentObjList;
    private List<Texture2D> textList;
    private Texture2D m_Tex;

    private const string environmentIP = null;

    private enum EnvironmentTypeEnum
    {
        ShaFa, ChaJi, ZhuoZi, YiZi, ChuangLei,
        GuiLei, DianQi, WeYu, MenChuang, JiaZi,
        ZhuangShi, JianShenQiCai, BuYi, JingZi, Hua,
        QiCai, DengJu
    }
    void Awake()
    {
        parentGO = this.gameObject;
        // Find returns null when the path is missing, so reading gameObject then throws.
        hierarchyContentObj = parentGO.transform.Find("Grid/HierarchyUI").gameObject;
        projectContentObj = parentGO.transform.Find("Grid/ProjectUI").gameObject;

        textList = new List<Texture2D>();
        textureDic = new Dictionary<string, List<Texture2D>>();
        parObjList = new List<GameObject>();

        Instance = parentGO.GetComponent<InspectorUI>();
    }

    // Use this for initialization
    void Start()
    {
        hierarchyContentObj.SetActive(true);
        projectContentObj.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
