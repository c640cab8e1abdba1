/*
 * Opens the text attribute editing by passing the work to AttributeUI.SetText while cancall is 0;
 * no UI object is created in this class. inactive clears cancall and destroys go.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class TEXT_bianji_op : MonoBehaviour
    {
        private static GameObject go;
        private static string _xmlPath;
        #region 单例模式跟生命周期
        private static volatile TEXT_bianji_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static TEXT_bianji_op Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new TEXT_bianji_op();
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
                // cancall is not set here, so within this class the guard never blocks a call, and
                // every call reaches SetText.
                AttributeUI.Instance.SetText();
            }
        }
        public static void inactive()
        {
            cancall = 0;
            Destroy(go);
        }
    }
}
