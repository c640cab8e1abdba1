/*
 * Opens and closes a sign-in panel loaded through GetAssetBundle under the name SignInUI. The
 * first active loads it and stretches its RectTransform to fill the parent. While cancall is 1, a
 * repeat active only moves the panel last among its siblings and reactivates it. inactive resets
 * cancall and destroys the panel, so the next active loads it again.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class SignIn_op : MonoBehaviour
    {
        private static GameObject go;
        private static string _xmlPath;  
        #region 单例模式跟生命周期
        private static volatile SignIn_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static SignIn_op Instance
        {
            get
            {

                // Double-checked locking: the volatile field is tested before and after the lock,
                // so only one instance is created.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new SignIn_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            // cancall decides between loading a new panel and re-showing the one already held in
            // go.
            if (cancall == 0)
            {
                cancall = 1;
                go = GetAssetBundle.Instance.GetName("SignInUI");
                RectTransform sign_in_rect = go.transform.GetComponent<RectTransform>();
                // Anchors from 0 to 1 with zero offsets stretch the panel to exactly the parent's
                // size.
                sign_in_rect.anchorMin = new Vector2(0, 0);
                sign_in_rect.anchorMax = new Vector2(1, 1);
                sign_in_rect.offsetMax = new Vector2(0, 0);
                sign_in_rect.offsetMin = new Vector2(0, 0);
            }
            else
            {
                // An index equal to childCount puts the panel in the last slot, so it draws above
                // its siblings.
                go.transform.SetSiblingIndex(go.transform.parent.childCount);
                go.SetActive(true);
            }
        }
        public static void inactive()
        {
            // Resetting cancall makes the next active take the load path again.
            cancall = 0;
            Destroy(go);
        }
    }
}
