/*
 * Shows and hides one project-management panel. active builds it from a Resources prefab under the
 * scene's Canvas, and keeps it in static state. inactive destroys it and clears the flag so active
 * can build it again.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 创建项目UI管理类
/// </summary>

namespace cyderel
{
    public class createprj_op : MonoBehaviour
    {
        #region 单例模式Sync Root

        private static volatile createprj_op instance = null;
        private static object lockHelper = new object();

        public static createprj_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new createprj_op();
                    }
                }

                return instance;
            }
        }

        #endregion


        /// <summary>
        /// Works as a shown flag: 1 while the panel exists, 0 otherwise. active does nothing while
        /// it is 1, so repeated calls never add a second panel.
        /// </summary>
        public static int cancall = 0;
        public static string test = string.Empty;
        private static GameObject go;
        private static string _xmlPath;

        public static void active() //显示
        {
            if (cancall == 0)
            {
                cancall = 1;
                go = Instantiate(Resources.Load("prjmanager/prjmanageui")) as GameObject;
                go.transform.parent = GameObject.Find("Canvas").transform;
                go.name = "prjmanageui";
                go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
                RectTransform rt = go.transform.GetComponent<RectTransform>();
                // Zero offsets put the panel's edges exactly on its anchors.
                rt.offsetMax = new Vector2(0, 0);
                rt.offsetMin = new Vector2(0, 0);
            }
            else return;
        }


        public static void inactive()
        {
            // Reset so a later active call creates a fresh panel.
            cancall = 0;
            Destroy(go);
        }
    }
}
