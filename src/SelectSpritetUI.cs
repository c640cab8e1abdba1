/*
 * Drives one shared picker panel that shows local textures, sounds, videos or text-and-image
 * content as clickable tiles in a single grid, and writes the picked item into the target the
 * caller passed in. Each Set* method stores its targets in fields and labels the panel with a
 * category title. That title is the key into selectDic, which keeps the tiles built for each
 * category so a later call can reactivate them instead of building them again. Tiles are rebuilt
 * only when the size of the source collection no longer matches the cached list. Clicking a tile
 * applies the choice and hides the panel, and the search box and scroll buttons act on whichever
 * list is current.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectSpritetUI : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to this component, so other scripts can open the picker through it.
    /// </summary>
    public static SelectSpritetUI Instance;
    private GameObject parentGO;
    private GameObject prefabImageObj;
    private GameObject prefabGridObj;
    private Text nameText;
    private Button closeButton;

    //获取贴图写入位置
    private static Text Pltext;

    //获取图片
    private static Image ima;

    //获取贴图
    private static Material mat;

    /// <summary>
    /// These targets are static, and each Set* call overwrites them. Tile click handlers read them
    /// when clicked, not when built, so cached tiles act on the target of the latest call.
    /// </summary>
    private static InputField textureText;
    private static InputField aviText;
    private static InputField soundText;
    private static GameObject textButObj;
    private Button upButton;
    private Button downButton;
    private Scrollbar scrollbar;
    private InputField findInputField;
    /// <summary>
    /// Holds the tiles of the category shown now. After a Set* call it is the same list object that
    /// selectDic holds under the current title, and the search filter walks it.
    /// </summary>
    private List<GameObject> selectScriptObjList = new List<GameObject>();
    /// <summary>
    /// Caches built tiles keyed by the panel title text, one entry per picker category. All tiles
    /// live under the same grid, so showing one category means deactivating the tiles of every
    /// other key.
    /// </summary>
    private Dictionary<string, List<GameObject>> selectDic = new Dictionary<string, List<GameObject>>();
    //本地材质列表是否按识别图筛选过
    private bool identifyList;

    /// <summary>
    /// Finds the child widgets by fixed hierarchy paths, so renaming or moving those children makes
    /// these lookups fail here. The panel ends hidden until a Set* method activates it.
    /// </summary>
    private void Awake()
    {
        parentGO = gameObject;
        prefabImageObj = parentGO.transform.Find("Mask/Grid/PrefabImage").gameObject;
        prefabGridObj = parentGO.transform.Find("Mask/Grid").gameObject;
        nameText = parentGO.transform.Find("BackImage/Text").GetComponent<Text>();
        Instance = parentGO.GetComponent<SelectSpritetUI>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();
        upButton = parentGO.transform.Find("Scrollbar/UPButton").GetComponent<Button>();
        downButton = parentGO.transform.Find("Scrollbar/DownButton").GetComponent<Button>();
        scrollbar = parentGO.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        findInputField = parentGO.transform.Find("FindInputField").GetComponent<InputField>();
        parentGO.transform.localScale = Vector3.one;
        parentGO.SetActive(false);
    }

    private void Start()
    {
        closeButton.onClick.AddListener(() =>
        {
            parentGO.SetActive(false);
        });
        // Filters the current list by case-insensitive substring match on each tile's GameObject
        // name. An empty search string matches every tile, because IndexOf of an empty string
        // returns 0. SetTexture names tiles after the texture dictionary value or '空', while the
        // other pickers leave the instantiated name.
        findInputField.onValueChanged.AddListener((string var) => {
            foreach (var item in selectScriptObjList)
            {
                string name = item.name.ToLower();
                if (name.IndexOf(findInputField.text.ToLower()) >= 0)
                {
                    item.SetActive(true);
                }
                else
                {
                    item.SetActive(false);
                }
            }
        });
    }
    private void Update()
    {
    }

    //赋值贴图
    public void SetTexture(Material _mat, string name, Image _ima, InputField _textureText, bool isBo)
    {
        // Opens the texture picker. _mat, _ima and _textureText choose what a click updates. A
        // name equal to '识别图' limits the list to textures whose name lacks '.png'. isBo is
        // captured by the click handlers built in this call only.
        ima = _ima;
        mat = _mat;
        textureText = _textureText;
        if (_textureText != null)
        {
            Pltext = _textureText.transform.Find("Placeholder").GetComponent<Text>();
        }
        // An index equal to childCount moves the panel to the last sibling, so it is drawn over
        // the other children of its parent.
        parentGO.transform.SetSiblingIndex(parentGO.transform.parent.childCount);
        nameText.text = "本地材质";
        // Reuses the cached list for this title, or starts an empty one that the count check below
        // will fill.
        if (selectDic.ContainsKey(nameText.text))
        {
            selectScriptObjList = selectDic[nameText.text];
        }
        else
        {
            selectScriptObjList = new List<GameObject>();
        }
        // Shows only this category's cached tiles; the tiles of the other categories share the
        // grid and are hidden.
        foreach (var item in selectDic)
        {
            if (item.Key != nameText.text)
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(false);
                }
            }
            else
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(true);
                }
            }
        }
        // Rebuilds when the texture count differs from the cached tile count, or when the
        // identify-image filter differs from the previous build. Example: textureDic has 10
        // entries including 'null.png' and no filter is set. The build adds 9 grid tiles plus the
        // null tile, 10 in total, so the next unfiltered call with 10 textures reuses them.
        if (ProjectUI.Instance.textureDic.Count != selectScriptObjList.Count || identifyList != (name == "识别图"))
        {
            identifyList = name == "识别图";
            // Destroys the old tiles for this title and clears the cached list in place before
            // building fresh ones.
            foreach (var item in selectDic)
            {
                if (item.Key == nameText.text)
                {
                    foreach (var item1 in item.Value)
                    {
                        Destroy(item1);
                    }
                    item.Value.Clear();
                    selectScriptObjList = new List<GameObject>();
                }
            }
            // Holds the '空' tile. It is replaced by the tile built from 'null.png' when one
            // exists, and it is appended after the loop so the empty choice comes last in the
            // grid.
            GameObject null_obj = new GameObject();
            foreach (KeyValuePair<Texture2D, String> item in ProjectUI.Instance.textureDic)
            {
                // With the identify-image filter on, textures whose name contains '.png' are
                // skipped.
                if (name != "识别图" || (name == "识别图" && item.Key.name.IndexOf(".png") < 0))
                {
                    GameObject gameObj = Instantiate(prefabImageObj);
                    gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture = item.Key;
                    gameObj.transform.Find("Text").GetComponent<Text>().text = item.Key.name;
                    StartScript.TextSize(gameObj.transform.Find("Text").GetComponent<Text>(), 75f);
                    // The tile's GameObject name is the dictionary value. The search filter
                    // matches this name, and click handling passes it on as the picked name.
                    gameObj.name = item.Value;
                    gameObj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // For a material target, the picked texture becomes mainTexture and its
                        // name gets '_textured' appended once; the IndexOf check keeps repeated
                        // picks from stacking the suffix. The input field shows the name without
                        // the suffix. mainTexture now refers to the same Texture object the tile
                        // shows, so the rename applies to that texture wherever it is used.
                        if (mat != null && ima == null)
                        {
                            if (Pltext != null)
                            {
                                Pltext.text = gameObj.name;
                            }
                            mat.mainTexture = gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture;
                            if (mat.mainTexture.name.IndexOf("_textured") < 0)
                            {
                                mat.mainTexture.name = gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture.name + "_textured";
                            }
                            if (textureText != null)
                            {
                                if (!isBo)
                                {
                                    textureText.text = mat.mainTexture.name.Replace("_textured", string.Empty);
                                }
                                else
                                {
                                    textureText.text = mat.mainTexture.name.Replace("_textured", string.Empty);
                                }
                            }
                        }
                        else if (ima != null)
                        {
                            if (Pltext != null)
                            {
                                Pltext.text = gameObj.name;
                            }
                            // For an image target, a new Sprite covering the whole texture, with
                            // its pivot at the bottom-left corner, replaces the image's sprite.
                            // The sprite name follows the same single '_textured' suffix rule.
                            Texture2D texture2D = gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture as Texture2D;
                            ima.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
                            if (gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture.name.IndexOf("_textured") < 0)
                            {
                                ima.sprite.name = gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture.name + "_textured";
                            }
                            else
                            {
                                ima.sprite.name = gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture.name;
                            }
                            if (textureText != null)
                            {
                                textureText.text = ima.sprite.name.Replace("_textured", string.Empty);
                            }
                        }
                        else if (CompileUI.Instance != null)
                        {
                            // With neither a material nor an image target, the texture goes to
                            // CompileUI's replace handler if that panel exists.
                            CompileUI.Instance.SetReplace(gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture);
                        }
                        if (null != ARCameraInit.Instance)
                        {
                            // Each pick is also reported to ARCameraInit when it is present. It
                            // receives the tile name, and the same name with btn_path removed
                            // after the forward slashes in btn_path are turned into backslashes.
                            ARCameraInit.Instance.SetPathList(gameObj.name, gameObj.name.Replace(all_project.btn_path.Replace("/", "\\"), string.Empty));
                        }
                        parentGO.SetActive(false);
                    });
                    gameObj.transform.localScale = Vector3.one;
                    gameObj.SetActive(true);
                    // The 'null.png' texture becomes the '空' tile. Its preview is hidden, and a
                    // fixed icon from the asset bundle is drawn instead in a new child Image of 74
                    // by 74 units.
                    if (item.Key.name == "null.png")
                    {
                        gameObj.transform.name = "空";
                        GameObject image = new GameObject();
                        Texture2D texture2D = GetAssetBundle.Instance.GetTexture("SaveTexture_TextureIcon");
                        image.AddComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector3.one);
                        image.transform.SetParent(gameObj.transform.Find("Button"));
                        image.transform.localScale = Vector3.one;
                        image.transform.localPosition = Vector3.zero;
                        image.name = "Image";
                        image.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(74f, 74f);
                        gameObj.transform.Find("Button/RawImage").gameObject.SetActive(false);
                        gameObj.transform.Find("Text").GetComponent<Text>().text = "空";
                        null_obj = gameObj;
                    }
                    else
                    {
                        gameObj.transform.SetParent(prefabGridObj.transform);
                        // Only tiles other than the '空' tile are parented and listed here; the '空'
                        // tile joins after the loop.
                        selectScriptObjList.Add(gameObj);
                    }
                }
            }
            // If no 'null.png' texture existed, this adds the bare GameObject created above, so
            // the list then holds one more item than the textures shown.
            selectScriptObjList.Add(null_obj);
            null_obj.transform.SetParent(prefabGridObj.transform);
            // Stores the new list under the current title so the next call with the same title can
            // reuse it.
            if (!selectDic.ContainsKey(nameText.text))
            {
                selectDic.Add(nameText.text, selectScriptObjList);
            }
            else
            {
                selectDic[nameText.text] = selectScriptObjList;
            }
        }
        parentGO.SetActive(true);
    }

    /// <summary>
    /// Uses the same show, cache and rebuild steps as SetTexture, keyed by '本地音乐' and sized by
    /// ProjectUI's sourceList. Only the count is compared, so a source list whose names change
    /// while its length stays the same keeps the old tiles.
    /// </summary>
    public void SetSound(InputField _text)
    {
        soundText = _text;
        parentGO.transform.SetSiblingIndex(parentGO.transform.parent.childCount);
        nameText.text = "本地音乐";
        if (selectDic.ContainsKey(nameText.text))
        {
            selectScriptObjList = selectDic[nameText.text];
        }
        else
        {
            selectScriptObjList = new List<GameObject>();
        }
        foreach (var item in selectDic)
        {
            if (item.Key != nameText.text)
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(false);
                }
            }
            else
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(true);
                }
            }
        }
        if (ProjectUI.Instance.sourceList.Count != selectScriptObjList.Count)
        {
            foreach (var item in selectDic)
            {
                if (item.Key == nameText.text)
                {
                    foreach (var item1 in item.Value)
                    {
                        Destroy(item1);
                    }
                    item.Value.Clear();
                    selectScriptObjList = new List<GameObject>();
                }
            }
            foreach (string name in ProjectUI.Instance.sourceList)
            {
                GameObject gameObj = Instantiate(prefabImageObj);
                // Each tile gets its own copy of the name for the click closure. A tile shows the
                // shared audio icon and the name, and a click writes that name into the field held
                // in soundText at click time.
                var soundName = name;
                gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture = GetAssetBundle.Instance.GetTexture("SaveTexture_audioIcon");
                gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().SetNativeSize();
                gameObj.transform.Find("Text").GetComponent<Text>().text = name;
                StartScript.TextSize(gameObj.transform.Find("Text").GetComponent<Text>(), 75f);
                gameObj.transform.SetParent(prefabGridObj.transform);
                gameObj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    soundText.text = soundName;
                    parentGO.SetActive(false);
                });
                gameObj.transform.localScale = Vector3.one;
                gameObj.SetActive(true);
                selectScriptObjList.Add(gameObj);
            }
            if (!selectDic.ContainsKey(nameText.text))
            {
                selectDic.Add(nameText.text, selectScriptObjList);
            }
            else
            {
                selectDic[nameText.text] = selectScriptObjList;
            }
        }
        parentGO.SetActive(true);
    }

    /// <summary>
    /// Opens the video picker, keyed by '本地视频' and sized by aviList, and rebuilt by the same
    /// count-only rule.
    /// </summary>
    public void SetAvi(InputField _text)
    {
        aviText = _text;
        parentGO.transform.SetSiblingIndex(parentGO.transform.parent.childCount);
        nameText.text = "本地视频";
        if (selectDic.ContainsKey(nameText.text))
        {
            selectScriptObjList = selectDic[nameText.text];
        }
        else
        {
            selectScriptObjList = new List<GameObject>();
        }
        foreach (var item in selectDic)
        {
            if (item.Key != nameText.text)
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(false);
                }
            }
            else
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(true);
                }
            }
        }
        if (ProjectUI.Instance.aviList.Count != selectScriptObjList.Count)
        {
            foreach (var item in selectDic)
            {
                if (item.Key == nameText.text)
                {
                    foreach (var item1 in item.Value)
                    {
                        Destroy(item1);
                    }
                    item.Value.Clear();
                    selectScriptObjList = new List<GameObject>();
                }
            }
            foreach (string name in ProjectUI.Instance.aviList)
            {
                GameObject gameObj = Instantiate(prefabImageObj);
                // The label shows only the part after the last backslash, while a click uses the
                // full path. Example: 'a\b\x.avi' is labelled 'x.avi'.
                var nameSplit = name.Split('\\');
                var aviPath = name;
                gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture = GetAssetBundle.Instance.GetTexture("SaveTexture_video");
                gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().SetNativeSize();
                gameObj.transform.Find("Text").GetComponent<Text>().text = nameSplit[nameSplit.Length - 1];
                StartScript.TextSize(gameObj.transform.Find("Text").GetComponent<Text>(), 75f);
                gameObj.transform.SetParent(prefabGridObj.transform);
                gameObj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // With no input field stored, the path goes straight to VideoEditPanel;
                    // otherwise it is written to the field.
                    if (aviText == null)
                    {
                        VideoEditPanel.Instance.SetUrl(aviPath);
                    }
                    else
                    {
                        aviText.text = aviPath;
                    }
                    parentGO.SetActive(false);
                });
                gameObj.transform.localScale = Vector3.one;
                gameObj.SetActive(true);
                selectScriptObjList.Add(gameObj);
            }
            if (!selectDic.ContainsKey(nameText.text))
            {
                selectDic.Add(nameText.text, selectScriptObjList);
            }
            else
            {
                selectDic[nameText.text] = selectScriptObjList;
            }
        }
        parentGO.SetActive(true);
    }
    /// <summary>
    /// Opens the picker for text-and-image content objects from ARCompileUI.textContentDic, keyed
    /// by '图文内容'. It reuses the soundText field for its input field, so it replaces any target set
    /// by SetSound. It stores textButObj as the key into ARCompileUI.textButDic that a click
    /// updates.
    /// </summary>
    public void SetTextAndTexture(InputField _text, GameObject _textButObj)
    {
        soundText = _text;
        textButObj = _textButObj;
        parentGO.transform.SetSiblingIndex(parentGO.transform.parent.childCount);
        nameText.text = "图文内容";
        if (selectDic.ContainsKey(nameText.text))
        {
            selectScriptObjList = selectDic[nameText.text];
        }
        else
        {
            selectScriptObjList = new List<GameObject>();
        }
        foreach (var item in selectDic)
        {
            if (item.Key != nameText.text)
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(false);
                }
            }
            else
            {
                foreach (var item1 in item.Value)
                {
                    item1.SetActive(true);
                }
            }
        }
        if (ARCompileUI.Instance.textContentDic.Count != selectScriptObjList.Count)
        {
            foreach (var item in selectDic)
            {
                if (item.Key == nameText.text)
                {
                    foreach (var item1 in item.Value)
                    {
                        Destroy(item1);
                    }
                    item.Value.Clear();
                    selectScriptObjList = new List<GameObject>();
                }
            }
            foreach (KeyValuePair<GameObject, ARCompileUI.ContentTextAttribute> item in ARCompileUI.Instance.textContentDic)
            {
                GameObject gameObj = Instantiate(prefabImageObj);
                // SetModifyTheName builds the label from the content object's name, e.g.
                // 'ContentImage2.txt' gives '图文内容2'.
                string contentName = StartScript.SetModifyTheName(item.Value.ThisObj.name);
                var content = item.Value.ThisObj;
                gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().texture = GetAssetBundle.Instance.GetTexture("SaveTexture_audioIcon");
                gameObj.transform.Find("Button/RawImage").GetComponent<RawImage>().SetNativeSize();
                gameObj.transform.Find("Text").GetComponent<Text>().text = StartScript.SetModifyTheName(item.Value.ThisObj.name);
                StartScript.TextSize(gameObj.transform.Find("Text").GetComponent<Text>(), 75f);
                gameObj.transform.SetParent(prefabGridObj.transform);
                gameObj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    soundText.text = contentName;
                    // A click records the content object, its name and, as Volume, the alpha of
                    // its Image color. They go on the textButDic entry of the button stored at
                    // click time. That entry must already exist, or the dictionary indexer throws
                    // KeyNotFoundException.
                    ARCompileUI.Instance.textButDic[textButObj].ContentObj = content;
                    ARCompileUI.Instance.textButDic[textButObj].ContentName = content.name;
                    ARCompileUI.Instance.textButDic[textButObj].Volume = content.GetComponent<Image>().color.a;
                    parentGO.SetActive(false);
                });
                gameObj.transform.localScale = Vector3.one;
                gameObj.SetActive(true);
                selectScriptObjList.Add(gameObj);
            }
            if (!selectDic.ContainsKey(nameText.text))
            {
                selectDic.Add(nameText.text, selectScriptObjList);
            }
            else
            {
                selectDic[nameText.text] = selectScriptObjList;
            }
        }
        parentGO.SetActive(true);
    }
    /// <summary>
    /// Moves the scrollbar by a fixed 0.09 per call, up when isAdd is true; Unity's Scrollbar keeps
    /// value within 0 to 1.
    /// </summary>
    public void GetScrollbar(bool isAdd)
    {
        if (isAdd)
        {
            scrollbar.value += 0.09f;
        }
        else
        {
            scrollbar.value -= 0.09f;
        }
    }
}
