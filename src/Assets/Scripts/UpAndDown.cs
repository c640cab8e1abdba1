/*
 * Lets the user raise, lower and turn the selected object AR_manyou.obj, and shows its height in
 * metres on a label that follows it on screen. Pressing this UI element sets the shared static
 * move_state, and releasing it clears it. Each frame Update places the element over the object's
 * screen position, using the top or front camera that lightCamera selects. While move_state is
 * set, vertical mouse movement shifts the object's parent between 0 and 30 world units. Otherwise,
 * when rotation_state is set, the pointer's direction around the AR_manyou_edit element turns both
 * that element and the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UpAndDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 是否开启上下移动
    /// </summary>
    public static bool move_state = false;

    private float time;
    private LayerMask mask;
    /// <summary>
    /// Static and public, so other code sets it; this class only clears it, on any left-button
    /// release.
    /// </summary>
    public static bool rotation_state;
    private float time1;
    private GameObject viewCamera;
    #region 平台高度UI前景按钮和非高度UI背景按钮事件

    //按下响应平台高度UI按钮的函数

    public void deal_move_on()
    {
        time = 0;
        move_state = true;
    }

    //松手响应平台高度UI按钮的函数
    public void deal_move_off()
    {
        time = 0;
        move_state = false;
    }

    /// <summary>
    /// Pointer down and up on this element only toggle move_state, so height dragging lasts while
    /// the element is held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        deal_move_on();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        deal_move_off();
    }

    #endregion

    void Start()
    {

    }

    void Update()
    {

        if (Input.GetMouseButtonUp(0))
        {
            rotation_state = false;
        }
        // viewCamera feeds the rotation raycast, so it tracks whichever camera is active this
        // frame.
        if (lightCamera.IsTopCamera)
        {
            viewCamera = lightCamera.tc;
        }
        else
        {
            viewCamera = lightCamera.fc;

        }

        Vector3 screenPos;
        if (lightCamera.IsTopCamera)
        {
            screenPos = lightCamera.tc.GetComponent<Camera>().WorldToScreenPoint(AR_manyou.obj.transform.position);
        }
        else
        {
            screenPos = lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(AR_manyou.obj.transform.position);
        }
        // Moving this UI element to the object's screen point keeps the height label drawn over
        // the object.
        transform.position = screenPos;

        if (move_state)
        {
            if (time < 10)
            {
                time = time + Time.deltaTime * 5;
            }
            else if (time > 10)
            {
                move_state = false;
            }


            float movey = Input.GetAxis("Mouse Y");//获取鼠标y轴距离
            // The parent's y is the object's base height. At or below 0 it is snapped to 0, and
            // only upward mouse movement is applied.
            if (AR_manyou.obj.transform.parent.position.y <= 0)//防止滑的太过底部
            {
                AR_manyou.obj.transform.parent.position = new Vector3(AR_manyou.obj.transform.parent.position.x, 0, AR_manyou.obj.transform.parent.position.z);
                time = 0;
                if (movey > 0)
                {
                    AR_manyou.obj.transform.parent.position = new Vector3(AR_manyou.obj.transform.parent.position.x, AR_manyou.obj.transform.parent.position.y + movey, AR_manyou.obj.transform.parent.position.z);
                    time = 0;

                }
            }
            else if (AR_manyou.obj.transform.parent.position.y + AR_manyou.obj.GetComponent<Renderer>().bounds.size.y >= 30)
            //防止滑的太过
            {
                // The top limit counts the renderer's bounds height. For a 5-unit-tall object the
                // base is held at 25, and only downward movement is applied.
                AR_manyou.obj.transform.parent.position = new Vector3(AR_manyou.obj.transform.parent.position.x, 30 - AR_manyou.obj.GetComponent<Renderer>().bounds.size.y, AR_manyou.obj.transform.parent.position.z);
                time = 0;
                if (movey < 0)
                {
                    AR_manyou.obj.transform.parent.position = new Vector3(AR_manyou.obj.transform.parent.position.x, AR_manyou.obj.transform.parent.position.y + movey, AR_manyou.obj.transform.parent.position.z);
                    time = 0;

                }
            }
            else
            {
                // Inside the range the parent follows the raw Mouse Y delta, one world unit per
                // axis unit.
                AR_manyou.obj.transform.parent.position = new Vector3(AR_manyou.obj.transform.parent.position.x, AR_manyou.obj.transform.parent.position.y + movey, AR_manyou.obj.transform.parent.position.z);
                time = 0;
            }
            transform.FindChild("NUM_text").gameObject.SetActive(true);
            float height = AR_manyou.obj.transform.parent.position.y;

            string heightText = height.ToString();
            // This cuts the height to one decimal place without rounding. "12.345" has its dot at
            // index 2, so Remove(4) leaves "12.3", while "12.3" fails the 4 < 4 test and is kept.
            int dotIndex = heightText.IndexOf(".");
            if (dotIndex > -1)
            {
                if (dotIndex + 2 < heightText.Length)
                {
                    heightText = heightText.Remove(dotIndex + 2);
                }
            }

            transform.FindChild("NUM_text").GetComponent<Text>().text = heightText + "米";

        }
        else if (rotation_state)
        {

            transform.FindChild("NUM_text").gameObject.SetActive(true);
            Ray ray = viewCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);//从摄像机发出到点击坐标的射线
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, mask.value))//只检测鼠标指向平台的射线，不检测UI

            {

                GameObject ob = AR_manyou.obj;
                if (ob != null)
                {

                    Vector3 mousePos = Input.mousePosition;
                    // The mouse position and the edit element's transform position are both
                    // treated as screen coordinates, which gives the pointer's direction around
                    // the element.
                    Vector3 pointerDir = mousePos - GameObject.Find("AR_manyou_edit").transform.position;

                    Vector3 axisX = new Vector3(0.01f, 0, 0);
                    float angle = 0f;

                    // The cross product's z equals -0.01 times the direction's y. A pointer at or
                    // below the element keeps Vector3.Angle, and one above gets 360 minus it.
                    // Right, below, left and above therefore give 0, 90, 180 and 270.
                    if (Vector3.Cross(pointerDir, axisX).z >= 0)
                    {
                        angle = Vector3.Angle(pointerDir, axisX);
                    }
                    else
                    {
                        angle = 360 - Vector3.Angle(pointerDir, axisX);
                    }
                    Vector3 editAngles = GameObject.Find("AR_manyou_edit").transform.eulerAngles;
                    editAngles = new Vector3(editAngles.x, editAngles.y, 360 - (angle - 90));

                    GameObject.Find("AR_manyou_edit").transform.rotation = Quaternion.Euler(editAngles);
                    // The object's yaw is angle - 90, and the edit element's z uses the opposite
                    // sign. A pointer straight below gives the object a yaw of 0 and the element a
                    // z of 360.
                    ob.transform.rotation = Quaternion.Euler(ob.transform.rotation.eulerAngles.x, angle - 90, ob.transform.rotation.eulerAngles.z);
                    time1 = 0;
                }
            }

        }
        else
        {

        }

    }
}
