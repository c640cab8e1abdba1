/*
 * Lets the user resize target_obj by dragging a gizmo with three axis handles and a center handle.
 * Each frame Update first sizes the gizmo to the active camera from lightCamera. It then raycasts
 * on the "rps" layer on the press frame to pick a handle and opens an undo entry with
 * action_backup.begin. While the button is held it changes the target's localScale, and on release
 * it logs the entry with add_action. It shares static state with other controllers: it sets
 * transfromControl.is_Cameracontrol and forwardCamera.fc_test and reads lightCamera's cameras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class scaleControl : MonoBehaviour
{

    /// <summary>
    /// Overwritten every Update with the top or front camera from lightCamera, so any value
    /// assigned in the inspector is replaced.
    /// </summary>
    public Camera mainCamera;
    /// <summary>
    /// Gizmo root whose localScale is recomputed every frame so the handles keep a steady on-screen
    /// size.
    /// </summary>
    public GameObject scale;
    public GameObject target_obj;

    /// <summary>
    /// Child handles found by path in Start; Update tints the grabbed one yellow and restores the
    /// colors on release.
    /// </summary>
    GameObject scale_x, scale_y, scale_z, scale_center;

    RaycastHit hit;
    Ray ray;

    /// <summary>
    /// Single-bit mask, so the handle raycast ignores colliders on every other layer.
    /// </summary>
    LayerMask layer_transform;

    /// <summary>
    /// Set on the press frame for the handle that was hit, and all cleared on release.
    /// </summary>
    bool is_scale_x, is_scale_y, is_scale_z, is_scale_center;

    Vector3 oldMousePos;
    Vector3 scale_screenPos;
    /// <summary>
    /// dir is the unit screen direction from the target's screen point to the press point, and dir1
    /// is this frame's mouse motion direction; their dot product gives the sign of each axis step.
    /// </summary>
    Vector3 dir;
    Vector3 dir1;

    float dot;
    float distance;
    float mouseDis;
    float scale_xx;
    float scale_yy;
    float scale_zz;
    float mouse_X;
    float mouse_Y;

    public float l = 5f;

    /// <summary>
    /// Captured when the center handle is pressed so uniform scaling keeps y:x and z:x fixed; an x
    /// scale of 0 yields infinite or NaN ratios.
    /// </summary>
    private float yxRatio;
    private float zxRatio;

    // Use this for initialization
    void Start()
    {

        layer_transform = 1 << LayerMask.NameToLayer("rps");

        // Find returns null for a missing path, and reading .gameObject on it then throws.
        scale_center = transform.Find("scale/scale_center").gameObject;
        scale_x = transform.Find("scale/scale_x").gameObject;
        scale_y = transform.Find("scale/scale_y").gameObject;
        scale_z = transform.Find("scale/scale_z").gameObject;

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
            // Afterwards the gizmo is snapped back onto the target's position and rotation.
            action_backup.rollback_action();
            this.transform.position = target_obj.transform.position;
            this.transform.rotation = target_obj.transform.rotation;
            
        } 

        if (lightCamera.IsTopCamera == true)
        {
            mainCamera = lightCamera.tc.GetComponent<Camera>();
            distance = Vector3.Distance(mainCamera.transform.position, scale_center.transform.position);
            // Orthographic top view: size is proportional to orthographicSize, so a size of 2
            // gives a gizmo scale of 20.
            scale.transform.localScale = new Vector3(1f, 1f, 1f) * mainCamera.orthographicSize * 10;
        }
        else
        {
            mainCamera = lightCamera.fc.GetComponent<Camera>();
            distance = Vector3.Distance(mainCamera.transform.position, scale_center.transform.position);
            // Perspective view: size grows with distance, so a camera 4 units away gives 20.
            scale.transform.localScale = new Vector3(1f, 1f, 1f) * distance * 5;

        }


        ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        // Handles are picked only on the press frame, and colliders tagged Terrain are ignored.
        if (Physics.Raycast(ray, out hit, float.MaxValue, layer_transform) && Input.GetMouseButtonDown(0) && hit.collider.tag != "Terrain")
        {
            // backup the action.
            action_backup.tem_op = action_backup.begin(target_obj);

            forwardCamera.fc_test = true;
            oldMousePos = Input.mousePosition;
            scale_screenPos = mainCamera.WorldToScreenPoint(target_obj.transform.position);
            // z is zeroed so dir is a flat screen vector comparable with Input.mousePosition.
            scale_screenPos.z = 0;

            if (hit.collider.name == "scale_x")
            {
                is_scale_x = true;
                transfromControl.is_Cameracontrol = false;
                scale_x.GetComponent<Renderer>().material.color = Color.yellow;
                scale_xx = target_obj.transform.localScale.x;
                dir = (oldMousePos - scale_screenPos).normalized;
            }

            if (hit.collider.name == "scale_y")
            {
                is_scale_y = true;
                transfromControl.is_Cameracontrol = false;
                scale_y.GetComponent<Renderer>().material.color = Color.yellow;
                scale_yy = target_obj.transform.localScale.y;
                dir = (oldMousePos - scale_screenPos).normalized;
            }

            if (hit.collider.name == "scale_z")
            {
                is_scale_z = true;
                transfromControl.is_Cameracontrol = false;
                scale_z.GetComponent<Renderer>().material.color = Color.yellow;
                scale_zz = target_obj.transform.localScale.z;
                dir = (oldMousePos - scale_screenPos).normalized;
            }

            if (hit.collider.name == "scale_center")
            {
                is_scale_center = true;
                transfromControl.is_Cameracontrol = false;
                scale_center.GetComponent<Renderer>().material.color = Color.yellow;
                scale_xx = target_obj.transform.localScale.x;
                scale_yy = target_obj.transform.localScale.y;
                scale_zz = target_obj.transform.localScale.z;
                // Abs keeps the ratios positive; each axis's own sign is handled separately in the
                // drag code.
                yxRatio = Mathf.Abs(target_obj.transform.localScale.y / target_obj.transform.localScale.x);
                zxRatio = Mathf.Abs(target_obj.transform.localScale.z / target_obj.transform.localScale.x);
            }
        }

        // Release ends any drag and records the backup opened on press.
        if (Input.GetMouseButtonUp(0))
        {
            forwardCamera.fc_test = false;
            scale_x.GetComponent<Renderer>().material.color = Color.red;
            scale_y.GetComponent<Renderer>().material.color = Color.green;
            scale_z.GetComponent<Renderer>().material.color = Color.blue;
            scale_center.GetComponent<Renderer>().material.color = Color.gray;

            is_scale_x = false;
            is_scale_y = false;
            is_scale_z = false;
            is_scale_center = false;

            // log the action.
            action_backup.add_action(target_obj, action_backup.tem_op);
            action_backup.tem_op = null;
        }

        if (Input.GetMouseButton(0))
        {
            // Example: with dir (1,0,0) and a move of (3,4), dir1 is (0.6,0.8), dot is 0.6 and
            // mouseDis is 5, so the target x is 3 more; Lerp by deltaTime 0.02 moves x by 0.06.
            dir1 = (Input.mousePosition - oldMousePos).normalized;

            dot = Vector3.Dot(dir, dir1);

            mouseDis = Vector3.Distance(Input.mousePosition, oldMousePos);


            if (is_scale_x)
            {

                // A negative original scale takes the subtract branch, so dragging outward still
                // grows the magnitude; at exactly 0 neither branch runs and the axis stays fixed.
                if (scale_xx > 0)
                    target_obj.transform.localScale = Vector3.Lerp(target_obj.transform.localScale, new Vector3(dot * mouseDis, 0, 0) + target_obj.transform.localScale, Time.deltaTime);

                if (scale_xx < 0)
                    target_obj.transform.localScale = Vector3.Lerp(target_obj.transform.localScale, target_obj.transform.localScale - new Vector3(dot * mouseDis, 0, 0), Time.deltaTime);

            }

            if (is_scale_y)
            {

                if (scale_yy > 0)
                    target_obj.transform.localScale = Vector3.Lerp(target_obj.transform.localScale, new Vector3(0, dot * mouseDis, 0) + target_obj.transform.localScale, Time.deltaTime);

                if (scale_yy < 0)
                    target_obj.transform.localScale = Vector3.Lerp(target_obj.transform.localScale, target_obj.transform.localScale - new Vector3(0, dot * mouseDis, 0), Time.deltaTime);

            }

            if (is_scale_z)
            {

                if (scale_zz > 0)
                    target_obj.transform.localScale = Vector3.Lerp(target_obj.transform.localScale, new Vector3(0, 0, dot * mouseDis) + target_obj.transform.localScale, Time.deltaTime);

                if (scale_zz < 0)
                    target_obj.transform.localScale = Vector3.Lerp(target_obj.transform.localScale, target_obj.transform.localScale - new Vector3(0, 0, dot * mouseDis), Time.deltaTime);
            }

            if (is_scale_center)
            {
                // Raw axis deltas; X and Y are both added, so a diagonal drag up and right scales
                // twice as fast as a straight one.
                mouse_X = Input.GetAxis("Mouse X");
                mouse_Y = Input.GetAxis("Mouse Y");
                // Unlike the axis handles, a zero scale falls into the subtract branch here.
                if (scale_xx > 0)
                {
                    target_obj.transform.localScale += new Vector3(mouse_X, 0, 0);
                    target_obj.transform.localScale += new Vector3(mouse_Y, 0, 0);
                }

                else
                {
                    target_obj.transform.localScale -= new Vector3(mouse_X, 0, 0);
                    target_obj.transform.localScale -= new Vector3(mouse_Y, 0, 0);
                }


                if (scale_yy > 0)
                {
                    // Example: x 2 and y 1 give yxRatio 0.5, so a mouse delta of 0.4 adds 0.4 to x
                    // and 0.2 to y, keeping 2:1.
                    target_obj.transform.localScale += new Vector3(0, mouse_X * yxRatio, 0);
                    target_obj.transform.localScale += new Vector3(0, mouse_Y * yxRatio, 0);

                }

                else
                {
                    target_obj.transform.localScale -= new Vector3(0, mouse_X * yxRatio, 0);
                    target_obj.transform.localScale -= new Vector3(0, mouse_Y * yxRatio, 0);
                }


                if (scale_zz > 0)
                {
                    target_obj.transform.localScale += new Vector3(0, 0, mouse_X * zxRatio);
                    target_obj.transform.localScale += new Vector3(0, 0, mouse_Y * zxRatio);

                }

                else
                {
                    target_obj.transform.localScale -= new Vector3(0, 0, mouse_X * zxRatio);
                    target_obj.transform.localScale -= new Vector3(0, 0, mouse_Y * zxRatio);

                }               
            }




            // Sent on every frame the button is held, whether or not a handle was grabbed.
            go_connect.SendMsg(target_obj, "Yfreescale");
            // Resetting the reference makes next frame's direction and distance per-frame deltas
            // rather than totals since the press.
            oldMousePos = Input.mousePosition;
        }


    }

    IEnumerator OnMouseDown()
    {

        while (Input.GetMouseButton(0))
        {

            yield return new WaitForFixedUpdate();
        }
    }
}
