/*
 * Lets a UI button be dragged with the pointer. After every move, SetInBack pushes the button's
 * world rect back inside backImage's rect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 拖拽AR按钮：按钮跟着鼠标走，不出背景图
/// </summary>
public class MyDrag : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public GameObject backImage;             //背景图

    private Vector3 offset;                  //按钮与按下点的距离

    #region // 接口方法.
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The offset keeps the pressed point under the pointer, so the button's pivot does not
        // jump to the cursor.
        offset = transform.position - (Vector3)eventData.pressPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = (Vector3)eventData.position + offset;
        SetInBack();
    }
    #endregion

    //把按钮限制在背景图内
    private void SetInBack()
    {
        Vector3[] backCorners = new Vector3[4];
        Vector3[] corners = new Vector3[4];
        backImage.GetComponent<RectTransform>().GetWorldCorners(backCorners);
        GetComponent<RectTransform>().GetWorldCorners(corners);

        Vector3 move = Vector3.zero;
        // Corners 0 and 2 are bottom-left and top-right. Any overhang is pushed back: a left edge
        // at 90 with the background starting at 100 moves x by +10. When the left edge overhangs,
        // the right edge is not checked.
        if (corners[0].x < backCorners[0].x)
        {
            move.x = backCorners[0].x - corners[0].x;
        }
        else if (corners[2].x > backCorners[2].x)
        {
            move.x = backCorners[2].x - corners[2].x;
        }
        if (corners[0].y < backCorners[0].y)
        {
            move.y = backCorners[0].y - corners[0].y;
        }
        else if (corners[2].y > backCorners[2].y)
        {
            move.y = backCorners[2].y - corners[2].y;
        }
        transform.position += move;
    }
}
