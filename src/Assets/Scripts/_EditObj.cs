/*
 * A draggable, resizable element on an editing canvas that records its placement in a DataModel as
 * fractions of the shared container's size. Pressing on it selects it in the container, brings it
 * and its model to the front, and picks scale or drag mode from where the press landed. Update
 * then moves or resizes it each frame while the pointer is held. Releasing snaps position and size
 * to a 10-unit grid, stores them as normalized values, pushes the element back inside the
 * container's left, top and right edges, and asks the container to recompute its height.
 */
using UnityEngine;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Serializable state of one element; pos_x, pos_y, width and height are fractions of the container
/// size, not pixels.
/// </summary>
public class DataModel
{
    public EditObjType type;
    public string text = string.Empty;
    public byte[] imageByte;
    public string imageUrl = string.Empty;
    public string videoUrl = string.Empty;
    public double fontSize;
    public FontStyle fontStyle;
    public string fontType = string.Empty;
    public TextAnchor textAnchor;
    public byte color_r;
    public byte color_g;
    public byte color_b;
    public byte color_a = 255;
    public double pos_x;
    public double pos_y;
    public double width;
    public double height;
}

public class EditObj : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public DataModel dataModel = new DataModel();
    public bool isLock = false;
    public bool isDown = false;
    public bool isScale = false;
    public Vector2 minSize;
    public double Thiswidth;
    public double Thisheight;
    Vector3 dragOffset;
    public InputField inputField;
    private RawImage cursorRawImage;
    private Vector2 vec;
    public GameObject mask;
    void Start()
    {
        cursorRawImage = GameObject.Find("Canvas/CursorRawImage").GetComponent<RawImage>();
    }
	
	void Update ()
    {
        ControlObjScaleAndDrag();
        // Refreshed every frame so the model tracks the rect while it is being resized; e.g. a
        // sizeDelta.x of 200 in an 800-wide container gives 0.25.
        dataModel.width = GetComponent<RectTransform>().sizeDelta.x / TextEditManager.Instance.opTextContainer.containerSize.x;
        dataModel.height = GetComponent<RectTransform>().sizeDelta.y / TextEditManager.Instance.opTextContainer.containerSize.y;
	}

    public void InputText()
    {
        dataModel.text = inputField.text;
    }
    #region // 接口方法.
    public void OnPointerDown(PointerEventData eventData)
    {
        TextEditManager.Instance.opTextContainer.scrollRect.enabled = false;
        TextEditManager.Instance.opTextContainer.SelectObj(this);
        TextEditManager.Instance.opTextContainer.operationObj = gameObject;
        // 调整层序
        gameObject.transform.SetParent(transform.parent.parent);
        gameObject.transform.SetParent(TextEditManager.Instance.opTextContainer.container);

        // Remove then Add moves the model to the end of the list so its order matches the sibling
        // order; if the model is absent, Remove does nothing and Add just appends it.
        TextEditManager.Instance.opTextContainer.dataModelList.Remove(dataModel);
        TextEditManager.Instance.opTextContainer.dataModelList.Add(dataModel);
        if (!isLock)
        {
            // Measured from the top-left corner, which is the pivot set during dragging: a press
            // within 20 units of both the right and bottom edges starts a resize instead of a
            // drag.
            if ((Input.mousePosition.x > (transform.position.x + GetComponent<RectTransform>().sizeDelta.x - 20)) && (Input.mousePosition.y < transform.position.y - GetComponent<RectTransform>().sizeDelta.y + 20))
            {
                isScale = true;
            }
            else
            {
                // Keeping the cursor-to-object offset stops the object from jumping so the cursor
                // sits on its pivot.
                dragOffset = transform.position - Input.mousePosition;
                isDown = true;
            }
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        TextEditManager.Instance.opTextContainer.scrollRect.enabled = true;
        if (!isLock)
        {
            isDown = false;
            isScale = false;

            // Grid step for snapping. Mathf.RoundToInt rounds halves to even, so 137 becomes 140,
            // 135 becomes 140 and 125 becomes 120.
            int num = 10;
            int posX = Mathf.RoundToInt(transform.localPosition.x / num) * num;
            int posY = Mathf.RoundToInt(transform.localPosition.y / num) * num;

            int width = Mathf.RoundToInt(GetComponent<RectTransform>().sizeDelta.x / num) * num;
            int height = Mathf.RoundToInt(GetComponent<RectTransform>().sizeDelta.y / num) * num;

            GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            transform.localPosition = new Vector3(posX, posY);

            // Normalized after snapping, e.g. local x 200 in an 800-wide container gives 0.25.
            dataModel.pos_x = transform.localPosition.x / TextEditManager.Instance.opTextContainer.containerSize.x;
            dataModel.pos_y = transform.localPosition.y / TextEditManager.Instance.opTextContainer.containerSize.y;

            dataModel.width = GetComponent<RectTransform>().sizeDelta.x / TextEditManager.Instance.opTextContainer.containerSize.x;
            dataModel.height = GetComponent<RectTransform>().sizeDelta.y / TextEditManager.Instance.opTextContainer.containerSize.y;

            // Positive local y lies above the container's top edge, so y is capped at 0. A
            // negative x is raised to 0.
            if (dataModel.pos_y > 0)
            {
                dataModel.pos_y = 0;
                transform.localPosition = new Vector3(transform.localPosition.x, 0);
            }
            if (dataModel.pos_x < 0)
            {
                dataModel.pos_x = 0;
                transform.localPosition = new Vector3(0, transform.localPosition.y);
            }

            // Pulls the right edge back inside. With width 0.3 and pos_x 0.8, pos_x becomes 0.7
            // and local x becomes 0.7 times the container width.
            if (dataModel.pos_x + dataModel.width > 1)
            {
                dataModel.pos_x = (1 - dataModel.width);
                transform.localPosition = new Vector3((float)dataModel.pos_x * TextEditManager.Instance.opTextContainer.containerSize.x, transform.localPosition.y);
            }
            Thiswidth = dataModel.width;
            Thisheight = dataModel.height;
            TextEditManager.Instance.opTextContainer.SetContainerHeight();
        }
    }
    #endregion

    private void ControlObjScaleAndDrag()
    {
        // Corner resizing applies only while the mask is active.
        if (mask.activeSelf)
        {
            RectTransform rect = transform.GetComponent<RectTransform>();
            if (Input.GetMouseButton(0) && EventSystem.current.IsPointerOverGameObject())
            {
                if (EventSystem.current.currentSelectedGameObject != null)
                {
                    vec = transform.GetComponent<RectTransform>().rect.size;
                    isScale = true;
                    // The name of the corner button being pressed picks the formula. Each formula
                    // takes the size from the distance between the mouse and transform.position
                    // along each axis; e.g. for UpRightButton, a mouse at (500,400) with the
                    // position at (300,250) gives (200,150).
                    switch (EventSystem.current.currentSelectedGameObject.name)
                    {
                        case "UpLeftButton":
                            rect.sizeDelta = new Vector2(transform.position.x - Input.mousePosition.x, Input.mousePosition.y - transform.position.y);
                            break;
                        case "UpRightButton":
                            rect.sizeDelta = new Vector2(Input.mousePosition.x - transform.position.x, Input.mousePosition.y - transform.position.y);
                            break;
                        case "DownLeftButton":
                            rect.sizeDelta = new Vector2(transform.position.x - Input.mousePosition.x, transform.position.y - Input.mousePosition.y);
                            break;
                        case "DownRightButton":
                            rect.sizeDelta = new Vector2(Input.mousePosition.x - transform.position.x, transform.position.y - Input.mousePosition.y);
                            break;
                    }
                }
                else
                {
                    isScale = false;
                }
                
                // Each axis is clamped separately to minSize, which also catches the negative
                // sizes that appear when the mouse crosses over the position.
                if (rect.sizeDelta.x < minSize.x)
                {
                    rect.sizeDelta = new Vector2(minSize.x, rect.sizeDelta.y);
                }
                if (rect.sizeDelta.y < minSize.y)
                {
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, minSize.y);
                }
            }
            else
            {
                isScale = false;
            }

        }

        if (isDown)
        {
            Cursor.visible = true;
            cursorRawImage.transform.localScale = Vector3.zero;
            // A top-left pivot makes position plus offset place the top-left corner, matching the
            // corner test in OnPointerDown.
            transform.GetComponent<RectTransform>().pivot = new Vector2(0, 1);

            transform.position = Input.mousePosition + dragOffset;
            isScale = false;
        }
    }
}
