/*
 * Shows or hides the scene object named weather by scaling its RectTransform to one or to zero,
 * instead of activating or destroying it. active looks it up with GameObject.Find on each call;
 * inactive reuses the reference stored by the last active.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Weather_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile Weather_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static Weather_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Weather_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            uiObj = GameObject.Find("weather");
            uiObj.transform.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
        }
        public static void inactive()
        {
            cancall = 0;
            // inactive needs active to have run first, since uiObj is only assigned there. Scaling
            // to zero keeps the object active, so a later Find still locates it.
            uiObj.transform.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        }
        public static void Click()
        {
        }
    }
}
