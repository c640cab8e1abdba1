/*
 * Adds a cylinder model to the scene on demand. active runs only when a Model folder exists under
 * all_project.btn_path. It creates an empty GameObject tagged Obj, gives it an OBJ component
 * pointed at zhuzi/zhuzi.obj and calls that component's go_create. It then puts the object on
 * layer 8, zeroes its local position and hands it to ParentObj.SetParent with a null first
 * argument. inactive only resets cancall to 0.
 */
using DG.Tweening;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class NewCylinder_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile NewCylinder_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        private static int sum = 1;
        public static NewCylinder_op Instance
        {
            get
            {

                // Double-checked locking: the volatile field is tested before and after taking
                // lockHelper, so two first callers cannot each build an instance.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new NewCylinder_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            // Only the Model folder is tested, so a missing zhuzi subfolder still reaches the OBJ
            // setup below.
            if (Directory.Exists(all_project.btn_path + "/Model"))
            {
                DirectoryInfo theFolder = new DirectoryInfo(all_project.btn_path + "/Model");
                DirectoryInfo[] dirInfo = theFolder.GetDirectories();
                foreach (DirectoryInfo NextFolder in dirInfo)
                {
                }

                GameObject cylinder = new GameObject();
                cylinder.tag = "Obj";
                cylinder.name = "zhuzi";
                cylinder.AddComponent<OBJ>().objPath = all_project.btn_path + "/Model/zhuzi/zhuzi.obj";
                cylinder.GetComponent<OBJ>().go_create();
                cylinder.layer = 8;
                cylinder.transform.localPosition = Vector3.zero;
                ParentObj.Instance.SetParent(null, cylinder);
            }

        }
        public static void inactive()
        {
            cancall = 0;
        }
    }
}
