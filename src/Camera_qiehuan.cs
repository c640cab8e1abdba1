/*
 * Switches the view between two camera modes kept in static state on lightCamera. Each public
 * method acts only when IsTopCamera shows the other mode. It then swaps which camera objects are
 * active, reinitialises the camera it turns on, calls yidong and sets CameraRun.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 相机切换
/// </summary>
public class Camera_qiehuan : MonoBehaviour
{
    public  GameObject slider_but;
    public  GameObject fx_key;
    private Vector3 vec = new Vector3(0f, 0f, 0f);
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 正方向切换
    /// </summary>
    /// 
    public void camera_3d()
    {
        // Calling this while already in the non-top mode does nothing, so repeated clicks don't
        // reinitialise the camera.
        if (lightCamera.IsTopCamera==true)
        {
            fx_key.SetActive(false);
            Vector3 v = new Vector3(0f, 0f, 0f);
            lightCamera.FPSc.SetActive(true);
            lightCamera.fc.GetComponent<forwardCamera>().chushihua();
            lightCamera.IsTopCamera = false;
            lightCamera.yidong();
            lightCamera.fc.SetActive(true);
            lightCamera.tc.SetActive(false);
            lightCamera.CameraRun = true;
        }
    }

    public void camera_2d()
    {
        // This mirrors camera_3d. It runs only when leaving the non-top mode.
        if (lightCamera.IsTopCamera == false)
        {
            fx_key.SetActive(false);
            lightCamera.FPSc.SetActive(false);
            lightCamera.tc.GetComponent<TopMouse>().chushihua();
            // This also resets the static once flag on forwardCamera, which camera_3d does not
            // touch.
            forwardCamera.once = false;
            lightCamera.IsTopCamera = true;
            lightCamera.yidong();
            lightCamera.fc.SetActive(false);
            lightCamera.tc.SetActive(true);
            lightCamera.CameraRun = true;
        }
    }

    public void camera_slider()
    {
    
    }


    void Update()
    {

    }
}
