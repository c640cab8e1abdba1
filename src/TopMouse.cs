/*
 * Drives an orthographic camera from the mouse: middle-button drag pans it in X/Z, and the scroll
 * wheel changes orthographicSize between limit and 20. Update leaves early when the cursor is over
 * a UI collider or outside the view of lightCamera.tc's camera. Otherwise it sets targets and
 * flags, then takes one motion step. Steps use Mathf.Lerp with a shared static t that is reset to
 * 0 on new input and grows every step, so motion speeds up and lands on the target once t reaches
 * 1.
 */
using UnityEngine;

/// <summary>
/// 2D界面的鼠标控制
/// </summary>
public class TopMouse : MonoBehaviour
{

    public static float currentX;
    float des;
    public static float currentY;
    float targetX, targetY;
    float src;
    float speed, speed2;
    public float limit = 1f;
    public float speed_pingyi = 130f;
    public float speed_jindong = -200f;
    public static float t;
    public static bool isZooming, isPanning;
    public static bool isMoving = true;
    LayerMask maskui1;//鼠标射线检测
    // Use this for initialization
    void Start()
    {
        chushihua();
    }
    public void chushihua()
    {
        // Z is kept in currentY because the camera moves in the X/Z plane; if the camera is moved
        // or resized elsewhere, call this again or the next step lerps from stale values.
        currentX = this.gameObject.transform.position.x;
        currentY = this.gameObject.transform.position.z;
        src = this.GetComponent<Camera>().orthographicSize;
    }
    void OnEnable()
    {
        maskui1 = 1 << LayerMask.NameToLayer("UI");
    }
    void CameraTran()//移动相机
    {
        // speed is shared with CameraGunlun, and any scroll sets it to 1, so a scroll in the same
        // frame as a drag overrides the drag speed.
        t += Time.deltaTime * speed;
        currentX = Mathf.Lerp(currentX, targetX, t);
        currentY = Mathf.Lerp(currentY, targetY, t);
        transform.position = new Vector3(currentX, transform.position.y, currentY);
    }
    /// <summary>
    /// 平移
    /// </summary>
    void CameraTran2()//移动相机
    {
        t += Time.deltaTime * speed2;
        currentX = Mathf.Lerp(currentX, targetX, t);
        currentY = Mathf.Lerp(currentY, targetY, t);
        transform.position = new Vector3(currentX, transform.position.y, currentY);
    }
    /// <summary>
    /// 滚轮
    /// </summary>
    void CameraGunlun()//调整相机
    {

        t += Time.deltaTime * speed;
        src = Mathf.Lerp(src, des, t);
        this.GetComponent<Camera>().orthographicSize = src;
    }
    // Update is called once per frame
    void Update()
    {
       
 
        // A hit on a UI-layer collider within 1000 units of the Main Camera ray stops all camera
        // control for this frame.
        Ray uiRay = GameObject.Find("Main Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hit1;
        if (Physics.Raycast(uiRay,out hit1,1000,maskui1))
        {
            return;
        }

        Vector3 mousePos=lightCamera.tc.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
        if (mousePos.x<0||mousePos.x>=1||mousePos.y<0||mousePos.y>=1)//鼠标不在视野里面则跳出鼠标滚轮控制相机
        {
            return;
        }



        // Drag target is the axis value times -(size + 150) plus the current position. With size
        // 10 and Mouse X 0.5, targetX = currentX - 80 and speed = 10 / 130 ≈ 0.077, so a wider
        // view pans faster.
        if (Input.GetMouseButton(2)&&lightCamera.IsTopCamera == true)//实现中键操作相机跟随
        {
            //鼠标中键与上下左右移动画面方向相反

            targetX = (Input.GetAxis("Mouse X")) * (-this.GetComponent<Camera>().orthographicSize - 150f) + currentX;
            targetY = (Input.GetAxis("Mouse Y")) * (-this.GetComponent<Camera>().orthographicSize - 150f) + currentY;
            speed = this.GetComponent<Camera>().orthographicSize / speed_pingyi;
            t = 0;
            isZooming = false;
            isMoving = true;
        }
        else if (Input.GetMouseButtonUp(2))
        {
            isMoving = false;
        }
        // With the default negative speed_jindong, a positive scroll shrinks the size: size 10,
        // src 10 and scroll 0.001 give cha = -2 and des = 8. A larger scroll can push des below
        // limit, and the isZooming branch then stops at limit.
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && (!Input.GetKey(KeyCode.LeftControl)))      //鼠标滚轮缩放，大于limit，且没有按住左/右ctrl
        {
            if (Mathf.Abs(this.GetComponent<Camera>().orthographicSize) > limit)
            {                                        //鼠标滚轮缩放操作
                float pre_value = this.GetComponent<Camera>().orthographicSize;           //用前值乘一个比例
                float cha = Input.GetAxis("Mouse ScrollWheel") * speed_jindong * pre_value;
              
                des = cha + src;
                t = 0;
                speed = 1f;
                isZooming = true;
                isPanning = false;
            }
            else
            {
                isZooming = false;
                float value = this.GetComponent<Camera>().orthographicSize;
                this.GetComponent<Camera>().orthographicSize = limit;
                src = limit;
            }

        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0 && (!Input.GetKey(KeyCode.LeftControl)))
        {
            // A negative scroll grows the size, but only while it is below 20; at 20 or more the
            // size is pinned to 20.
            if (this.GetComponent<Camera>().orthographicSize < 20f)
            {
                float pre_value = this.GetComponent<Camera>().orthographicSize;
                float cha = Input.GetAxis("Mouse ScrollWheel") * speed_jindong * pre_value;
                Debug.Log("pre_value<0="+cha);
                des = cha + src;
                if (des < limit)
                    des = limit+0.1f;
                t = 0;
                speed = 1f;
                isPanning = false;
                isZooming = true;
            }
            else
            {
                isZooming = false;
                this.GetComponent<Camera>().orthographicSize = 20f;
                src = 20f;
            }
        }
            // isMoving is cleared after one step, so a pan advances one Lerp step per frame only
            // while the drag branch keeps setting it.
            if (isMoving)//左边平移时item线性变化
        {
            isMoving = false;
            CameraTran();
        }

        //对于平移
        if (isPanning)
        {
            // The return also skips the zoom step for this frame.
            if (Mathf.Abs(currentX - targetX) < 20 && Mathf.Abs(currentY - targetY) < 20)
            {
                isPanning = false;
                return;
            }
            CameraTran2();
        }
        if (isZooming)//滚轮
        {
            // Zoom stops at limit if a step undershoots it, snaps to des once within 0.3, and
            // otherwise takes another eased step.
            if (this.GetComponent<Camera>().orthographicSize < limit) //如果调整相机尺寸小了，直接设置为limit
            {
                isZooming = false;
                this.GetComponent<Camera>().orthographicSize = limit;
                src = limit;
              

            }
            else if (Mathf.Abs(src - des) < 0.3f)
            {
                src = des;
                this.GetComponent<Camera>().orthographicSize = src;

                isZooming = false;
            }
            else
            {
            
                CameraGunlun();
            }
        }
    }

}
