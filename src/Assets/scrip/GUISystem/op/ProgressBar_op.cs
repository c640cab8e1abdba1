/*
 * Shows and hides a full-screen progress bar panel loaded through GetAssetBundle. The first
 * active, with cancall at 0, loads ProgressBarUI_file, moves it last among its siblings, stretches
 * it over its parent and plays the BackImage tween backwards. Later active calls, with cancall at
 * 1, only move the existing panel last and reactivate it. inactive resets cancall, plays the tween
 * forward and destroys the panel, so the next active loads a fresh copy.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class ProgressBar_op : MonoBehaviour
    {
        private static GameObject go;
        private static string _xmlPath;
        #region 单例模式跟生命周期
        private static volatile ProgressBar_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static ProgressBar_op Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new ProgressBar_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            // cancall is the loaded flag: 0 means no panel exists, 1 means go holds the live
            // panel.
            if (cancall == 0)
            {
                cancall = 1;
                go = GetAssetBundle.Instance.GetName("ProgressBarUI_file");
                // The index is taken from Canvas's child count. When Canvas is the parent, this
                // puts the panel in the last slot, so it draws above its sibling UI.
                go.transform.SetSiblingIndex(GameObject.Find("Canvas").transform.childCount);
                RectTransform progress_bar_rect = go.transform.GetComponent<RectTransform>();
                // Anchors spanning 0 to 1 with zero offsets make the panel cover its parent's rect
                // exactly.
                progress_bar_rect.anchorMin = new Vector2(0, 0);
                progress_bar_rect.anchorMax = new Vector2(1, 1);
                progress_bar_rect.offsetMax = new Vector2(0, 0);
                progress_bar_rect.offsetMin = new Vector2(0, 0);
                go.transform.Find("BackImage").GetComponent<DOTweenAnimation>().DOPlayBackwards();
            }
            else
            {
                go.transform.SetSiblingIndex(go.transform.parent.childCount);
                go.SetActive(true);
            }
        }
        public static void inactive()
        {
            // go is dereferenced without a check, so inactive must follow an active that loaded
            // the panel.
            cancall = 0;
            go.transform.Find("BackImage").GetComponent<DOTweenAnimation>().DOPlayForward();
            Destroy(go);
        }
    }
}
