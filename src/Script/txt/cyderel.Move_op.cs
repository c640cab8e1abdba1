/*
 * Puts the scene object named "transform" into move mode. It hands the current target from the
 * rotation or scale control to PosControl, sets the Hitinfo flags to move only, enables PosControl
 * alone and shows only the "position" handle child. The object is looked up by name on every
 * access, so it must exist in the scene when active runs.
 */
using UnityEngine;

namespace cyderel
{
    public class Move_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Move_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Move_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Move_op();
                    }
                }
                return instance;
            }
        }


        public static void active()
        {
            // The scale check runs second, so when both controls hold a target the scale target
            // wins; with neither set, PosControl keeps its previous target.
            if (GameObject.Find("transform").transform.GetComponent<rotationControl>().target_obj != null)
            {
                GameObject.Find("transform").transform.GetComponent<PosControl>().target_obj = GameObject.Find("transform").transform.GetComponent<rotationControl>().target_obj;
            }

            if (GameObject.Find("transform").transform.GetComponent<scaleControl>().target_obj != null)
            {
                GameObject.Find("transform").transform.GetComponent<PosControl>().target_obj = GameObject.Find("transform").transform.GetComponent<scaleControl>().target_obj;
            }
            // Exactly one of the three Hitinfo mode flags is left true, matching the single
            // control enabled below.
            forwardCamera.fc_test = false;
            Hitinfo.is_scale = false;
            Hitinfo.is_move = true;
            Hitinfo.is_rotation = false;
            // The handle's rotation is reset to identity so the move handles line up with the
            // parent's axes.
            GameObject.Find("transform").transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));


            // Only PosControl stays enabled, and only the matching handle child is shown, so input
            // drives position alone.
            GameObject.Find("transform").transform.GetComponent<PosControl>().enabled = true;
            GameObject.Find("transform").transform.GetComponent<rotationControl>().enabled = false;
            GameObject.Find("transform").transform.GetComponent<scaleControl>().enabled = false;
            GameObject.Find("transform").transform.FindChild("position").gameObject.SetActive(true);
            GameObject.Find("transform").transform.FindChild("rotation").gameObject.SetActive(false);
            GameObject.Find("transform").transform.FindChild("scale").gameObject.SetActive(false);
        }


        public static void inactive()
        {
            // Only the flag is reset; the controls and handles set by active stay as they are.
            cancall = 0;
        }

        public static void Click()
        {
        }
    }
}
