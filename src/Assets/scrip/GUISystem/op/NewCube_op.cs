/*
 * Creates a box object in the scene from a model file in the current project folder. active loads
 * the box through an OBJ component and hands it to ParentObj for parenting; it does nothing when
 * the Model folder is absent.
 */
using DG.Tweening;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class NewCube_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile NewCube_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        private static int sum = 1;
        public static NewCube_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new NewCube_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            // Only the Model folder is checked; the BOX/BOX.obj file path below is not checked on
            // its own.
            if (Directory.Exists(all_project.btn_path + "/Model"))
            {
                DirectoryInfo theFolder = new DirectoryInfo(all_project.btn_path + "/Model");
                GameObject cube = new GameObject();
                cube.tag = "Obj";
                cube.name = "BOX";
                // objPath is set before go_create is called on the same component.
                cube.AddComponent<OBJ>().objPath = all_project.btn_path + "/Model/BOX/BOX.obj";
                cube.GetComponent<OBJ>().go_create();
                cube.layer = 8;
                cube.transform.localPosition = Vector3.zero;
                ParentObj.Instance.SetParent(null, cube);
            }
        }
        public static void inactive()
        {
            cancall = 0;
        }
    }
}
