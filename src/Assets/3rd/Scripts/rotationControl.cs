/*
 * Drives a rotate handle: each frame it picks the camera from lightCamera, scales the "rotation"
 * rings to keep a steady on-screen size, and on a left press over a ring starts turning target_obj
 * about that ring's axis. While the button is held, the angle the mouse sweeps around the target's
 * screen position becomes a world-space rotation about the axis, and this object copies the new
 * rotation. A press opens an undo entry with action_backup.begin, release passes it to add_action,
 * and Escape calls rollback_action and copies the target's position and rotation back. Start must
 * resolve the three ring children first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 旋转控制：拖动"rotation"下的环，绕该轴旋转物体
/// </summary>
public class rotationControl : MonoBehaviour
{

    public Camera mainCamera;
    public GameObject rotation;
    public GameObject target_obj;

    GameObject rotation_x, rotation_y, rotation_z;

    RaycastHit hit;
    Ray ray;

    LayerMask layer_transform;

    bool is_rotation_x, is_rotation_y, is_rotation_z;

    Vector3 oldMousePos;
    Vector3 rotation_screenPos;
    /// <summary>
    /// Read from this object at press time and not changed during the drag, even though this
    /// object's rotation follows the target.
    /// </summary>
    Vector3 axis;               //旋转轴（世界方向）

    float distance;
    float angle;

    // Use this for initialization
    void Start()
    {

        // A bit mask with only the bit of the layer named "rps" set, so picking ignores every
        // other layer.
        layer_transform = 1 << LayerMask.NameToLayer("rps");

        rotation_x = transform.Find("rotation/rotation_x").gameObject;
        rotation_y = transform.Find("rotation/rotation_y").gameObject;
        rotation_z = transform.Find("rotation/rotation_z").gameObject;

        //第一次开启时才建栈，不清掉其他控制器已记录的操作
        if (action_backup.st == null)
            action_backup.go_init();
    }

    // Update is called once per frame

    void Update()
    {
        //在UI上松开鼠标也要结束拖动
        if (EventSystem.current.IsPointerOverGameObject() && !Input.GetMouseButtonUp(0))
            return;

        //esc key, rollback
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            action_backup.rollback_action();
            this.transform.position = target_obj.transform.position;
            // Rotation is copied back as well as position, since this controller changes both.
            this.transform.rotation = target_obj.transform.rotation;
        }

        // Orthographic view scales by orthographicSize and perspective view by camera distance;
        // e.g. distance 3 gives a ring scale of 15.
        if (lightCamera.IsTopCamera == true)
        {
            mainCamera = lightCamera.tc.GetComponent<Camera>();
            rotation.transform.localScale = new Vector3(1f, 1f, 1f) * mainCamera.orthographicSize * 10;
        }
        else
        {
            mainCamera = lightCamera.fc.GetComponent<Camera>();
            distance = Vector3.Distance(mainCamera.transform.position, this.transform.position);
            rotation.transform.localScale = new Vector3(1f, 1f, 1f) * distance * 5;
        }


        ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        // Any collider on the "rps" layer not tagged "Terrain" opens an undo entry on the press
        // frame, whether or not it is one of the three rings.
        if (Physics.Raycast(ray, out hit, float.MaxValue, layer_transform) && Input.GetMouseButtonDown(0) && hit.collider.tag != "Terrain")
        {
            // backup the action.
            action_backup.tem_op = action_backup.begin(target_obj);

            forwardCamera.fc_test = true;
            oldMousePos = Input.mousePosition;
            // The pivot for angle measurement is fixed at press time, with z dropped so only pixel
            // x and y count.
            rotation_screenPos = mainCamera.WorldToScreenPoint(target_obj.transform.position);
            rotation_screenPos.z = 0;

            // At most one ring name can match, so at most one flag is set and axis holds that
            // ring's direction.
            if (hit.collider.name == "rotation_x")
            {
                is_rotation_x = true;
                transfromControl.is_Cameracontrol = false;
                rotation_x.GetComponent<Renderer>().material.color = Color.yellow;
                axis = this.transform.right;
            }

            if (hit.collider.name == "rotation_y")
            {
                is_rotation_y = true;
                transfromControl.is_Cameracontrol = false;
                rotation_y.GetComponent<Renderer>().material.color = Color.yellow;
                axis = this.transform.up;
            }

            if (hit.collider.name == "rotation_z")
            {
                is_rotation_z = true;
                transfromControl.is_Cameracontrol = false;
                rotation_z.GetComponent<Renderer>().material.color = Color.yellow;
                axis = this.transform.forward;
            }
        }

        // Release restores the ring colours (x red, y green, z blue) and clears every flag whether
        // or not a drag was running.
        if (Input.GetMouseButtonUp(0))
        {
            forwardCamera.fc_test = false;
            rotation_x.GetComponent<Renderer>().material.color = Color.red;
            rotation_y.GetComponent<Renderer>().material.color = Color.green;
            rotation_z.GetComponent<Renderer>().material.color = Color.blue;

            is_rotation_x = false;
            is_rotation_y = false;
            is_rotation_z = false;

            // log the action.
            action_backup.add_action(target_obj, action_backup.tem_op);
            action_backup.tem_op = null;
        }

        if (Input.GetMouseButton(0) && (is_rotation_x || is_rotation_y || is_rotation_z))
        {
            //鼠标绕物体中心在屏幕上转过的角度（逆时针为正）
            angle = Mathf.DeltaAngle(Mathf.Atan2(oldMousePos.y - rotation_screenPos.y, oldMousePos.x - rotation_screenPos.x) * Mathf.Rad2Deg,
                Mathf.Atan2(Input.mousePosition.y - rotation_screenPos.y, Input.mousePosition.x - rotation_screenPos.x) * Mathf.Rad2Deg);

            //轴朝向相机时，屏幕上逆时针是绕轴的负方向
            if (Vector3.Dot(axis, mainCamera.transform.forward) < 0)
                angle = -angle;

            // Space.World makes the world-space axis from press time the rotation axis, whatever
            // the target's current orientation.
            target_obj.transform.Rotate(axis, angle, Space.World);
            this.transform.rotation = target_obj.transform.rotation;

            go_connect.SendMsg(target_obj, "Yfreerotate");
            // Updated each frame, so each step uses only the angle swept since the previous frame.
            oldMousePos = Input.mousePosition;
        }


    }
}
