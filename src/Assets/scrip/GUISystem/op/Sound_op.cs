/*
 * Opens the sound settings by passing the work to AttributeUI.SetSound when cancall is 0. inactive
 * clears the flag and destroys uiObj.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Sound_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile Sound_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static Sound_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Sound_op();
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
                // active never sets cancall, so within this class the guard never blocks a call,
                // and every call reaches SetSound again.
                AttributeUI.Instance.SetSound();
            }
        }
        public static void inactive()
        {
            cancall = 0;
            Destroy(uiObj);
        }
    }
}
