/*
 * Loads the ProgressBarUI_ar panel through GetAssetBundle on the first active and stretches its
 * RectTransform over its parent. It then sets the panel's scale to zero, so the panel is in the
 * hierarchy but shows nothing. With cancall at 1, later active calls do nothing until inactive
 * resets the flag and destroys the panel.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class ar_post_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile ar_post_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static ar_post_op Instance
        {
            get
            {
                // Double-checked locking: the volatile field is tested before and after taking
                // lockHelper, so only one instance is built.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new ar_post_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            // A second active while the panel is loaded does nothing; it does not re-show the
            // panel or reorder it.
            if (cancall == 0)
            {
                cancall = 1;
                uiObj = GetAssetBundle.Instance.GetName("ProgressBarUI_ar");

                RectTransform progress_bar_rect = uiObj.transform.GetComponent<RectTransform>();
                progress_bar_rect.offsetMax = new Vector2(0,0);
                progress_bar_rect.offsetMin = new Vector2(0,0);
                progress_bar_rect.anchorMax = new Vector2(1, 1);
                progress_bar_rect.anchorMin = new Vector2(0, 0);

                // A zero local scale hides the panel without deactivating it. It stays invisible
                // until its scale is raised.
                uiObj.transform.localScale = Vector3.zero;
            }
        }
        public static void inactive()
        {
            cancall = 0;
            Destroy(uiObj);
        }
        public static void Click()
        {
        }
    }
}
