/*
 * Adds a plane model to the scene on demand. When a Model folder exists under
 * all_project.btn_path, active builds a GameObject tagged Obj, gives it an OBJ component for
 * plane/plane.obj and calls go_create. It then sets layer 8, stores a small upward offset in the
 * component and passes the object to ParentObj.SetParent with a null first argument. inactive only
 * resets cancall to 0.
 */
using DG.Tweening;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class NewPlane_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile NewPlane_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        private static int sum = 1;
        public static NewPlane_op Instance
        {
            get
            {

                // Double-checked locking: the volatile field is tested before and after taking
                // lockHelper, so concurrent first callers share one instance.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new NewPlane_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            // Only the Model folder is checked; a missing plane subfolder does not stop the object
            // from being built.
            if (Directory.Exists(all_project.btn_path + "/Model"))
            {
                DirectoryInfo theFolder = new DirectoryInfo(all_project.btn_path + "/Model");
                DirectoryInfo[] dirInfo = theFolder.GetDirectories();
                foreach (DirectoryInfo NextFolder in dirInfo)
                {
                }

                GameObject plane = new GameObject();
                plane.tag = "Obj";
                plane.name = "plane";
                plane.AddComponent<OBJ>().objPath = all_project.btn_path + "/Model/plane/plane.obj";
                plane.GetComponent<OBJ>().go_create();
                plane.layer = 8;
                // The 0.1 lift goes into the OBJ component's tem_position rather than the
                // transform. It is assigned after go_create has already run.
                plane.GetComponent<OBJ>().tem_position = new Vector3(0, 0.1f, 0);
                ParentObj.Instance.SetParent(null, plane);
            }

        }
        public static void inactive()
        {
            cancall = 0;
        }
    }
}
