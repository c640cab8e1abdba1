/*
 * Shows the save window. active fetches the SaveUI object from GetAssetBundle, makes it visible,
 * asks its WindowsTest component to set the save path, and places it; inactive destroys that
 * object. The cancall flag stops a second active from fetching another window before inactive
 * runs.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Save_op : MonoBehaviour
    {
        private static WindowsTest saveUI;
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile Save_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static Save_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Save_op();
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
                uiObj = GetAssetBundle.Instance.GetName("SaveUI");
                uiObj.SetActive(true);
                // SetSavePath runs after SetActive(true), so the object is active when the
                // component is called.
                uiObj.GetComponent<WindowsTest>().SetSavePath();
                RectTransform save_obj_rect = uiObj.transform.GetComponent<RectTransform>();
                save_obj_rect.localPosition = new Vector3(30.385f, -31.6f, 0);
                save_obj_rect.localScale = Vector3.one;
            }
        }
        public static void inactive()
        {
            cancall = 0;
            // uiObj still refers to the destroyed object afterwards; the next active reassigns it.
            Destroy(uiObj);
        }
    }
}
