/*
 * Switches a shared gizmo object named transform into rotation mode. active copies the selected
 * target into rotationControl from PosControl, then from scaleControl, and sets the Hitinfo flags
 * so that only is_rotation is true. It aligns the gizmo with the target, then enables
 * rotationControl, disables PosControl and scaleControl, and shows only the rotation child.
 * inactive resets cancall and Click does nothing.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Rotation_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile Rotation_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static Rotation_op Instance
        {
            get
            {

                // Double-checked locking: the volatile field is tested before and after taking
                // lockHelper, so only one instance is built.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Rotation_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        public static void active()
        {
            // The scene must contain an object named transform with PosControl, scaleControl and
            // rotationControl and children named position, rotation and scale. Each
            // GameObject.Find call searches for it again.
            if (GameObject.Find("transform").transform.GetComponent<PosControl>().target_obj != null)
            {
                GameObject.Find("transform").transform.GetComponent<rotationControl>().target_obj = GameObject.Find("transform").transform.GetComponent<PosControl>().target_obj;
            }

            // This copy runs after the PosControl copy, so a non-null scale target wins when both
            // are set. If both are null, the rotation target keeps its previous value.
            if (GameObject.Find("transform").transform.GetComponent<scaleControl>().target_obj != null)
            {
                GameObject.Find("transform").transform.GetComponent<rotationControl>().target_obj = GameObject.Find("transform").transform.GetComponent<scaleControl>().target_obj;
            }

            forwardCamera.fc_test = true;
            Hitinfo.is_scale = false;
            Hitinfo.is_move = false;
            Hitinfo.is_rotation = true;
            // The target can still be null here when neither other control had one; the gizmo then
            // keeps its current rotation.
            if (GameObject.Find("transform").transform.GetComponent<rotationControl>().target_obj != null)
            {
                // The target's world-space euler angles become the gizmo's local rotation, so its
                // handles line up with the object.
                GameObject.Find("transform").transform.localRotation = Quaternion.Euler(GameObject.Find("transform").transform.GetComponent<rotationControl>().target_obj.transform.eulerAngles);
            }
            GameObject.Find("transform").transform.GetComponent<rotationControl>().enabled = true;
            GameObject.Find("transform").transform.GetComponent<PosControl>().enabled = false;
            GameObject.Find("transform").transform.GetComponent<scaleControl>().enabled = false;
            GameObject.Find("transform").transform.FindChild("position").gameObject.SetActive(false);
            GameObject.Find("transform").transform.FindChild("rotation").gameObject.SetActive(true);
            GameObject.Find("transform").transform.FindChild("scale").gameObject.SetActive(false);
        }
        public static void inactive()
        {
            
            cancall = 0;
        }
        public static void Click()
        {
        }
    }
}
