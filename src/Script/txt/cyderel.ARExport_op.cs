/*
 * Builds the full-screen AR export panel on the first call to active, and on later calls replays
 * its tween and notifies ARExportUI. All state is static and shared: cancall is 0 until the panel
 * is built and 1 after, and uiObj holds the built object. inactive clears the flag and destroys
 * the object, so the next active loads it fresh.
 */
using UnityEngine;

namespace cyderel
{
    public class ARExport_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile ARExport_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        /// <summary>
        /// Created lazily on first read, with a second null test inside the lock so two threads
        /// that both saw null create only one; the static active and inactive never use it.
        /// </summary>
        public static ARExport_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new ARExport_op();
                    }
                }
                return instance;
            }
        }


        public static void active()
        {
            if (cancall == 0)
            {
                cancall = 1;

                uiObj = GetAssetBundle.Instance.GetName("ARExportUI");

                // Anchors spanning 0 to 1 with zero offsets stretch the panel to fill its parent
                // exactly.
                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();
                rt.offsetMax = new Vector2(0.0f, 0.0f);
                rt.offsetMin = new Vector2(0.0f, 0.0f);
                rt.anchorMax = new Vector2(1.0f, 1.0f);
                rt.anchorMin = new Vector2(0.0f, 0.0f);

                // Scale starts at zero, and the prefab's DOTweenAnimation is then played forward
                // from that state.
                uiObj.transform.localScale = Vector3.zero;
                uiObj.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();
            }
            else
            {
                // Already built: the existing object is reused rather than loaded again.
                uiObj.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();
                ARExportUI.Instance.ParentObj_ParentObjEvent();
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
