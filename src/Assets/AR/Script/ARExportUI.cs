/*
 * Runs the export or publish panel: an object dropdown that chooses which scene model is paired
 * with the recognition image, plus click-action controls. Awake caches child widgets by fixed
 * paths and fills the object list from "ParentObj". Each change of selection writes the model and
 * its relative path into ARCameraInit and calls SetIdentify to save them. The close, release and
 * cancel buttons all play the panel's DOTween animation backwards, and release also sends an
 * activation command.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ARExportUI : MonoBehaviour
{
    public static ARExportUI Instance;

    private GameObject parentGO;

    private GameObject clickBackObj;
    private GameObject backImageObj;

    private Button closeButton;
    private Button release;
    private Button cancel;
    private Dropdown actionDropdown;
    private Dropdown objectDropdown;

    private Dropdown soundDropdown;
    private Dropdown clickActionDropdown;
    private Dropdown clickObjectDropdown;

    private Dropdown clickAnimationDropdown1;
    private Dropdown clickAnimationDropdown2;
    private Dropdown clickAnimationDropdown3;

    /// <summary>
    /// Maps each dropdown label to its scene object; "空" maps to null so it can be shown as the
    /// first option.
    /// </summary>
    private Dictionary<string, GameObject> objDic = new Dictionary<string, GameObject>();
    private List<string> objNameList = new List<string>();

    /// <summary>
    /// Pairs each of the three click-animation labels with its dropdown so both can be shown or
    /// hidden together.
    /// </summary>
    private Dictionary<Text, Dropdown> texDic = new Dictionary<Text, Dropdown>();

    /// <summary>
    /// Layout values for the panel with the click section hidden (flo) and shown (flow): indices
    /// 0-1 are the release button position, 2-3 the cancel position, and 4-5 the background size.
    /// </summary>
    public float[] flo;
    public float[] flow;

    /// <summary>
    /// Suffix counter for duplicate labels, reset for each object.
    /// </summary>
    private int sum;

    void Awake()
    {
        parentGO = gameObject;
        Instance = this.GetComponent<ARExportUI>();

        flo = new float[] { 134.9f, -55.5f, 216.3f, -55.5f, 484.0f, 201.0f };
        flow = new float[] { 134.9f, -292.6f, 216.3f, -292.6f, 484.0f, 439.0f };

        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        release = parentGO.transform.Find("Release").GetComponent<Button>();
        cancel = parentGO.transform.Find("cancel").GetComponent<Button>();
        actionDropdown = parentGO.transform.Find("ActionDropdown").GetComponent<Dropdown>();
        objectDropdown = parentGO.transform.Find("ObjectDropdown").GetComponent<Dropdown>();

        soundDropdown = parentGO.transform.Find("ClickBack/SoundDropdown").GetComponent<Dropdown>();

        clickBackObj = parentGO.transform.Find("ClickBack").gameObject;
        backImageObj = parentGO.transform.Find("BackImage").gameObject;

        clickActionDropdown = parentGO.transform.Find("ClickBack/ClickActionDropdown").GetComponent<Dropdown>();
        clickObjectDropdown = parentGO.transform.Find("ClickBack/ClickObjectDropdown").GetComponent<Dropdown>();
        texDic.Add(parentGO.transform.Find("ClickBack/ClickAnimationText1").GetComponent<Text>(),
            parentGO.transform.Find("ClickBack/ClickAnimationDropdown1").GetComponent<Dropdown>());
        texDic.Add(parentGO.transform.Find("ClickBack/ClickAnimationText2").GetComponent<Text>(),
            parentGO.transform.Find("ClickBack/ClickAnimationDropdown2").GetComponent<Dropdown>());
        texDic.Add(parentGO.transform.Find("ClickBack/ClickAnimationText3").GetComponent<Text>(),
            parentGO.transform.Find("ClickBack/ClickAnimationDropdown3").GetComponent<Dropdown>());
        // The list is filled before the click section is hidden, so the dropdown has options by
        // the time Start picks index 1.
        ParentObj_ParentObjEvent();
        ShowClickBack(false);
    }

    /// <summary>
    /// Rebuilds the object list from the children of "ParentObj", skipping the plane named 识别图 and
    /// anything not tagged "Obj", then reselects and saves the current choice.
    /// </summary>
    public void ParentObj_ParentObjEvent()
    {
        objDic.Clear();
        objNameList.Clear();

        // Index 0 is always the empty entry, so the index of a real object always matches its
        // position in objNameList.
        objDic.Add("空", null);
        objNameList.Add("空");

        foreach (Transform t in GameObject.Find("ParentObj").transform)
        {
            if (t.name != "识别图" && t.gameObject.tag == "Obj")
            {
                foreach (Transform name in t.transform)
                {
                    if (name.name.IndexOf("name:") >= 0)
                    {
                        sum = 0;

                        string nameStr = name.name.Replace("name:", string.Empty);
                        // An empty "name:" marker falls back to the object's own name.
                        if (nameStr == string.Empty)
                        {
                            nameStr = t.name;
                        }
                        // Adds a number until the label is unique. For example, three objects
                        // named "Cube" get "Cube", "Cube1" and "Cube2", because sum restarts at 0
                        // for each object.
                        while (objDic.ContainsKey(nameStr))
                        {
                            if (name.name.Replace("name:", string.Empty) == string.Empty)
                            {
                                sum += 1;
                                nameStr = t.name + sum;
                            }
                            else
                            {
                                sum += 1;
                                nameStr = name.name.Replace("name:", string.Empty) + sum;
                            }
                        }

                        objDic.Add(nameStr, t.gameObject);
                        objNameList.Add(nameStr);
                        // Only the first "name:" marker of each object is used.
                        break;
                    }
                }
            }
        }

        objectDropdown.ClearOptions();
        objectDropdown.AddOptions(objNameList);
        if (objectDropdown.options.Count > 0)
        {
            objectDropdown.value = objectDropdown.value;
            // At index 0 this sets Obj to null, and SetIdentify then skips the model part.
            ARCameraInit.Instance.Obj = objDic[objNameList[objectDropdown.value]];

            if (objDic[objNameList[objectDropdown.value]] != null &&
                null != objDic[objNameList[objectDropdown.value]].GetComponent<OBJ>())
            {
                // Removes the project root in both its backslash and forward-slash forms, so the
                // path becomes relative whichever separator the loader used.
                ARCameraInit.Instance.objPath = objDic[objNameList[objectDropdown.value]].GetComponent<OBJ>().objPath.Replace(all_project.btn_path.Replace("/","\\"), string.Empty);

                ARCameraInit.Instance.objPath = ARCameraInit.Instance.objPath.Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);

                ARCameraInit.Instance.SetPathList("Model", ARCameraInit.Instance.objPath);
            }
            else
            {
                // Objects without an OBJ component fall back to the default cube path.
                ARCameraInit.Instance.objPath = "Model/IdentifyCube/IdentifyCube.obj";
            }
            ARCameraInit.Instance.SetIdentify();
        }
    }

    /// <summary>
    /// Moves the buttons and resizes the background before toggling the section, so the layout
    /// matches its visibility.
    /// </summary>
    public void ShowClickBack(bool show)
    {
        if (show)
        {
            backImageObj.GetComponent<RectTransform>().sizeDelta = new Vector2(flow[4], flow[5]);
            release.GetComponent<RectTransform>().anchoredPosition = new Vector2(flow[0], flow[1]);
            cancel.GetComponent<RectTransform>().anchoredPosition = new Vector2(flow[2], flow[3]);
        }
        else
        {
            backImageObj.GetComponent<RectTransform>().sizeDelta = new Vector2(flo[4], flo[5]);
            release.GetComponent<RectTransform>().anchoredPosition = new Vector2(flo[0], flo[1]);
            cancel.GetComponent<RectTransform>().anchoredPosition = new Vector2(flo[2], flo[3]);
        }

        clickBackObj.SetActive(show);
    }

    private void Start()
    {
        closeButton.onClick.AddListener(() =>
       {
           parentGO.GetComponent<DOTweenAnimation>().DOPlayBackwards();    
       });

        // Besides closing, release sends the "active" state for the post operation through
        // test_global._a.
        release.onClick.AddListener(() =>
        {
            parentGO.GetComponent<DOTweenAnimation>().DOPlayBackwards();
            test_global._a("cyderel.ar_post_op", "active", null);
        });

        cancel.onClick.AddListener(() =>
        {
            parentGO.GetComponent<DOTweenAnimation>().DOPlayBackwards();
        });

        // Option 0 shows the three animation rows and option 1 hides them; any other option leaves
        // them as they are.
        clickActionDropdown.onValueChanged.AddListener((var) =>
        {
            if (var == 0)
            {
                foreach (var strS in texDic)
                {
                    strS.Key.gameObject.SetActive(true);
                    strS.Value.gameObject.SetActive(true);
                }
            }
            else if (var == 1)
            {
                foreach (var strS in texDic)
                {
                    strS.Key.gameObject.SetActive(false);
                    strS.Value.gameObject.SetActive(false);
                }
            }
        });

        // Selecting index 0 is ignored, so choosing the empty entry keeps the previous model.
        objectDropdown.onValueChanged.AddListener((var) =>
        {
            if (var > 0)
            {
                ARCameraInit.Instance.Obj = objDic[objNameList[var]];

                if (null != objDic[objNameList[var]].GetComponent<OBJ>())
                {
                    ARCameraInit.Instance.objPath = objDic[objNameList[var]].GetComponent<OBJ>().objPath.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty);

                    ARCameraInit.Instance.objPath = ARCameraInit.Instance.objPath.Replace(all_project.btn_path.Replace("\\", "/"), string.Empty);

                    ARCameraInit.Instance.SetPathList("Model", ARCameraInit.Instance.objPath);
                }
                else
                {
                    ARCameraInit.Instance.objPath = "Model/IdentifyCube/IdentifyCube.obj";
                }
                ARCameraInit.Instance.SetIdentify();
            }
        });
        // Always true because of the empty entry; setting value to 1 fires the listener above when
        // it changes the selection, so the first real object becomes the model.
        if (objectDropdown.options.Count > 0)
        {
            objectDropdown.value = 1;
        }
    }

    void Update()
    {
        
    }
}
