/*
 * Routes mouse clicks on UI elements to selection handling for the AR editor. On a press over UI,
 * the selected element is passed to GetButtonObj, which hides the transform gizmo, updates the
 * hierarchy buttons and the lock target, and then calls GetTypeObj. GetTypeObj picks the attribute
 * or ARUI editor from the element's name prefix and moves the selection grid. With nothing
 * selected, the shared grid image is moved off screen.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class ARHitinfo : MonoBehaviour
{
    public static ARHitinfo Instance;

    private GameObject tra;
    private GameObject gridlinesImage;

    void Awake()
    {
        Instance = this.GetComponent<ARHitinfo>();

        tra = GameObject.Find("transform");
        gridlinesImage = GameObject.Find("ARUI/GridlinesImage");
    }

    void Start()
    {
    }

    void Update()
    {
        // Only presses that land on a UI element are handled; clicks in the 3D view are ignored
        // here.
        if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject())
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                GetButtonObj(EventSystem.current.currentSelectedGameObject, true);
            }
            else
            {
                // Moves the shared grid to local (1000,1000), outside the visible area, instead of
                // disabling it.
                gridlinesImage.GetComponent<RectTransform>().transform.localPosition = new Vector3(1000, 1000, 0);
            }
        }
    }

    /// <summary>
    /// isBool decides whether the attribute editor is also opened through GetTypeObj.
    /// </summary>
    public void GetButtonObj(GameObject gameObj, bool isBool)
    {
        // A zero scale hides the gizmo, and its three controls are pointed at "Cube" so none of
        // them moves the previous selection.
        tra.transform.localScale = new Vector3(0, 0, 0);

        tra.GetComponent<scaleControl>().target_obj = GameObject.Find("Cube");
        tra.GetComponent<PosControl>().target_obj = GameObject.Find("Cube");
        tra.GetComponent<rotationControl>().target_obj = GameObject.Find("Cube");

        // Every button is re-enabled first, so only the match found below ends up
        // non-interactable.
        foreach (HierarchyUI.OnObj onObj in HierarchyUI.Instance.onObjList)
        {
            onObj.ButObj.GetComponent<Button>().interactable = true;

            // ButList is indexed with the count of ButObjList, so both lists must be the same
            // length.
            for (int b = 0; b < onObj.ButObjList.Count; b++)
            {
                onObj.ButList[b].GetComponent<Button>().interactable = true;
            }

            // && binds tighter than ||, so this matches either the entry's own object or a
            // "BackImage" whose parent is that object.
            if (onObj.GameObj == gameObj.transform.parent.gameObject && gameObj.name == "BackImage" || onObj.GameObj == gameObj)
            {
                onObj.ButObj.GetComponent<Button>().interactable = false;
                continue;
            }

            for (int b = 0; b < onObj.ButObjList.Count; b++)
            {
                if (onObj.ButObjList[b] == gameObj)
                {
                    onObj.GridObj.SetActive(true);
                    // The matched child becomes the lock target, and its button stays disabled to
                    // show that it is selected.
                    HierarchyUI.Instance.lockBut = onObj.ButList[b].transform.Find("LockButton/Image").gameObject;
                    HierarchyUI.Instance.lockObj = gameObj;
                    onObj.ButList[b].GetComponent<Button>().interactable = false;
                }
            }
        }
        if (isBool)
        {
            GetTypeObj(gameObj);
        }
    }

    /// <summary>
    /// 设置网格
    /// </summary>
    /// <param name="gameObj"></param>
    public void SetGridlinesImage(GameObject gameObj)
    {
        // Objects without a RectTransform are ignored.
        if (null != gameObj.GetComponent<RectTransform>())
        {
            // Editable text and image clones show their own child grid; any other element resizes
            // and moves the shared one.
            if (gameObj.name.IndexOf("EditObj_Text(Clone)") == 0 || gameObj.name.IndexOf("EditObj_Image(Clone)") == 0)
            {
                gameObj.transform.Find("GridlinesImage").gameObject.SetActive(true);
            }
            else
            {
                // The grid is 1.5 units larger than the element in each axis. For example, a
                // 100x40 element gives a grid of 101.5x41.5.
                gridlinesImage.GetComponent<RectTransform>().sizeDelta
                    = new Vector2(gameObj.GetComponent<RectTransform>().rect.size.x + 1.5f, gameObj.GetComponent<RectTransform>().rect.size.y + 1.5f);
                gridlinesImage.transform.position = gameObj.transform.position;
            }
        }
    }

    /// <summary>
    /// Most branches test whether the name starts with a prefix (IndexOf == 0); the first branch
    /// matches "ARUI" or "BackImage" anywhere in the name and so takes priority.
    /// </summary>
    public void GetTypeObj(GameObject gameObj)
    {
        if (gameObj.name.IndexOf("ARUI") >= 0 || gameObj.name.IndexOf("BackImage") >= 0)
        {
            HierarchyUI.Instance.lockObj = null;
            ARUI.Instance.SetOnBack();
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("LinkButton") == 0)
        {
            AttributeUI.Instance.SetARButtonLink(gameObj);
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("VideoButton") == 0)
        {
            AttributeUI.Instance.SetARButtonAnimator(gameObj);
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("TextButton") == 0)
        {
            AttributeUI.Instance.SetARButtonText(gameObj);
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("MusicButton") == 0)
        {
            AttributeUI.Instance.SetARButtonAudio(gameObj);
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("ContentImage") == 0)
        {
            TextEditManager.Instance.SelectContainer(gameObj.GetComponent<TextContainer>());
            AttributeUI.Instance.SetARTextAndTexture(gameObj);
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("EditObj_Image") == 0)
        {
            // The two EditObj branches do not call GridlinesImage.SetObj, because those clones
            // show their own grid.
            AttributeUI.Instance.SetARTexture(gameObj);
        }
        else if (gameObj.name.IndexOf("EditObj_Text") == 0)
        {
            AttributeUI.Instance.SetARText(gameObj);
        }
        else if (gameObj.name.IndexOf("ReturnButton") == 0)
        {
            HierarchyUI.Instance.lockObj = null;
            ARUI.Instance.SetOnReturn();
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("RestorationButton") == 0)
        {
            HierarchyUI.Instance.lockObj = null;
            ARUI.Instance.SetOnRestoration();
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("PhotographButton") == 0)
        {
            HierarchyUI.Instance.lockObj = null;
            ARUI.Instance.SetOnPhotograph();
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else if (gameObj.name.IndexOf("CameraButton") == 0)
        {
            HierarchyUI.Instance.lockObj = null;
            ARUI.Instance.SetOnCamera();
            GridlinesImage.Instance.SetObj(gameObj);
        }
        else
        {
            // Clicks on grid handles or a DeleteButton keep the current selection; any other
            // unmatched click clears it.
            if (gameObj.transform.parent.name.IndexOf("GridlinesImage") < 0 && gameObj.name.IndexOf("DeleteButton") < 0)
            {
                HierarchyUI.Instance.lockObj = null;
                GridlinesImage.Instance.SetObj(null);
            }
        }
    }
}
