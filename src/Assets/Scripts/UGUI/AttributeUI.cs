/*
 * Builds and switches the property panels of an editor side bar: each Set method takes a scene
 * object, hides every row in the scrolling grid and then shows the row that edits that kind of
 * object. Rows are made once. A template container is cloned, a content panel is loaded by name
 * through GetAssetBundle, a collapsible header is wired to it, and later calls find the row again
 * by its name and reuse the panel type's static Instance. Most methods also call SetTransform,
 * which adds or reuses a transform row, or SetID, which puts the object's id into the read-only
 * field. Add-module buttons attach Move, Rotate and Scale rows to the object last passed to
 * SetObject. A toggle stores a sync flag in the name of a marker child of the shown object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component on the panel root. Awake must have run before any Set method is called, because
/// every method uses the child references cached there; Start only wires the button and toggle
/// listeners.
/// </summary>
public class AttributeUI : MonoBehaviour {

    /// <summary>
    /// Static handle set in Awake so other scripts can reach this panel; a later Awake on another
    /// instance overwrites it.
    /// </summary>
    public static AttributeUI Instance;

    /// <summary>
    /// Image assigned in the inspector; the add-module listener re-anchors it and uses its height
    /// to decide which way the add menu opens.
    /// </summary>
    public Image ima;
    private Text typeNameText;
    private Text IDText;
    private Text CopyButtonText;
    private Text AddmoduleText;
    private Text arrowsleftText;
    private Text MoveText;
    private Text RotateText;
    private Text ScaleText;
    private Toggle toggle;
    private ScrollRect scroll;
    /// <summary>
    /// Object whose marker child the sync toggle renames. SetTransform only replaces it when the
    /// new object has a "synchro:false" or "synchro:true" child, so objects without a marker leave
    /// the previous one in place.
    /// </summary>
    private GameObject thisGameObj;

    private Image arrowsleftImage;
    private Button downButton;
    private Button copyButton;
    private Button upButton;
    private Button addmodule;
    private Button arrowsleftButton;
    private Button addMove;
    private Button addRotate;
    private Button addScale;

    private RawImage rawIma;
    private InputField idInputField;

    private Scrollbar scrollbar;
    private GameObject parentGO;

    /// <summary>
    /// Template row found at Mask/Grid/Container. Because it is itself a child of the grid, the
    /// hide-all loops deactivate it as well, and each clone is set active explicitly after
    /// Instantiate.
    /// </summary>
    private GameObject prefabObj;
    private GameObject prefabMask;
    /// <summary>
    /// Grid that holds every row. Rows are found again by iterating its direct children and
    /// comparing names, so row names must stay unique per panel type.
    /// </summary>
    private GameObject prefabGrid;

    /// <summary>
    /// Pop-up menu with the Move, Rotate and Scale choices, opened by the add-module button and
    /// closed by any click that lands outside the UI.
    /// </summary>
    private GameObject inputObj;
    /// <summary>
    /// Last object given to SetObject; the Move, Rotate and Scale buttons attach their rows to it,
    /// so they do nothing until SetObject has received a non-null object.
    /// </summary>
    private GameObject addObj;

    public List<GameObject> materialList = new List<GameObject>();


    #region SetText

    /// <summary>
    /// Caches the label Text components and fills them from GetExml by key. Inside this class a
    /// bare call to SetText() binds to this parameterless private overload; outside it only the
    /// public SetText(GameObject obj = null) is accessible, so the same call there shows the 3D
    /// text panel instead.
    /// </summary>
    private void SetText() {
        typeNameText = parentGO.transform.Find("TypeImage/Text").GetComponent<Text>();
        IDText = parentGO.transform.Find("IDText").GetComponent<Text>();
        CopyButtonText = parentGO.transform.Find("CopyButton/Text").GetComponent<Text>();
        AddmoduleText = parentGO.transform.Find("Mask/Grid/Addmodule/Button/Text").GetComponent<Text>();
        arrowsleftText = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleft/Text").GetComponent<Text>();
        MoveText = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage/Move/Text").GetComponent<Text>();
        RotateText = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage/Rotate/Text").GetComponent<Text>();
        ScaleText = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage/Scale/Text").GetComponent<Text>();
        scroll = parentGO.transform.Find("Mask/Image").GetComponent<ScrollRect>();

        // Each label reads its text from GetExml by key; the Scale label uses the "Zoom" key,
        // which is also the asset name loaded for the scale row.
        typeNameText.text = GetExml.GetAttribute("typeName");
        IDText.text = GetExml.GetAttribute("IDText");
        CopyButtonText.text = GetExml.GetAttribute("CopyButton");
        AddmoduleText.text = GetExml.GetAttribute("Addmodule");
        arrowsleftText.text = GetExml.GetAttribute("arrowsleft");
        MoveText.text = GetExml.GetAttribute("Move");
        RotateText.text = GetExml.GetAttribute("Rotate");
        ScaleText.text = GetExml.GetAttribute("Zoom");
    }

    #endregion

    void Awake() {
        // parentGO must be assigned first, because every Find below and the SetText call resolve
        // their paths from it.
        parentGO = gameObject;
        // Reads this very component back from the panel root to fill the static handle.
        Instance = parentGO.GetComponent<AttributeUI>();
        prefabObj = parentGO.transform.Find("Mask/Grid/Container").gameObject;
        prefabMask = parentGO.transform.Find("Mask").gameObject;
        prefabGrid = parentGO.transform.Find("Mask/Grid").gameObject;
        // The Move, Rotate and Scale sub-menu; it is hidden below and shown by the arrowsleft
        // button.
        arrowsleftImage = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage").GetComponent<Image>();

        scrollbar = parentGO.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        downButton = parentGO.transform.Find("Scrollbar/DownButton").GetComponent<Button>();
        upButton = parentGO.transform.Find("Scrollbar/UPButton").GetComponent<Button>();
        copyButton = parentGO.transform.Find("CopyButton").GetComponent<Button>();
        addmodule = parentGO.transform.Find("Mask/Grid/Addmodule/Button").GetComponent<Button>();
        inputObj = parentGO.transform.Find("Mask/Grid/Addmodule/Input").gameObject;

        idInputField = parentGO.transform.Find("IDInputField").GetComponent<InputField>();

        arrowsleftButton = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleft").GetComponent<Button>();
        addMove = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage/Move").GetComponent<Button>();
        addRotate = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage/Rotate").GetComponent<Button>();
        addScale = parentGO.transform.Find("Mask/Grid/Addmodule/Input/Grid/arrowsleftImage/Scale").GetComponent<Button>();
        // Runs after parentGO is set and binds to the private overload, so it only localises
        // labels and builds no rows.
        SetText();
        arrowsleftImage.gameObject.SetActive(false);
        parentGO.transform.localScale = Vector3.one;
        // Docks the panel root against the right edge of its parent and stretches it vertically.
        SetRect(parentGO.GetComponent<Image>().rectTransform);

        toggle = parentGO.transform.Find("Toggle").GetComponent<Toggle>();
        // Awake runs before Start adds the toggle listener, so setting the toggle here renames no
        // marker child.
        toggle.isOn = false;
    }
    /// <summary>
    /// Sets the rect.
    /// </summary>
    /// <param name="rect">Rect.</param>
    void SetRect(RectTransform rect) {
        // Both anchors share x = 1, so the width is offsetMax.x minus offsetMin.x: 1.95 - (-269) =
        // 270.95 units, extending left from the parent's right edge.
        rect.offsetMax = new Vector2(1.95f, -68.59998f);
        rect.offsetMin = new Vector2(-269f, -1.800003f);
        // With anchorMin.y 0 and anchorMax.y 1 the height follows the parent; the top edge sits
        // 68.6 units below the parent's top and the bottom edge 1.8 units below its bottom.
        rect.anchorMax = new Vector2(1, 1);
        rect.anchorMin = new Vector2(1, 0);
    }

    // Use this for initialization
    #region Start()
    void Start() {
        // Up and down buttons move the scrollbar by a tenth of the track that the handle does not
        // cover.
        upButton.onClick.AddListener(
            () => {
                if (scrollbar.value < 1f) {
                    // Worked step: with a handle size of 0.4 each click adds (1 - 0.4) * 0.1 =
                    // 0.06; when the content fits and size is 1 the step is 0 and nothing moves.
                    scrollbar.value += (1f - scrollbar.size) * 0.1f;
                }
            }
        );

        downButton.onClick.AddListener(
            () => {
                if (scrollbar.value > 0) {
                    scrollbar.value -= (1f - scrollbar.size) * 0.1f;
                }
            }
        );

        // Copies the shown id to the system clipboard through a throwaway TextEditor: its text is
        // set, fully selected and copied.
        copyButton.onClick.AddListener(
            () => {
                // An empty field is not copied, so the clipboard keeps its old content.
                if(idInputField.text != string.Empty) {
                    TextEditor te = new TextEditor();
                    te.text = idInputField.text;
                    te.SelectAll();
                    te.Copy();
                }
            }
        );

        // Opens or closes the add-module menu, picking the direction that keeps it on screen.
        addmodule.onClick.AddListener(
            () => {
                 // The position is read before the anchors change and written back afterwards, so
                 // ima keeps its place while switching to bottom-centre anchors and its
                 // anchoredPosition.y becomes a height above the bottom.
                 Vector3 v = ima.rectTransform.localPosition;
		        ima.rectTransform.anchorMax = new Vector2(0.5f, 0);
		        ima.rectTransform.anchorMin = new Vector2(0.5f, 0);
		        ima.rectTransform.localPosition = v;
                // Worked threshold: with a grid height of 400 the limit is 400 + 35 + 239 = 674.
                // An ima y of 700 takes the first branch, which hangs the menu from its parent's
                // top edge 24.91 units down; 600 takes the else branch, which stands it on the
                // bottom edge 24.91 units up.
                if(ima.rectTransform.anchoredPosition.y > prefabGrid.GetComponent<Image>().rectTransform.sizeDelta.y + 35f + 239f) {
                    inputObj.GetComponent<Image>().rectTransform.anchorMax = new Vector2(0.5f, 1);
                    inputObj.GetComponent<Image>().rectTransform.anchorMin = new Vector2(0.5f, 1);
                    inputObj.GetComponent<Image>().rectTransform.pivot = new Vector2(0.5f, 1);
                    inputObj.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(-0.5f, -24.91f, 0);
                    // Each branch flips the menu's active state, so a second click closes it at
                    // the same place.
                    inputObj.SetActive(!inputObj.activeSelf);
                }
                else{
                    inputObj.GetComponent<Image>().rectTransform.anchorMax = new Vector2(0.5f, 0);
                    inputObj.GetComponent<Image>().rectTransform.anchorMin = new Vector2(0.5f, 0);
                    inputObj.GetComponent<Image>().rectTransform.pivot = new Vector2(0.5f, 0);
                    inputObj.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(-0.5f, 24.91f, 0);
                    inputObj.SetActive(!inputObj.activeSelf);
                }
            }
        );

        // Shows or hides the Move, Rotate and Scale sub-menu and turns the Datatotrigger arrow: 0
        // degrees when open, 90 when closed.
        arrowsleftButton.onClick.AddListener(
            () => {
                arrowsleftImage.gameObject.SetActive(!arrowsleftImage.gameObject.activeSelf);
                if (arrowsleftImage.gameObject.activeSelf) {
                    arrowsleftButton.transform.Find("Datatotrigger").localRotation = Quaternion.Euler(0, 0, 0);
                } else {
                    arrowsleftButton.transform.Find("Datatotrigger").localRotation = Quaternion.Euler(0, 0, 90);
                }
            }
        );

        // The add buttons act on addObj, the object from the last SetObject call, then close the
        // menu; the SetAdd methods do nothing if addObj is null or already has that row.
        addMove.onClick.AddListener(
            () => {
                SetAddMove(addObj);
                inputObj.SetActive(false);
            }
        );

        addRotate.onClick.AddListener(
            () => {
                SetAddRotate(addObj);
                inputObj.SetActive(false);
            }
        );

        addScale.onClick.AddListener(
            () => {
                SetAddScale(addObj);
                inputObj.SetActive(false);
            }
        );

        // The sync flag is stored only in the name of a marker child of thisGameObj: turning the
        // toggle on renames "synchro:false" to "synchro:true", turning it off does the reverse.
        toggle.onValueChanged.AddListener(
            (var) => {
                // With no marked object selected the toggle still changes its own state but stores
                // nothing.
                if (null != thisGameObj) {
                    if (var) {
                        if (null != thisGameObj.transform.Find("synchro:false")) {
                            thisGameObj.transform.Find("synchro:false").name = "synchro:true";
                        }
                    } else {
                        if (null != thisGameObj.transform.Find("synchro:true")) {
                            thisGameObj.transform.Find("synchro:true").name = "synchro:false";
                        }
                    }
                }
            }
        );

        // When LoginUI.value is "AR" the add-module button is hidden for the session, so no Move,
        // Rotate or Scale rows can be added from the menu.
        if (LoginUI.value == "AR") {
            addmodule.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Update()
    void Update() {
        // Reapplies the scroll speed every frame through StartScript.
        StartScript.SetScrollSensitivity(scroll);

        // The hide-all loops in the Set methods also deactivate the Addmodule row, because it is a
        // grid child; this line turns it back on every frame.
        addmodule.transform.parent.gameObject.SetActive(true);
        // Moving it to the sibling index equal to the child count places it after every row,
        // including rows created since the last frame, so the add button always ends the list.
        addmodule.transform.parent.SetSiblingIndex(prefabGrid.transform.childCount);

        // A press of the left mouse button that hits no UI element closes the add menu.
        if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            inputObj.SetActive(false);
        }
    }

    #endregion

    #region SetTransform()
    /// <summary>
    /// Shows the transform row for obj and fills the id field. A null obj clears the transform
    /// panel and the id and returns. Otherwise the existing "TransformUI" row is reused, with the
    /// Move, Rotate and Scale rows bound to obj shown again, or a new transform row is built and
    /// appended to the grid.
    /// </summary>
    public void SetTransform(GameObject obj, string _name) {

        // thisGameObj is set before toggle.isOn so the listener it fires works on the new object.
        // Worked case: obj has "synchro:true" and the toggle is off; isOn = true runs the listener
        // with true, Find("synchro:false") returns null and no child is renamed.
        if (obj && null != obj.transform.Find("synchro:false")) {
            thisGameObj = obj;
            toggle.isOn = false;
        } else if(obj && null != obj.transform.Find("synchro:true")) {
            thisGameObj = obj;
            toggle.isOn = true;
        }

        RectTransform rectTransform = prefabGrid.GetComponent<Image>().rectTransform;
        Vector2 anchoredPosition = prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition;
		// Resets the grid's vertical offset to 0 so the rows start scrolled back to the top.
		rectTransform.anchoredPosition = new Vector2(anchoredPosition.x,0);

		GameObject obj_=null;

        if ( obj == null) {
            // A null name is turned into an empty string before it reaches TransformUI.
            if (_name == null) {
                _name = string.Empty;
            }

            // If the transform panel has never been created there is nothing to clear; the id
            // field then keeps its old text, since the return comes before it is cleared.
            if (null == TransformUI.Instance) {
                return;
            }
            // Passes the null object on so the transform panel drops its target.
            TransformUI.Instance.SetOBJ(obj, _name);
            idInputField.text = string.Empty;
            return;
        } else {
            // Only a non-null object reaches SetID, which would fail on null because it walks the
            // object's children.
            SetID(obj);

        }
        // The hide-all loops the callers run beforehand have deactivated this row, so reusing it
        // includes turning it back on.
        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "TransformUI") {
			
                child.gameObject.SetActive(true);
                // The reuse path goes through the static Instance, which belongs to the first
                // transform panel that was built.
                TransformUI.Instance.SetOBJ(obj, _name);

			// Rows are linked both ways: the object's AddRot, AddSca or AddPos component holds its
			// panel, and the panel's obj field holds the object. A row is shown again and rebound
			// only when both sides match the current object; rows that belong to other objects
			// stay hidden.
			foreach (Transform child_ in prefabGrid.transform) {
				if(child_.gameObject.name == "Rotate" && null != obj.GetComponent<AddRot>( ) && child_.Find("Rotate").GetComponent<ui_rotate>( ).obj == obj){
					child_.gameObject.SetActive(true);
					obj.GetComponent<AddRot>( ).Set(child_.Find("Rotate").GetComponent<ui_rotate>( ));
				}
				if(child_.gameObject.name == "Scale" && null != obj.GetComponent<AddSca>( ) && child_.Find("Zoom").GetComponent<ui_zoom>( ).obj == obj){
					child_.gameObject.SetActive(true);
					obj.GetComponent<AddSca>( ).Set(child_.Find("Zoom").GetComponent<ui_zoom>( ));
				}
				if(child_.gameObject.name == "Move" && null != obj.GetComponent<AddPos>( ) && child_.Find("Move").GetComponent<Test_>( ).obj == obj){
					child_.gameObject.SetActive(true);
					obj.GetComponent<AddPos>( ).Set(child_.Find("Move").GetComponent<Test_>( ));
				}
			}

                
                
                // Returns so that no second transform row is built.
                return;
            }
        }

        // First call for a transform row: clone the template and name it "TransformUI" so the loop
        // above finds it next time.
        GameObject obj1 = GameObject.Instantiate(prefabObj);
        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.name = "TransformUI";
        // The template's header button is switched on and labelled from GetExml.
        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("TransformUI");
        obj1.SetActive(true);
        
        // The panel content is loaded by name and becomes a child of the cloned row.
        obj_ = GetAssetBundle.Instance.GetObjName("TransformUI");

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;
        // Header handler: if the row's child at index 1 is visible it turns the arrow to 90
        // degrees and hides that child, otherwise it turns the arrow to 0 and shows it.
        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
        );

        // Binds the newly built panel to the object; the reuse path above uses
        // TransformUI.Instance instead.
        obj_.GetComponent<TransformUI>().SetOBJ(obj, _name);

        if (null != obj.GetComponent<AddRot>()) {
            SetAddRotate(obj);
        }

        if (null != obj.GetComponent<AddSca>()) {
            SetAddScale(obj);
        }

        if (null != obj.GetComponent<AddPos>()) {
            SetAddMove(obj);
        }
    }
    #endregion

    #region SetSound()
    /// <summary>
    /// Shows the sound row for obj. A null obj makes SoundUI.Instance.Create produce the object, so
    /// the panel and the transform row always get a target.
    /// </summary>
    public void SetSound(GameObject obj = null) {
        // Every row is deactivated first, leaving only the rows re-enabled below, together with
        // Addmodule, which Update turns back on.
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }
        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "SoundUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    // Create goes through the static Instance, which must already exist when obj
                    // is null.
                    obj = SoundUI.Instance.Create();
                }

                // The transform row is prepared before the sound panel is bound, so it is visible
                // alongside it.
                SetTransform(obj, child.gameObject.name);
                SoundUI.Instance.SetOBJ(obj);
                return;
            }
        }

        // First call: build the sound row from the template.
        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "SoundUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("SoundUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("SoundUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        // A null obj is replaced only now; on the first call the sound row is not in the grid yet,
        // so the transform row built inside SetTransform is appended before it.
        if (obj == null) {
            obj = SoundUI.Instance.Create();
        }

        // Called before the sound row is parented to the grid, so a transform row built on first
        // use sits above the sound row.
        SetTransform(obj, obj1.name);

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;

        // Binds the freshly loaded sound panel to the object.
        obj_.GetComponent<SoundUI>().SetOBJ(obj);
    }
    #endregion

    #region SetObject()
    /// <summary>
    /// Entry point for selecting a general scene object: stores it for the add-module buttons and
    /// shows its edit row and transform row.
    /// </summary>
    public void SetObject(GameObject obj) {

        // Stored before any other check, so a null call also clears addObj and the add buttons
        // then do nothing.
        addObj = obj;

        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        // Null clears the transform panel and the id through SetTransform and leaves the grid
        // empty apart from Addmodule.
        if (obj == null) {
            SetTransform(null,null);
            return;
        } else {
            // An object whose name equals the literal in this test gets only the transform row,
            // without the edit row.
            if (obj.name != "初始点") { 
                foreach (Transform child in prefabGrid.transform) {
                    if (child.gameObject.name == "CompileUI") {

                        child.gameObject.SetActive(true);
                        SetTransform(obj, child.gameObject.name);
                        // Reuse path: the panel is rebound through CompileUI.Instance.
                        CompileUI.Instance.SetOBJ(obj);
                        return;
                    }
                }
                GameObject obj1 = GameObject.Instantiate(prefabObj);
                obj1.name = "CompileUI";
                obj1.transform.Find("Button").gameObject.SetActive(true);
                obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("CompileUI");
                obj1.SetActive(true);

                GameObject obj_ = GetAssetBundle.Instance.GetObjName("CompileUI");

                obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
                    () => {
                        if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                            obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        } else {
                            obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        }
                        obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
                    }
                    );

                // On the first build SetTransform runs before this row joins the grid, so the
                // transform row ends up above it.
                SetTransform(obj, obj1.name);

                obj1.transform.SetParent(prefabGrid.transform);
                obj_.transform.SetParent(obj1.transform);
                obj1.transform.localScale = Vector3.one;
                obj_.transform.localScale = Vector3.one;

                obj_.GetComponent<CompileUI>().SetOBJ(obj);
            } else {
                // Only the transform row is shown; no edit row is created for this object.
                SetTransform(obj, obj.name);
            }
        }

    }
    #endregion

    #region SetText()
    /// <summary>
    /// Public overload that shows the 3D text row. Inside this class only SetText(obj) with an
    /// argument reaches it, since a bare SetText() binds to the private label method.
    /// </summary>
    public void SetText(GameObject obj = null) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "Text3DUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    // A null obj makes Text3DUI.Instance.Create supply the object.
                    obj = Text3DUI.Instance.Create();
                }
                SetTransform(obj, child.gameObject.name);
                Text3DUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "Text3DUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("Text3DUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("Text3DUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = Text3DUI.Instance.Create();
        }

        // As in SetSound, the transform row is prepared before the text row is parented to the
        // grid.
        SetTransform(obj, obj1.name);

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;

        // Binds the new 3D text panel to the object.
        obj_.GetComponent<Text3DUI>().SetOBJ(obj);
    }
    #endregion

    #region SetWeather()
    /// <summary>
    /// Shows the same "Text3DUI" row as SetText, with the same reuse, create and transform steps; a
    /// null obj is created through Text3DUI.Instance.
    /// </summary>
    public void SetWeather(GameObject obj) {

        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "Text3DUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    obj = Text3DUI.Instance.Create();
                }
                // Shares the text row with SetText, so both methods rebind the one Text3DUI panel.
                SetTransform(obj, child.gameObject.name);
                Text3DUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "Text3DUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("Text3DUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("Text3DUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = Text3DUI.Instance.Create();
        }

        SetTransform(obj, obj1.name);

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;

        obj_.GetComponent<Text3DUI>().SetOBJ(obj);
    }
    #endregion

    #region SetTexture()
    /// <summary>
    /// Shows the texture row for obj; a null obj is created through TextureUI.Instance before the
    /// panel and the transform row are bound.
    /// </summary>
    public void SetTexture(GameObject obj = null) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "TextureUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    obj = TextureUI.Instance.Create();
                }
                SetTransform(obj, child.gameObject.name);
                TextureUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "TextureUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("TextureUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("TextureUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = TextureUI.Instance.Create();
        }

        // The transform row is set up before the texture row is placed in the grid.
        SetTransform(obj, obj1.name);

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;

        obj_.GetComponent<TextureUI>().SetOBJ(obj);
    }
    #endregion

    #region SetLight()
    /// <summary>
    /// Shows the main light row. Unlike the other panel methods it never creates an object, so a
    /// null obj is passed as-is to SetTransform, which clears the transform panel and returns
    /// before the light panel is bound.
    /// </summary>
    public void SetLight(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "MainLightUI") {

                child.gameObject.SetActive(true);
                SetTransform(obj, child.gameObject.name);
                MainLightUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "MainLightUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("MainLightUI");
        obj1.SetActive(true);

        GameObject obj_;

        // The content is taken from an object named MainLightUI directly under the grid if one
        // exists, and otherwise loaded from the asset bundle.
        if (null == parentGO.transform.Find("Mask/Grid/MainLightUI"))
        {
            obj_ = GetAssetBundle.Instance.GetObjName("MainLightUI"); //主灯设置初始化
        }
        else
        {
            obj_ = parentGO.transform.Find("Mask/Grid/MainLightUI").gameObject;
        }

        // Activated explicitly, since content taken from the grid may have been hidden by the
        // hide-all loop.
        obj_.SetActive(true);

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );
        // Runs before the light row is parented to the grid, as in the other panel methods.
        SetTransform(obj, obj1.name);
        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;

        obj_.GetComponent<MainLightUI>().SetOBJ(obj);
    }
    #endregion

    #region SetVideo()
    /// <summary>
    /// Shows the video row; a null obj is created through VideoEditPanel.Instance, then the panel
    /// and the transform row are bound to it.
    /// </summary>
    public void SetVideo(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "VideoEditPanel") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    obj = VideoEditPanel.Instance.Create();
                }
                SetTransform(obj, child.gameObject.name);
                VideoEditPanel.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "VideoEditPanel";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("VideoEditPanel");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("VideoEditPanel");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = VideoEditPanel.Instance.Create();
        }

        // The transform row is prepared before the video row joins the grid.
        SetTransform(obj, obj1.name);

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;

        obj_.GetComponent<VideoEditPanel>().SetOBJ(obj);
    }
    #endregion

    #region SetAddMove()
    /// <summary>
    /// Adds a Move row for obj. Nothing happens for a null obj or one that already has AddPos, so
    /// each object gets at most one Move row through this method.
    /// </summary>
    public void SetAddMove(GameObject obj) {
        if (obj != null && null == obj.GetComponent<AddPos>()) {
            // Unlike the panel methods this does not hide other rows; the new row is appended to
            // the grid alongside them.
            GameObject obj1 = GameObject.Instantiate(prefabObj);

            obj1.name = "Move";

            obj1.transform.Find("Button").gameObject.SetActive(true);
            obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("Move");
            obj1.SetActive(true);

            // The loaded content must carry a Test_ component; SetTransform later finds it under
            // the row by the child name "Move".
            GameObject obj_ = GetAssetBundle.Instance.GetObjName("Move");

            obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
                () => {
                    if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                        obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    } else {
                        obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                    obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
                }
                );


            obj1.transform.SetParent(prefabGrid.transform);
            obj_.transform.SetParent(obj1.transform);
            obj1.transform.localScale = Vector3.one;
            obj_.transform.localScale = Vector3.one;

            // Links both ways: the panel's obj points at the object and the object's new AddPos
            // points at the panel, which is what SetTransform compares when it rebinds rows.
            obj_.GetComponent<Test_>().obj = obj;
            obj.AddComponent<AddPos>().Pos = obj_.GetComponent<Test_>();
        }
    }
    #endregion

    #region SetAddRotate()
    /// <summary>
    /// Adds a Rotate row for obj; skipped for null or when AddRot is already present, so repeated
    /// clicks do not stack rows.
    /// </summary>
    public void SetAddRotate(GameObject obj) {	
        if (obj != null  && null == obj.GetComponent<AddRot>()) {
            GameObject obj1 = GameObject.Instantiate(prefabObj);

            obj1.name = "Rotate";

            obj1.transform.Find("Button").gameObject.SetActive(true);
            obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("Rotate");
            obj1.SetActive(true);

            // SetTransform later looks for the ui_rotate component on this row's child named
            // "Rotate".
            GameObject obj_ = GetAssetBundle.Instance.GetObjName("Rotate");

            obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
                () => {
                    if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                        obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    } else {
                        obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                    obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
                }
                );

            obj1.transform.SetParent(prefabGrid.transform);
            obj_.transform.SetParent(obj1.transform);
            obj1.transform.localScale = Vector3.one;
            obj_.transform.localScale = Vector3.one;

            // The object's new AddRot holds the panel and the panel's obj holds the object; both
            // links are needed for the row to be shown again when the object is selected later.
            obj_.GetComponent<ui_rotate>().obj = obj;
            obj.AddComponent<AddRot>().Rot = obj_.GetComponent<ui_rotate>();
        }
    }
    #endregion

    #region SetAddScale()
    /// <summary>
    /// Adds a Scale row for obj; skipped for null or when AddSca is already present.
    /// </summary>
    public void SetAddScale(GameObject obj) {
        if (obj != null && null == obj.GetComponent<AddSca>()) {
            GameObject obj1 = GameObject.Instantiate(prefabObj);

            obj1.name = "Scale";

            obj1.transform.Find("Button").gameObject.SetActive(true);
            obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("Zoom");
            obj1.SetActive(true);

            // The content is loaded under the name "Zoom", and SetTransform finds its ui_zoom
            // component by that child name.
            GameObject obj_ = GetAssetBundle.Instance.GetObjName("Zoom");



            obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
                () => {
                    if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                        obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    } else {
                        obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                    obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
                }
                );

            obj1.transform.SetParent(prefabGrid.transform);
            obj_.transform.SetParent(obj1.transform);
            obj1.transform.localScale = Vector3.one;
            obj_.transform.localScale = Vector3.one;

            // The object's new AddSca component holds the zoom panel, and the panel's obj holds
            // the object.
            obj_.GetComponent<ui_zoom>().obj = obj;
            obj.AddComponent<AddSca>().Zoo = obj_.GetComponent<ui_zoom>();
        }
    }
    #endregion

    #region SetIdentifyTheFigure()
    /// <summary>
    /// Shows the figure-recognition row. It calls SetID instead of SetTransform, so no transform
    /// row appears with it; a null obj is created through IdentifyTheFigureUI.Instance.
    /// </summary>
    public void SetIdentifyTheFigure(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }
        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "IdentifyTheFigureUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    obj = IdentifyTheFigureUI.Instance.Create();
                }
                // The reuse path fills the id but does not touch the grid's scroll offset.
                SetID(obj);
                IdentifyTheFigureUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "IdentifyTheFigureUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("IdentifyUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("IdentifyTheFigureUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = IdentifyTheFigureUI.Instance.Create();
        }

        // Fills the id field from the object's uuid child.
        SetID(obj);

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<IdentifyTheFigureUI>().SetOBJ(obj);
        // After the first build the grid is scrolled back to the top by zeroing its vertical
        // offset.
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);
    }
    #endregion

    #region SetARContainer()
    /// <summary>
    /// Shows the AR container row with only the id filled in and no transform row; a null obj is
    /// created through ARCompileUI.Instance.
    /// </summary>
    public void SetARContainer(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }
        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "ARCompileUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    obj = ARCompileUI.Instance.Create();
                }
                // Reuse path: the id is filled before the panel is rebound.
                SetID(obj);
                ARCompileUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "ARCompileUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("ARCompileUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("ARCompileUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = ARCompileUI.Instance.Create();
        }

        SetID(obj);
        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<ARCompileUI>().SetOBJ(obj);
        // The first build scrolls the grid back to the top.
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);
    }

    #endregion

    #region  SetARButtonAnimator()
    /// <summary>
    /// Shows the animator row for an AR button. A null obj returns right after the hide-all loop,
    /// leaving only Addmodule visible; the id field is never changed here.
    /// </summary>
    public void SetARButtonAnimator(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        // No Create fallback exists for this panel, so a null target ends the call.
        if (obj == null){
            return;
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "AnimatorUI") {

                child.gameObject.SetActive(true);
                // The reuse path rebinds through AnimatorUI.Instance and does not reset the scroll
                // offset.
                AnimatorUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "AnimatorUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("AnimatorUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("AnimatorUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<AnimatorUI>().SetOBJ(obj);
        // The first build scrolls the grid back to the top.
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);

    }
    #endregion

    #region SetARButtonAudio()
    /// <summary>
    /// Shows the audio row for an AR button; null returns after hiding every row, and neither the
    /// id nor the transform row is touched.
    /// </summary>
    public void SetARButtonAudio(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        if (obj == null) {
            return;
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "AudioUI") {

                child.gameObject.SetActive(true);
                // Rebinds the existing panel through AudioUI.Instance.
                AudioUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "AudioUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("AudioUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("AudioUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<AudioUI>().SetOBJ(obj);
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);

    }
    #endregion

    #region SetARButtonText()
    /// <summary>
    /// Shows the text row for an AR button; a null obj leaves the grid with only Addmodule, and the
    /// id field keeps its old value.
    /// </summary>
    public void SetARButtonText(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        if (obj == null) {
            return;
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "TextUI") {

                child.gameObject.SetActive(true);               
                // Rebinds the existing panel through TextUI.Instance.
                TextUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "TextUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("TextUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("TextUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<TextUI>().SetOBJ(obj);
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);

    }
    #endregion

    #region SetARTextAndTexture()
    /// <summary>
    /// Shows the combined text and texture row; a null obj returns once all rows are hidden.
    /// </summary>
    public void SetARTextAndTexture(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        if (obj == null) {
            return;
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "TextAndTextureUI") {

                child.gameObject.SetActive(true);
                // The reuse path rebinds through TextAndTextureUI.Instance.
                TextAndTextureUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "TextAndTextureUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("TextAndTextureUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("TextAndTextureUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<TextAndTextureUI>().SetOBJ(obj);
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);

    }
    #endregion

    #region SetARButtonLink()
    /// <summary>
    /// Shows the link row for an AR button; null ends the call once every row is hidden.
    /// </summary>
    public void SetARButtonLink(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        if (obj == null) {
            return;
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "LinkUI") {

                child.gameObject.SetActive(true);
                // The reuse path rebinds through LinkUI.Instance.
                LinkUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "LinkUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("LinkUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("LinkUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<LinkUI>().SetOBJ(obj);
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);

    }
    #endregion

    #region SetButtonEditor()
    /// <summary>
    /// Shows the button editor row; _typeInt is passed on unchanged to the panel's SetOBJ on both
    /// the reuse and the build path. A null obj is created through ButtonEditorUI.Instance, and
    /// only the id is filled, with no transform row.
    /// </summary>
    public void SetButtonEditor(GameObject obj, int _typeInt) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "ButtonEditorUI") {

                child.gameObject.SetActive(true);
                if (obj == null) {
                    obj = ButtonEditorUI.Instance.Create();
                }
                SetID(obj);
                // The reuse path passes the same type value through the static Instance.
                ButtonEditorUI.Instance.SetOBJ(obj, _typeInt);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "ButtonEditorUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("ButtonEditorUI");
        obj1.SetActive(true);

        GameObject obj_ = GetAssetBundle.Instance.GetObjName("ButtonEditorUI");

        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );


        if (obj == null) {
            obj = ButtonEditorUI.Instance.Create();
        }
        // The id is filled before the row is placed, and the grid is scrolled to the top once the
        // panel is bound.
        SetID(obj);
        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;
        obj1.SetActive(true);

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<ButtonEditorUI>().SetOBJ(obj, _typeInt);
        prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(prefabGrid.GetComponent<Image>().rectTransform.anchoredPosition.x, 0);

    }
    #endregion

    #region SetARText()
    /// <summary>
    /// Shows the AR text row with no null check, no Create fallback, no id and no transform row;
    /// obj goes straight to the panel.
    /// </summary>
    public void SetARText(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "ARTextUI") {

                child.gameObject.SetActive(true);
                // Rebinds the existing panel through ARTextUI.Instance.
                ARTextUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "ARTextUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("ARTextUI");
        obj1.SetActive(true);
        GameObject obj_;
        // The content is taken from an object named ARTextUI directly under the grid if one
        // exists, otherwise it is loaded from the asset bundle; either way it is activated and
        // moved into the new row.
        if (null == parentGO.transform.Find("Mask/Grid/ARTextUI"))
        {
            obj_ = GetAssetBundle.Instance.GetObjName("ARTextUI");
        }
        else
        {
            obj_ = parentGO.transform.Find("Mask/Grid/ARTextUI").gameObject;
        }
        obj_.SetActive(true);
        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<ARTextUI>().SetOBJ(obj);

    }
    #endregion

    #region SetARTexture()
    /// <summary>
    /// Shows the AR texture row in the same way as SetARText: obj goes straight to the panel, with
    /// no id and no transform row.
    /// </summary>
    public void SetARTexture(GameObject obj) {
        foreach (Transform child in prefabGrid.transform) {
            child.gameObject.SetActive(false);
        }

        foreach (Transform child in prefabGrid.transform) {

            if (child.gameObject.name == "ARTextureUI") {

                child.gameObject.SetActive(true);
                ARTextureUI.Instance.SetOBJ(obj);
                return;
            }
        }

        GameObject obj1 = GameObject.Instantiate(prefabObj);

        obj1.name = "ARTextureUI";

        obj1.transform.Find("Button").gameObject.SetActive(true);
        obj1.transform.Find("Button/Text").GetComponent<Text>().text = GetExml.GetAttribute("ARTextureUI");
        obj1.SetActive(true);
        GameObject obj_;
        // The content is taken from an ARTextureUI object directly under the grid if one exists,
        // otherwise it is loaded from the asset bundle.
        if (null == parentGO.transform.Find("Mask/Grid/ARTextureUI"))
        {
            obj_ = GetAssetBundle.Instance.GetObjName("ARTextureUI");
        }
        else
        {
            obj_ = parentGO.transform.Find("Mask/Grid/ARTextureUI").gameObject;
        }
        obj_.SetActive(true);
        obj1.transform.Find("Button").GetComponent<Button>().onClick.AddListener(
            () => {
                if (obj1.transform.GetChild(1).gameObject.activeSelf) {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 90);
                } else {
                    obj1.transform.Find("Button/Image").gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                obj1.transform.GetChild(1).gameObject.SetActive(!obj1.transform.GetChild(1).gameObject.activeSelf);
            }
            );

        obj1.transform.SetParent(prefabGrid.transform);
        obj1.transform.localScale = Vector3.one;

        obj_.transform.SetParent(obj1.transform);
        obj_.transform.localScale = Vector3.one;


        obj_.GetComponent<ARTextureUI>().SetOBJ(obj);

    }

    #endregion


    #region SetID()
    /// <summary>
    /// Fills the id field from a child of obj whose name contains "uuid". If no child matches, the
    /// field keeps its previous text; if several match, the last one in child order wins.
    /// </summary>
    void SetID(GameObject obj) {
        foreach (Transform child in obj.transform) {
            if (child.name.Contains("uuid")) {
                // Drops the first five characters of the name. Worked example: a child named
                // "uuid_42" yields "42". A matching name must therefore be at least five
                // characters long, or Substring throws.
                idInputField.text = child.name.Substring(5, child.name.Length - 5);
            }
        }
    }
    #endregion

}
