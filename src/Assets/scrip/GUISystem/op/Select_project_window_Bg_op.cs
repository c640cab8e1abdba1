/*
 * Places the project-selection background fetched from GetAssetBundle at a fixed local position
 * and unit scale. A call to active while cancall is 1 resets the flag and runs active again. The
 * background is then fetched and placed anew rather than the call being ignored.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Select_project_window_Bg_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile Select_project_window_Bg_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static Select_project_window_Bg_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Select_project_window_Bg_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            
            if (cancall == 0)
            {
                cancall = 1;
                uiObj = GetAssetBundle.Instance.GetName("Select_project_window_Bg");
                uiObj.transform.localPosition = new Vector3(3.9f,-4.6f,0);
                uiObj.transform.localScale = Vector3.one;
            }
            else
            {
                // inactive only clears cancall and keeps uiObj, so the recursive call fetches the
                // background again. The recursion stops after one level because cancall is 0 on
                // entry.
                inactive();
                active();
            }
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
