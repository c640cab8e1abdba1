/*
 * Shows the Text3DUI panel from GetAssetBundle, docked to the right edge of its parent. create
 * asks that panel's Text3DUI component to make a text object. active is guarded by cancall, so
 * only one panel is fetched until inactive destroys it. create finds the panel by the name
 * Text3DUI, and GameObject.Find only returns active objects.
 */
using DG.Tweening;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Text_op : MonoBehaviour
    {
        private static GameObject go;
        private static GameObject go1;
        private static string _xmlPath;
        #region 单例模式跟生命周期
        private static volatile Text_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static Text_op Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Text_op();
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
                Debug.Log(1);
                cancall = 1;
                go = GetAssetBundle.Instance.GetName("Text3DUI");
                go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
                RectTransform text_choice_rect = go.transform.GetComponent<RectTransform>();
                // The offsets give a size of 248 by 141, and the anchors move to the right-middle
                // point (1, 0.5) without changing that size. The last line sets the position to
                // 218.1 above that point, replacing the earlier (0, 0).
                text_choice_rect.offsetMax = new Vector2(0, 0);
                text_choice_rect.offsetMin = new Vector2(-248f, -141f);
                text_choice_rect.anchorMax = new Vector2(1f, 0.5f);
                text_choice_rect.anchorMin = new Vector2(1f, 0.5f);
                text_choice_rect.anchoredPosition = new Vector2(0f, 218.1f);
            }
        }
        public static void inactive()
        {
            cancall = 0;
            Destroy(go);
        }
        public static void create()
        {
            GameObject.Find("Text3DUI").GetComponent<Text3DUI>().Create();
        }
    }
}
