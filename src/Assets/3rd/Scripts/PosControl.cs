/*
 * Drives a move handle: each frame it picks the camera from lightCamera, scales the "position"
 * handle to keep a steady on-screen size, and on a left press over an axis handle starts a drag
 * along that axis of this object. While the button is held, mouse movement is projected onto the
 * axis's on-screen direction and turned into world movement of target_obj, and this object follows
 * it. A press opens an undo entry with action_backup.begin, release passes it to add_action, and
 * Escape calls rollback_action. Start must resolve the three handle children before Update uses
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 移动控制：拖动"position"下的轴，沿该轴移动物体
/// </summary>
public class PosControl : MonoBehaviour
{

    /// <summary>
    /// Replaced every frame in Update by the Camera taken from lightCamera, so a value set in the
    /// Inspector is only kept until the first frame.
    /// </summary>
    public Camera mainCamera;
    public GameObject position;
    public GameObject target_obj;

    GameObject position_x, position_y, position_z;

    RaycastHit hit;
    Ray ray;

    LayerMask layer_transform;

    bool is_position_x, is_position_y, is_position_z;

    Vector3 oldMousePos;
    /// <summary>
    /// Taken from this object's own right, up or forward at press time, so the drag follows the
    /// handle's orientation rather than the world axes.
    /// </summary>
    Vector3 axis;               //拖动的轴（世界方向）
    /// <summary>
    /// z is zeroed, so this holds only the pixel offset.
    /// </summary>
    Vector3 axis_screen;        //轴上一个单位在屏幕上的长度和方向

    float distance;

    // Use this for initialization
    void Start()
    {

        // A bit mask with only the bit of the layer named "rps" set, so the raycast hits only
        // colliders on that layer.
        layer_transform = 1 << LayerMask.NameToLayer("rps");

        // Handles are found by path under this object; if a child is missing, Find returns null
        // and reading .gameObject throws.
        position_x = transform.Find("position/position_x").gameObject;
        position_y = transform.Find("position/position_y").gameObject;
        position_z = transform.Find("position/position_z").gameObject;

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
            // Puts this object back on target_obj's position as it is after the rollback.
            this.transform.position = target_obj.transform.position;
        }

        // Orthographic view scales the handles by orthographicSize and perspective view by camera
        // distance, so both keep a similar on-screen size; e.g. orthographicSize 2 gives scale 20,
        // and distance 4 also gives 20.
        if (lightCamera.IsTopCamera == true)
        {
            mainCamera = lightCamera.tc.GetComponent<Camera>();
            position.transform.localScale = new Vector3(1f, 1f, 1f) * mainCamera.orthographicSize * 10;
        }
        else
        {
            mainCamera = lightCamera.fc.GetComponent<Camera>();
            distance = Vector3.Distance(mainCamera.transform.position, this.transform.position);
            position.transform.localScale = new Vector3(1f, 1f, 1f) * distance * 5;
        }


        ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        // Needs a hit on the "rps" layer, a press in this very frame and a collider not tagged
        // "Terrain"; any collider on that layer opens an undo entry, even one that is not an axis
        // handle.
        if (Physics.Raycast(ray, out hit, float.MaxValue, layer_transform) && Input.GetMouseButtonDown(0) && hit.collider.tag != "Terrain")
        {
            // backup the action.
            action_backup.tem_op = action_backup.begin(target_obj);

            forwardCamera.fc_test = true;
            oldMousePos = Input.mousePosition;

            // At most one of the three names can match, so at most one flag is set and axis holds
            // that handle's direction.
            if (hit.collider.name == "position_x")
            {
                is_position_x = true;
                transfromControl.is_Cameracontrol = false;
                position_x.GetComponent<Renderer>().material.color = Color.yellow;
                axis = this.transform.right;
            }

            if (hit.collider.name == "position_y")
            {
                is_position_y = true;
                transfromControl.is_Cameracontrol = false;
                position_y.GetComponent<Renderer>().material.color = Color.yellow;
                axis = this.transform.up;
            }

            if (hit.collider.name == "position_z")
            {
                is_position_z = true;
                transfromControl.is_Cameracontrol = false;
                position_z.GetComponent<Renderer>().material.color = Color.yellow;
                axis = this.transform.forward;
            }

            // Screen vector of one world unit along the axis from the target; e.g. if the point
            // one unit along the axis lands 100 px to the right, this is (100, 0, 0).
            axis_screen = mainCamera.WorldToScreenPoint(target_obj.transform.position + axis) - mainCamera.WorldToScreenPoint(target_obj.transform.position);
            axis_screen.z = 0;
        }

        // Release resets the x, y and z handles to red, green and blue and clears all drag flags,
        // even if no drag was running.
        if (Input.GetMouseButtonUp(0))
        {
            forwardCamera.fc_test = false;
            position_x.GetComponent<Renderer>().material.color = Color.red;
            position_y.GetComponent<Renderer>().material.color = Color.green;
            position_z.GetComponent<Renderer>().material.color = Color.blue;

            is_position_x = false;
            is_position_y = false;
            is_position_z = false;

            // log the action.
            action_backup.add_action(target_obj, action_backup.tem_op);
            // Cleared so the next press starts a new entry.
            action_backup.tem_op = null;
        }

        if (Input.GetMouseButton(0) && (is_position_x || is_position_y || is_position_z))
        {
            //鼠标在轴的屏幕方向上移动多少像素，物体就沿轴移动相应的距离
            if (axis_screen.sqrMagnitude > 0)
            {
                // Projects the mouse delta onto the axis's screen vector and divides by its
                // squared length; with axis_screen (100,0,0) and a delta of (50,30), 5000 / 10000
                // = 0.5 world units. When the axis points straight at the camera, its screen
                // vector is zero and this guarded step leaves the target where it is.
                float move = Vector3.Dot(Input.mousePosition - oldMousePos, axis_screen) / axis_screen.sqrMagnitude;
                target_obj.transform.position += axis * move;
            }
            this.transform.position = target_obj.transform.position;

            go_connect.SendMsg(target_obj, "Yfreemove");
            // Updated each frame, so every step uses only the movement since the previous frame.
            oldMousePos = Input.mousePosition;
        }


    }
}
