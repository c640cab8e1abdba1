/*
 * Opens the feedback panel. active gets the "yijian" object from GetAssetBundle, moves it to the
 * end of its parent's children and stretches it over the whole parent. inactive destroys the
 * panel, and create asks its yijian component to show the form. cancall stops active from making a
 * second panel until inactive runs.
 */
using UnityEngine;

namespace cyderel
{
    /// <summary>
    /// 意见反馈面板
    /// </summary>
    public class yijian_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile yijian_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static yijian_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new yijian_op();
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
                uiObj = GetAssetBundle.Instance.GetName("yijian");
                // An index equal to childCount places the panel last, so it draws above its
                // siblings.
                uiObj.transform.SetSiblingIndex(uiObj.transform.parent.childCount);
                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();
                // Zero offsets with anchors from 0 to 1 make the rect fill its parent exactly, at
                // scale 1.
                rt.offsetMax = new Vector2(0.0f, 0.0f);
                rt.offsetMin = new Vector2(0.0f, 0.0f);
                rt.anchorMax = new Vector2(1.0f, 1.0f);
                rt.anchorMin = new Vector2(0.0f, 0.0f);
                rt.localScale = Vector3.one;
            }
        }
        public static void inactive()
        {
            cancall = 0;
            Destroy(uiObj);
        }
        /// <summary>
        /// 清空并重新显示反馈表单
        /// </summary>
        public static void create()
        {
            // create needs active to have run first, because uiObj is set there.
            uiObj.GetComponent<yijian>().show();
        }
    }
}
