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
    public static bool rotation_state;
    private float time1;
    private GameObject ca;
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
        if (lightCamera.IsTopCamera)
        {
            ca = lightCamera.tc;
        }
        else
        {
            ca = lightCamera.fc;

        }

        Vector3 vv;
        if (lightCamera.IsTopCamera)
        {
            vv = lightCamera.tc.GetComponent<Camera>().WorldToScreenPoint(AR_manyou.obj.transform.position);
        }
        else
        {
            vv = lightCamera.fc.GetComponent<Camera>().WorldToScreenPoint(AR_manyou.obj.transform.position);
        }
        transform.position = vv;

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
                AR_manyou.obj.transform.parent.position = new Vector3(AR_manyou.obj.transform.parent.position.x, AR_manyou.obj.transform.parent.position.y + movey, AR_manyou.obj.transform.parent.position.z);
                time = 0;
            }
            transform.FindChild("NUM_text").gameObject.SetActive(true);
            float obj = AR_manyou.obj.transform.parent.position.y;

            string sa = obj.ToString();
            int yy = sa.IndexOf(".");
            if (yy > -1)
            {
                if (yy + 2 < sa.Length)
                {
                    sa = sa.Remove(yy + 2);
                }
            }

            transform.FindChild("NUM_text").GetComponent<Text>().text = sa + "米";

        }
        else if (rotation_state)
        {

            transform.FindChild("NUM_text").gameObject.SetActive(true);
            Ray ray = ca.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);//从摄像机发出到点击坐标的射线
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, mask.value))//只检测鼠标指向平台的射线，不检测UI

            {

                GameObject ob = AR_manyou.obj;
                if (ob != null)
                {

                    Vector3 dd = Input.mousePosition;
                    Vector3 xx = dd - GameObject.Find("AR_manyou_edit").transform.position;

                    Vector3 yy = new Vector3(0.01f, 0, 0);
                    float angle = 0f;

                    if (Vector3.Cross(xx, yy).z >= 0)
                    {
                        angle = Vector3.Angle(xx, yy);
                    }
                    else
                    {
                        angle = 360 - Vector3.Angle(xx, yy);
                    }
                    Vector3 ssss = GameObject.Find("AR_manyou_edit").transform.eulerAngles;
                    ssss = new Vector3(ssss.x, ssss.y, 360 - (angle - 90));

                    GameObject.Find("AR_manyou_edit").transform.rotation = Quaternion.Euler(ssss);
                    GameObject obs = AR_manyou.obj;
                    obs.transform.rotation = Quaternion.Euler(obs.transform.rotation.eulerAngles.x, angle - 90, obs.transform.rotation.eulerAngles.z);
                    time1 = 0;
                }
            }

        }
        else
        {

        }

    }
}
