/*
 * Drives a two-level category browser with a paged product list. Awake caches child objects by
 * fixed hierarchy paths, hides the 3D view, and builds first-level buttons from
 * DataBase.Instance.typeStrDic when that dictionary already holds entries. SetTypeButton creates
 * one first-level button per key, plus pools of second-level and tag buttons sized to the largest
 * lists. SetTypeButtonIE fills the second-level pool for the chosen entry and opens its first item
 * through GetGoodsCategory. SetGoodsCategory posts the category and page to the goods endpoint,
 * grows the product tile pool, lays out the page buttons and starts SetImageWWW per product to
 * fetch details and cached thumbnails. Release and Init hide and show the panel by scale, keeping
 * the scroll position.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentObjUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component, so the most recent instance to wake is the one exposed.
    /// </summary>
    public static EnvironmentObjUI Instance;

    /// <summary>
    /// Current page number, starting at 1; SetGoodsCategory sets it to the requested page and
    /// PageUp/PageDown step it.
    /// </summary>
    public int categoryInt = 1;

    /// <summary>
    /// Filled in Start with the keys of DataBase.Instance.parentDict.
    /// </summary>
    List<string> typeStr;

    int fileInt;
    /// <summary>
    /// Set false by GetGoodsCategory and true on the first page-1 response, so that response calls
    /// SetCurrentPage once and the nested page-1 load it starts does not call it again.
    /// </summary>
    bool isRefresh;

    string goodUrl = string.Empty;
    string productUrl = string.Empty;
    /// <summary>
    /// Last name received through DataBase.DataObjEvent.
    /// </summary>
    string dataObjName;
    /// <summary>
    /// Last raw response text; SetGoodsCategory and every SetImageWWW coroutine write it, so
    /// overlapping requests overwrite each other's value.
    /// </summary>
    string strInit;

    /// <summary>
    /// Static list of the second-level buttons filled for the selected first-level entry;
    /// SetTypeButtonIE replaces it with a new list each time and hands that same list to each
    /// ButtonValue and to typeObjDic.
    /// </summary>
    static List<GameObject> goList = new List<GameObject>();

    /// <summary>
    /// First-level name mapped to its second-level entries, held by reference; Init compares this
    /// reference with DataBase's to detect a replaced dictionary.
    /// </summary>
    Dictionary<string, List<DataBase.LableContent>> typeStrDic;
    /// <summary>
    /// Second-level list currently shown; the unfold button uses its count to size the background.
    /// </summary>
    static List<DataBase.LableContent> _strList = new List<DataBase.LableContent>();

    /// <summary>
    /// Key is a first-level button; value is the goList last built for it, empty until that entry
    /// has been opened.
    /// </summary>
    Dictionary<GameObject, List<GameObject>> typeObjDic;

    /// <summary>
    /// Pool of second-level buttons, one per item of the longest second-level list.
    /// </summary>
    List<GameObject> gameObjList = new List<GameObject>();
    /// <summary>
    /// Pool of tag buttons, one per label of the longest LableList.
    /// </summary>
    List<GameObject> tagObjList = new List<GameObject>();
    /// <summary>
    /// Pool of product tiles; grown to the server's showCount and never shrunk.
    /// </summary>
    List<GameObject> goodsObjList = new List<GameObject>();
    /// <summary>
    /// The six page buttons; recreated whenever SetGoodsCategory runs with isBo false.
    /// </summary>
    List<GameObject> totalPageObjList = new List<GameObject>();

    Dictionary<string, List<GameObject>> contentDic;

    GameObject parentGO;

    GameObject typeAGrid;

    GameObject typeBGrid;
    GameObject tagBGrid;
    GameObject effectGrid;
    GameObject couGridObj;

    GameObject locationPathGrid;
    GameObject contentGrid;

    GameObject pageGrid;

    GameObject typeAParentObj;
    GameObject typeBParentObj;
    GameObject tagBParentObj;
    GameObject effectParentObj;

    GameObject location1Obj;
    GameObject location2Obj;
    GameObject location3Obj;

    GameObject separatorObj;
    GameObject contentMask;

    GameObject contentParentObj;

    GameObject pageParentObj;

    /// <summary>
    /// Anchored position of couGridObj saved by Release and restored by Init.
    /// </summary>
    Vector3 vecPosition;

    Text gotoText;

    Image typeBBackImage;

    Button unfoldButton;
    Button pageUpButton;
    Button pageDownButton;
    Button goButton;

    InputField gotoInputField;

    Scrollbar scrollbar;

    ScrollRect scroll;

    /// <summary>
    /// Category whose products are listed; the Go button and PageUp/PageDown read it when clicked.
    /// </summary>
    public string categoryId;
    /// <summary>
    /// Total page count from the last goods response; clamps the page input field and bounds
    /// PageDown.
    /// </summary>
    public int maxCategoryInt;

    /// <summary>
    /// Every Find below depends on the prefab hierarchy; a renamed or moved child makes the lookup
    /// return null and the following .gameObject or GetComponent call fail.
    /// </summary>
    void Awake()
    {
        parentGO = gameObject;

        Instance = parentGO.GetComponent<EnvironmentObjUI>();

        typeAGrid = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TypeAGrid").gameObject;
        typeBGrid = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TypeBGrid").gameObject;
        tagBGrid = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TagGrid").gameObject;
        effectGrid = parentGO.transform.Find("Mask/Grid/TypeContentGrid/EffectGrid").gameObject;

        locationPathGrid = parentGO.transform.Find("Mask/Grid/LocationPathGrid").gameObject;

        contentGrid = parentGO.transform.Find("Mask/Grid/ContentMask/ContentGrid").gameObject;

        contentMask = parentGO.transform.Find("Mask/Grid/ContentMask").gameObject;
        pageGrid = parentGO.transform.Find("PageGrid/Grid").gameObject;

        couGridObj = parentGO.transform.Find("Mask/Grid").gameObject;

        typeAParentObj = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TypeAGrid/TypeAButton").gameObject;
        typeBParentObj = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TypeBGrid/TypeBButton").gameObject;
        tagBParentObj = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TagGrid/TagButton").gameObject;
        effectParentObj = parentGO.transform.Find("Mask/Grid/TypeContentGrid/EffectGrid/EffectToggle").gameObject;

        location1Obj = parentGO.transform.Find("Mask/Grid/LocationPathGrid/Location1").gameObject;
        location2Obj = parentGO.transform.Find("Mask/Grid/LocationPathGrid/Location2").gameObject;
        location3Obj = parentGO.transform.Find("Mask/Grid/LocationPathGrid/Location3").gameObject;

        separatorObj = parentGO.transform.Find("Mask/Grid/LocationPathGrid/SeparatorObj").gameObject;
        contentParentObj = parentGO.transform.Find("Mask/Grid/ContentMask/ContentGrid/ContentParent").gameObject;
        pageParentObj = parentGO.transform.Find("PageGrid/Grid/PageButton").gameObject;

        gotoText = parentGO.transform.Find("PageGrid/GoToImage/Text").GetComponent<Text>();

        typeBBackImage = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TypeBGrid/TypeBBackImage").GetComponent<Image>();
        unfoldButton = parentGO.transform.Find("Mask/Grid/TypeContentGrid/TypeBGrid/UnfoldButton").GetComponent<Button>();

        pageUpButton = parentGO.transform.Find("PageGrid/PageUpButton").GetComponent<Button>();
        pageDownButton = parentGO.transform.Find("PageGrid/PageDownButton").GetComponent<Button>();
        goButton = parentGO.transform.Find("PageGrid/GOButton").GetComponent<Button>();

        vecPosition = Vector3.zero;

        gotoInputField = parentGO.transform.Find("PageGrid/GoToImage/GoToInputField").GetComponent<InputField>();

        scrollbar = parentGO.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        scroll = parentGO.transform.Find("Mask/ContentImage").GetComponent<ScrollRect>();

        // ButtonEvent only records the name it receives.
        DataBase.DataObjEvent += ButtonEvent;

        // Both endpoints are the server address plus a configured path; the session token is
        // appended at request time.
        goodUrl = all_project.url_ip + GetExml.Get("url_goods_category");
        productUrl = all_project.url_ip + GetExml.Get("url_goods_product");

        typeStrDic = DataBase.Instance.typeStrDic;

        typeObjDic = new Dictionary<GameObject, List<GameObject>>();

        contentDic = new Dictionary<string, List<GameObject>>();

        // Stops the scene viewport component while the panel is shown; Release turns it back on.
        GameObject.Find("Scene").GetComponent<update_viewport>().enabled = false;

        // A zero-size rect stops that camera drawing anything; neither Release nor Init restores
        // its size.
        lightCamera.fc.GetComponent<Camera>().rect = new Rect(0, 0, 0, 0);

        // With no data yet nothing is built here; Init builds the buttons later once DataBase
        // holds a different, non-empty dictionary.
        if(typeStrDic.Count > 0)
        {
            SetTypeButton();
        }
    }

    void Start()
    {
        typeStr = new List<string>();
        
        foreach(var a in DataBase.Instance.parentDict)
        {
            typeStr.Add(a.Key);
        }

        // Toggles between showing the first ten second-level buttons and all of them, and does
        // nothing for ten or fewer. The background height is 22 per row of ten: 25 items give 25 /
        // 10 + 1 = 3 rows, so 66.
        unfoldButton.onClick.AddListener(() => {
            if(goList.Count > 10)
            {
                for(int i = 0; i < goList.Count; i++)
                {
                    // The icons are flipped only after the loop, so every pass takes the same
                    // branch.
                    if (unfoldButton.transform.Find("UnfoldImage").gameObject.activeSelf)
                    {
                        goList[i].SetActive(true);

                        typeBBackImage.rectTransform.sizeDelta = new Vector2(597, 22 * (_strList.Count / 10 + 1));
                    }
                    else if (unfoldButton.transform.Find("PackUPImage").gameObject.activeSelf)
                    {
                        goList[i].SetActive(i < 10 ? true : false);
                        typeBBackImage.rectTransform.sizeDelta = new Vector2(597, 22);
                    }
                }

                // The two icons are inverted together, so exactly one stays active and marks the
                // next action.
                unfoldButton.transform.Find("UnfoldImage").gameObject.SetActive(!unfoldButton.transform.Find("UnfoldImage").gameObject.activeSelf);
                unfoldButton.transform.Find("PackUPImage").gameObject.SetActive(!unfoldButton.transform.Find("PackUPImage").gameObject.activeSelf);
            }
        });
        
    }

    void Update()
    {
        // Reapplies the shared scroll sensitivity to the ScrollRect every frame.
        StartScript.SetScrollSensitivity(scroll);
    }

    /// <summary>
    /// Hides by scaling to zero rather than deactivating, so running coroutines continue and Init
    /// can show the panel again at the saved scroll position.
    /// </summary>
    public void Release()
    {
        vecPosition = couGridObj.GetComponent<RectTransform>().anchoredPosition;
        GameObject.Find("Scene").GetComponent<update_viewport>().enabled = true;
        parentGO.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Shows the panel again, rebuilding the category buttons if DataBase now holds a new
    /// dictionary.
    /// </summary>
    public void Init()
    {
        GameObject.Find("Scene").GetComponent<update_viewport>().enabled = false;

        lightCamera.fc.GetComponent<Camera>().rect = new Rect(0, 0, 0, 0);

        // An inactive panel stays scaled to zero; SetContent must activate it before Init can show
        // it.
        if (!parentGO.activeSelf)
        {
            parentGO.transform.localScale = Vector3.zero;
            return;
        }
        Debug.Log(1);
        // Reference comparison: only a different dictionary object triggers a rebuild, and an
        // empty one leaves the old buttons in place.
        if(typeStrDic != DataBase.Instance.typeStrDic)
        {
            typeStrDic = DataBase.Instance.typeStrDic;

            if(typeStrDic.Count > 0)
            {
                // Destroys each first-level button and the second-level buttons recorded for it,
                // then both pools, so SetTypeButton starts from empty lists; typeObjDic must be
                // empty for it to pick the first button correctly.
                foreach(var goT in typeObjDic)
                {
                    foreach(var go in goT.Value)
                    {
                        Destroy(go);
                    }
                    Destroy(goT.Key);
                }

                foreach(var typeBObj in gameObjList)
                {
                    Destroy(typeBObj);
                }

                foreach (var tagObj in tagObjList)
                {
                    Destroy(tagObj);
                }

                typeObjDic.Clear();
                gameObjList.Clear();
                tagObjList.Clear();

                SetTypeButton();
            }
        }

        // Product tiles and page buttons are kept as they were; only the visibility, scroll
        // position and rotation are reset.
        parentGO.transform.localScale = Vector3.one;

        couGridObj.GetComponent<RectTransform>().anchoredPosition = vecPosition;

        couGridObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Activation is what lets a following Init show the panel instead of keeping it hidden.
    /// </summary>
    public void SetContent()
    {
        parentGO.SetActive(true);
    }

    /// <summary>
    /// Builds the first-level buttons and sizes the shared pools, then opens the first entry.
    /// Callers run it only when typeStrDic is non-empty.
    /// </summary>
    public void SetTypeButton()
    {
        int maxTypeBCount = 0;

        int maxTagCount = 0;

        GameObject firstTypeAObj = new GameObject();

        foreach(var a in typeStrDic)
        {
            GameObject go = Instantiate(typeAParentObj);
            go.name = a.Key;
            go.transform.Find("Text").GetComponent<Text>().text = a.Key;
            go.SetActive(true);
            go.transform.SetParent(typeAGrid.transform);
            go.transform.localScale = Vector3.one;

            // The handler looks the list up by button name at click time, in whatever dictionary
            // typeStrDic then holds.
            go.GetComponent<Button>().onClick.AddListener(()=> {
                StartCoroutine(SetTypeButtonIE(go, typeStrDic[go.name]));
            });

            // typeObjDic gains an entry at the end of each pass, so this is true only on the first
            // pass and picks the first enumerated key.
            if(typeObjDic.Count == 0)
            {
                firstTypeAObj = go;
            }


            // Tracks the longest second-level list; lists of 3, 12 and 7 give a pool of 12
            // buttons.
            maxTypeBCount = maxTypeBCount > a.Value.Count ? maxTypeBCount : a.Value.Count;

            foreach (var b in a.Value)
            {
                maxTagCount = maxTagCount > b.LableList.Count ? maxTagCount : b.LableList.Count;
            }

            typeObjDic.Add(go, new List<GameObject>());
        }

        // Pool entries start hidden; each Text child gets a ButtonValue pointing at the third
        // breadcrumb object.
        for(int j = 0; j < maxTypeBCount; j++)
        {
            GameObject go = Instantiate(typeBParentObj);
            go.transform.SetParent(typeBGrid.transform);
            go.transform.Find("Text").gameObject.AddComponent<ButtonValue>().Location3Obj = location3Obj;
            go.transform.localScale = Vector3.one;
            go.SetActive(false);

            gameObjList.Add(go);
        }

        for(int q = 0; q < maxTagCount; q++)
        {
            GameObject go = Instantiate(tagBParentObj);
            go.transform.SetParent(tagBGrid.transform);
            go.transform.localScale = Vector3.one;
            go.SetActive(false);

            tagObjList.Add(go);
        }
        
        // Opens the first entry as if its button had been clicked.
        StartCoroutine(SetTypeButtonIE(firstTypeAObj, typeStrDic[firstTypeAObj.name]));
    }

    /// <summary>
    /// Fills the second-level pool for one first-level entry, one item per frame, then selects its
    /// first item. Needs strList.Count no larger than gameObjList, which the sizing in
    /// SetTypeButton ensures for lists from the same dictionary.
    /// </summary>
    IEnumerator SetTypeButtonIE(GameObject go , List<DataBase.LableContent> strList)
    {
        _strList = strList;

        location2Obj.transform.Find("Text").GetComponent<Text>().text = go.name;

        // Scales the breadcrumb layout to 0.23 of the text's preferred size.
        location2Obj.GetComponent<LayoutElement>().minWidth = location2Obj.transform.Find("Text").GetComponent<Text>().preferredWidth * 0.23f;
        location2Obj.GetComponent<LayoutElement>().minHeight = location2Obj.transform.Find("Text").GetComponent<Text>().preferredHeight * 0.23f;

        // Re-enables every first-level button, then disables the chosen one so it cannot be
        // clicked again while selected.
        foreach(var key in typeObjDic)
        {
            key.Key.GetComponent<Button>().enabled = true;
        }

        go.GetComponent<Button>().enabled = false;

        typeBBackImage.gameObject.SetActive(false);

        unfoldButton.gameObject.SetActive(false);

        foreach (GameObject golist in gameObjList)
        {
            golist.SetActive(false);
        }

        // Starts folded: one row of height 22 with the unfold icon active.
        typeBBackImage.rectTransform.sizeDelta = new Vector2(597, 22);

        unfoldButton.transform.Find("UnfoldImage").gameObject.SetActive(true);
        unfoldButton.transform.Find("PackUPImage").gameObject.SetActive(false);

        // A new list, so the list stored in typeObjDic for the previously chosen entry keeps its
        // contents.
        goList = new List<GameObject>();

        for(int i = 0; i < strList.Count; i++)
        {
            // Background and unfold button appear only when the entry has at least one item.
            typeBBackImage.gameObject.SetActive(true);
            unfoldButton.gameObject.SetActive(true);

            gameObjList[i].name = strList[i].CategoryName;
            gameObjList[i].transform.Find("Text").GetComponent<Text>().text = strList[i].CategoryName;
            gameObjList[i].transform.Find("Text").GetComponent<ButtonValue>().Value = strList[i].CategoryName;
            gameObjList[i].transform.Find("Text").GetComponent<ButtonValue>().CategoryId = strList[i].CategoryId;
            // Each button shares the live goList and tag pool, so ButtonValue works on the same
            // objects this class manages.
            gameObjList[i].transform.Find("Text").GetComponent<ButtonValue>().ContainerList = goList;
            gameObjList[i].transform.Find("Text").GetComponent<ButtonValue>().LabelObjList = tagObjList;
            gameObjList[i].transform.Find("Text").GetComponent<ButtonValue>().LabelStrList = strList[i].LableList;

            // Only the first ten are visible until the unfold button is used.
            gameObjList[i].SetActive(i < 10 ? true : false);

            goList.Add(gameObjList[i]);

            yield return null;
        }

        // Selects the first second-level item and loads its products. An empty strList makes
        // goList[0] throw, and the catch then hides all product tiles and the third breadcrumb;
        // any exception from OnButton or GetGoodsCategory lands there as well.
        try
        {
            location3Obj.SetActive(true);

            goList[0].transform.Find("Text").GetComponent<Button>().interactable = false;

            goList[0].transform.Find("Text").GetComponent<ButtonValue>().OnButton();

            GetGoodsCategory(strList[0].CategoryId);
        }
        catch
        {
            foreach (GameObject gaObj in goodsObjList)
            {
                gaObj.SetActive(false);
            }

            location3Obj.SetActive(false);
        }

        typeObjDic[go] = goList;

        yield return null;
    }

    public void ButtonEvent(string _name)
    {
        dataObjName = _name;
    }

    /// <summary>
    /// Starts product loading for a category at page 1 and wires the paging controls.
    /// </summary>
    public void GetGoodsCategory(string _categoryId)
    {
        isRefresh = false;

        // Clamps the typed page to 1..maxCategoryInt: typing 40 with 12 pages becomes 12, typing 0
        // becomes 1.
        gotoInputField.onValueChanged.AddListener(delegate {
            if(int.Parse(gotoInputField.text) > maxCategoryInt)
            {
                gotoInputField.text = maxCategoryInt.ToString();
            }

            if (int.Parse(gotoInputField.text) < 1)
            {
                gotoInputField.text = 1.ToString();
            }
        });

        categoryId = _categoryId;

        // Removing before adding keeps PageUp and PageDown registered once however often this
        // runs.
        pageUpButton.onClick.RemoveListener(PageUp);
        pageUpButton.onClick.AddListener(PageUp);
        pageDownButton.onClick.RemoveListener(PageDown);
        pageDownButton.onClick.AddListener(PageDown);
        // Reads the categoryId field when clicked, so the latest category applies.
        goButton.onClick.AddListener(()=> {
            StartCoroutine(SetGoodsCategory(categoryId, int.Parse(gotoInputField.text), true, false));
        });

        // isBo false recreates the page buttons; istotal true relabels them from 1 and shows the
        // total page.
        StartCoroutine(SetGoodsCategory(_categoryId,1, false, true));
    }

    /// <summary>
    /// Loads one page of products. isBo true keeps the existing page buttons and only hides them;
    /// false destroys and recreates six. istotal true relabels visible buttons as 1..n and puts the
    /// total on the last.
    /// </summary>
    IEnumerator SetGoodsCategory(string _categoryId, int currentPage , bool isBo , bool istotal)
    {
        foreach (GameObject go in goodsObjList)
        {
            go.SetActive(false);
        }

        WWWForm wwwform = new WWWForm();

        categoryInt = currentPage;

        wwwform.AddField("categoryId", _categoryId);
        // The type field is "1" when LoginUI.value is "AR" and "2" otherwise.
        wwwform.AddField("type", LoginUI.value == "AR" ? "1" : "2");
        wwwform.AddField("currentPage", currentPage);
        wwwform.AddField("showCount", int.Parse(GetExml.Get("showCount")));

        WWW www = new WWW(goodUrl + DataBase.Instance.token, wwwform);
        // Polls once per frame until the request completes.
        while (!www.isDone)
        {
            yield return 1;
        }

        if (www.error == null)
        {
            Debug.Log(www.text);

            strInit = www.text;

            JsonData jsonData = JsonMapper.ToObject(strInit);
            JsonData dataJD = jsonData["data"];
            JsonData pageJD = jsonData["page"];

            // Grows the tile pool to the server's showCount; existing tiles are reused and never
            // removed.
            if(goodsObjList.Count != int.Parse(pageJD["showCount"].ToString()))
            {
                for (int i = goodsObjList.Count; i < int.Parse(pageJD["showCount"].ToString()); i++)
                {
                    GameObject goObj = Instantiate(contentParentObj);
                    goObj.transform.SetParent(contentGrid.transform);
                    goObj.transform.localScale = Vector3.one;
                    goObj.AddComponent<DownLoad>();
                    goObj.SetActive(false);
                    goodsObjList.Add(goObj);
                }
            }

            // Shows the total page count in the jump label.
            gotoText.text = "共" + pageJD["totalPage"].ToString() + "页，跳转至:";
            maxCategoryInt = int.Parse(pageJD["totalPage"].ToString());

            // Widens the jump label's container as its text grows: preferredWidth 341 gives 128.8,
            // and 378.78 gives 128.8 + 4.7 × 2 = 138.2.
            gotoText.transform.parent.GetComponent<LayoutElement>().minWidth = 128.8f + 4.7f * ((gotoText.preferredWidth - 341) / 18.89f);

            if (!isBo)
            {
                for (int i = 0; i < totalPageObjList.Count; i++)
                {
                    Destroy(totalPageObjList[i]);
                }

                totalPageObjList.Clear();

                // Six page buttons labelled 1 to 6, hidden until the loop below, sharing the input
                // field and this same list.
                for(int i = 0; i < 6; i++)
                {
                    GameObject goObj = Instantiate(pageParentObj);
                    goObj.transform.SetParent(pageGrid.transform);
                    goObj.transform.localScale = Vector3.one;
                    goObj.transform.Find("Text").GetComponent<Text>().text = (i + 1).ToString();
                    goObj.SetActive(false);
                    goObj.AddComponent<PageButton>().categoryId = _categoryId;
                    goObj.GetComponent<PageButton>().gotoInputField = gotoInputField;
                    goObj.GetComponent<PageButton>().totalPageObjList = totalPageObjList;
                    goObj.GetComponent<PageButton>().totalPage = maxCategoryInt;
                    totalPageObjList.Add(goObj);
                }

                // Page 1 is current after a rebuild, so its button is disabled and the input
                // resets to 1.
                totalPageObjList[0].GetComponent<Button>().interactable = false;

                gotoInputField.text = 1.ToString();
            }
            else
            {
                foreach(GameObject go in totalPageObjList)
                {
                    go.SetActive(false);
                }
            }

            // Shows min(totalPage, 6) buttons: 4 pages show 4, 20 pages show 6.
            for (int i = 0; i < (int.Parse(pageJD["totalPage"].ToString()) >= 6 ? 6 : int.Parse(pageJD["totalPage"].ToString())); i++)
            {
                if (istotal)
                {
                    totalPageObjList[i].transform.Find("Text").GetComponent<Text>().text = (i + 1).ToString();
                }
                totalPageObjList[i].SetActive(true);
            }

            // With more than six pages and istotal set, the ellipsis Text moves to just before the
            // last child and the last button shows the total; 20 pages read 1–5, ellipsis, 20.
            if (int.Parse(pageJD["totalPage"].ToString()) > 6 && istotal)
            {
                pageGrid.transform.Find("Text").gameObject.SetActive(true);
                pageGrid.transform.Find("Text").SetSiblingIndex(pageGrid.transform.childCount - 2);
                totalPageObjList[totalPageObjList.Count - 1].transform.Find("Text").GetComponent<Text>().text = pageJD["totalPage"].ToString();
                totalPageObjList[totalPageObjList.Count - 1].SetActive(true);
            }
            // SetCurrentPage starts another page-1 load with isBo true; isRefresh keeps that load
            // from repeating this step.
            if(currentPage == 1 && !isRefresh)
            {
                isRefresh = true;
                SetCurrentPage(_categoryId, currentPage, int.Parse(pageJD["totalPage"].ToString()));
            }

            yield return null;

            // Clears and shows one tile per returned item, then starts one detail-and-image
            // coroutine per item, one per frame. The item count is expected to stay within
            // showCount, the pool size.
            if (dataJD.Count > 0)
            {
                for (int j = 0; j < dataJD.Count; j++)
                {
                    goodsObjList[j].transform.Find("Button").GetComponent<Image>().sprite = null;
                    goodsObjList[j].transform.Find("Image/NameText").GetComponent<Text>().text = string.Empty;
                    goodsObjList[j].SetActive(true);
                }

                for (int j = 0; j < dataJD.Count; j++)
                {
                    StartCoroutine(SetImageWWW(dataJD[j]["image"].ToString(), j, dataJD[j]["productName"].ToString(), dataJD[j]["productId"].ToString()));

                    yield return null;
                }
            }

            yield return null;
        }
        else
        {
            Debug.Log(www.text);
        }
    }

    /// <summary>
    /// Relabels the six page buttons around the current page, toggles the two ellipsis objects
    /// (Text1 moved to sibling index 2, Text moved to the end), then loads that page. With six or
    /// fewer pages no branch applies and labels stay as they are.
    /// </summary>
    public void SetCurrentPage(string _categoryId, int _currentPage , int _maxCurrentPage)
    {
        pageGrid.transform.Find("Text").gameObject.SetActive(false);
        pageGrid.transform.Find("Text1").gameObject.SetActive(false);

        Debug.Log(1);

        // Middle case: buttons 1–4 show current to current+3; page 7 of 20 gives 7, 8, 9, 10
        // between both ellipses.
        if (_currentPage >= 5 && _currentPage < _maxCurrentPage - 4)
        {
            for (int i = 1; i < totalPageObjList.Count - 1; i++)
            {
                if (_currentPage + i - 1 <= _maxCurrentPage)
                {
                    totalPageObjList[i].transform.Find("Text").GetComponent<Text>().text = (_currentPage + i - 1).ToString();
                    totalPageObjList[i].GetComponent<PageButton>().SetCurrentPage(_currentPage , true);
                }
            }

            Debug.Log(3333);

            pageGrid.transform.Find("Text1").gameObject.SetActive(true);

            pageGrid.transform.Find("Text1").SetSiblingIndex(2);

            pageGrid.transform.Find("Text").gameObject.SetActive(true);

            pageGrid.transform.Find("Text").SetSiblingIndex(pageGrid.transform.childCount - 1);
        }
        else if(_currentPage < 5 && _maxCurrentPage > 6)
        {
            if(_currentPage >= 1)
            {
                for(int i = 0; i < totalPageObjList.Count - 1; i++)
                {
                    totalPageObjList[i].transform.Find("Text").GetComponent<Text>().text = (i + 1).ToString();
                    totalPageObjList[i].GetComponent<PageButton>().SetCurrentPage(_currentPage, true);
                }
            }
            
            pageGrid.transform.Find("Text").gameObject.SetActive(true);

            pageGrid.transform.Find("Text1").gameObject.SetActive(false);

            pageGrid.transform.Find("Text").SetSiblingIndex(pageGrid.transform.childCount - 1);
        }
        else if(_currentPage > _maxCurrentPage - 5 && _maxCurrentPage > 6)
        {
            if (_currentPage <= _maxCurrentPage)
            {
                for (int i = 1; i < totalPageObjList.Count; i++)
                {
                    totalPageObjList[i].transform.Find("Text").GetComponent<Text>().text = (_maxCurrentPage - totalPageObjList.Count + 1 + i).ToString();
                    totalPageObjList[i].GetComponent<PageButton>().SetCurrentPage(_currentPage, true);
                }
            }

            pageGrid.transform.Find("Text1").gameObject.SetActive(true);

            pageGrid.transform.Find("Text").gameObject.SetActive(false);

            pageGrid.transform.Find("Text1").SetSiblingIndex(2);
        }


        // isBo true keeps the relabelled buttons; istotal false leaves their labels alone.
        StartCoroutine(SetGoodsCategory(_categoryId,_currentPage, true, false));
    }

    /// <summary>
    /// Fills tile j with product details, download state and a thumbnail cached under
    /// Application.dataPath/Video.
    /// </summary>
    IEnumerator SetImageWWW(string url , int j , string productName ,string productId)
    {
        yield return null;

        if (!Directory.Exists(Application.dataPath + "/Video"))
        {
            Directory.CreateDirectory(Application.dataPath + "/Video");
        }

        // Cache name is the image URL with the configured prefix removed and slashes turned into
        // underscores, so remaining path parts become one file name.
        string imageName = url.Replace(GetExml.Get("imageName"), string.Empty).Replace("/", "_");

        WWWForm wwwform = new WWWForm();

        wwwform.AddField("productId", productId);
        wwwform.AddField("userId", all_project.userId);

        WWW www = new WWW(productUrl + DataBase.Instance.token, wwwform);

        yield return www;

        strInit = www.text;

        JsonData jsonData = JsonMapper.ToObject(strInit);
        JsonData dataJD = jsonData["data"];

        goodsObjList[j].GetComponent<DownLoad>().model_path = dataJD["uriPath"].ToString();
        goodsObjList[j].GetComponent<DownLoad>().ch_name = dataJD["productName"].ToString();
        // A product with a non-null fileName counts as downloaded when a Model folder named after
        // it without ".zip" exists under btn_path; then the completed icon replaces the download
        // button.
        if(dataJD["fileName"] != null)
        {
            goodsObjList[j].GetComponent<DownLoad>().file_name = dataJD["fileName"].ToString();

            if(Directory.Exists(all_project.btn_path + "Model/" + dataJD["fileName"].ToString().Replace(".zip" , string.Empty)))
            {
                goodsObjList[j].transform.Find("DownLoadButton").gameObject.SetActive(false);
                goodsObjList[j].transform.Find("DownLoadButton").GetComponent<Button>().enabled = false;
                goodsObjList[j].transform.Find("SliderBackImage").gameObject.SetActive(false);
                goodsObjList[j].transform.Find("CompleteImage").gameObject.SetActive(true);
            }
            else
            {
                goodsObjList[j].transform.Find("DownLoadButton").gameObject.SetActive(true);
                goodsObjList[j].transform.Find("DownLoadButton").GetComponent<Button>().enabled = true;
                goodsObjList[j].transform.Find("SliderBackImage").gameObject.SetActive(false);
                goodsObjList[j].transform.Find("CompleteImage").gameObject.SetActive(false);
            }
        }

        // Tiles are reused across pages, so old handlers are cleared before adding one for this
        // product.
        goodsObjList[j].transform.Find("DownLoadButton").GetComponent<Button>().onClick.RemoveAllListeners();
        // Starts DownLoad on this tile, passing the completed icon, progress slider and button for
        // it to update.
        goodsObjList[j].transform.Find("DownLoadButton").GetComponent<Button>().onClick.AddListener(()=> {
            goodsObjList[j].transform.Find("DownLoadButton").gameObject.SetActive(false);
            goodsObjList[j].transform.Find("DownLoadButton").GetComponent<Button>().enabled = false;
            goodsObjList[j].transform.Find("CompleteImage").gameObject.SetActive(false);
            goodsObjList[j].transform.Find("SliderBackImage").gameObject.SetActive(true);
            goodsObjList[j].GetComponent<DownLoad>().GetDownLoad(goodsObjList[j].transform.Find("CompleteImage").gameObject,
            goodsObjList[j].transform.Find("SliderBackImage").gameObject,
            goodsObjList[j].transform.Find("DownLoadButton").gameObject);
        });

        // Not cached: fetch from the URL with one retry, set the name either way, and on success
        // build the sprite and write the bytes to the cache.
        if (!File.Exists(Application.dataPath + "/Video/" + imageName))
        {
            WWW imageWWW = new WWW(url);

            yield return imageWWW;

            if (imageWWW.error != null)
            {
                imageWWW = new WWW(url);
                yield return imageWWW;
            }

            goodsObjList[j].transform.Find("Image/NameText").GetComponent<Text>().text = productName;

            if (imageWWW.error == null)
            {
                goodsObjList[j].transform.Find("Button").GetComponent<Image>().sprite = Sprite.Create(imageWWW.texture, new Rect(0, 0, imageWWW.texture.width, imageWWW.texture.height), Vector2.one);
                File.WriteAllBytes(Application.dataPath + "/Video/" + imageName, imageWWW.bytes);
            }
        }
        else
        {
            // Cached: load from the local file, falling back once to the URL on error; a fallback
            // image is not rewritten to the cache.
            WWW imageWWW = new WWW("file://" + Application.dataPath + "/Video/" + imageName);

            yield return imageWWW;

            if (imageWWW.error != null)
            {
                imageWWW = new WWW(url);

                yield return imageWWW;
            }

            if (imageWWW.error == null)
            {
                goodsObjList[j].transform.Find("Button").GetComponent<Image>().sprite = Sprite.Create(imageWWW.texture, new Rect(0, 0, imageWWW.texture.width, imageWWW.texture.height), Vector2.one);
            }
            goodsObjList[j].transform.Find("Image/NameText").GetComponent<Text>().text = productName;
        }
    }

    /// <summary>
    /// Steps back one page only above page 1; the decrement happens before the load starts, and
    /// each page button is told the new page.
    /// </summary>
    void PageUp()
    {
        if (categoryInt > 1)
        {
            StartCoroutine(SetGoodsCategory(categoryId, categoryInt -= 1, true, false));
            foreach (GameObject go in totalPageObjList)
            {
                go.GetComponent<PageButton>().GetCurrentPage(categoryInt);
            }
        }
    }

    /// <summary>
    /// Steps forward one page only below maxCategoryInt, incrementing before the load and informing
    /// each page button.
    /// </summary>
    void PageDown()
    {
        if (categoryInt < maxCategoryInt)
        {
            StartCoroutine(SetGoodsCategory(categoryId, categoryInt += 1, true, false));
            foreach (GameObject go in totalPageObjList)
            {
                go.GetComponent<PageButton>().GetCurrentPage(categoryInt);
            }
        }
    }
}
