/*
 * Draws the selection frame for an AR page element. SetObj picks the element, and LateUpdate
 * matches the frame to the element's pivot, size and position every frame, so it follows drags
 * made during Update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR界面元素的选框：框住选中的元素，元素被拖动时跟着走；没有选中时移出画面
/// </summary>
public class GridlinesImage : MonoBehaviour
{
    public static GridlinesImage Instance;

    private RectTransform rectTransform;
    private GameObject selectObj;            //选中的元素

    void Awake()
    {
        Instance = this.GetComponent<GridlinesImage>();
        rectTransform = GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        if (selectObj != null)
        {
            SetGridlines();
        }
    }

    /// <summary>
    /// 设置选中的元素，为空时隐藏选框
    /// </summary>
    public void SetObj(GameObject obj)
    {
        selectObj = obj;
        if (selectObj != null)
        {
            SetGridlines();
        }
        else
        {
            // Clearing the selection moves the frame to local position (1000, 1000) instead of
            // deactivating it.
            rectTransform.localPosition = new Vector3(1000, 1000, 0);
        }
    }

    //选框比元素大1.5，与元素重合
    private void SetGridlines()
    {
        RectTransform selectRect = selectObj.GetComponent<RectTransform>();
        rectTransform.pivot = selectRect.pivot;
        // The frame is the element's rect size plus 1.5 on each axis, so 100×40 becomes
        // 101.5×41.5. Sharing the pivot keeps both rects anchored at the same point.
        rectTransform.sizeDelta = new Vector2(selectRect.rect.size.x + 1.5f, selectRect.rect.size.y + 1.5f);
        rectTransform.position = selectRect.position;
    }
}
