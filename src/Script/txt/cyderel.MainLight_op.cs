/*
 * Loads the main light panel once, pins it to the middle of its parent's right edge at a fixed
 * size, and leaves it hidden. While the static cancall flag is 1, calling active again does
 * nothing; inactive resets it and destroys the panel.
 */
using UnityEngine;

namespace cyderel
{
    public class MainLight_op : MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile MainLight_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static MainLight_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new MainLight_op();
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

                uiObj = GetAssetBundle.Instance.GetName("MainLightUI");

                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();

                rt.anchorMax = new Vector2(1f, 0.5f);
                rt.anchorMin = new Vector2(1f, 0.5f);
                // Anchors and pivot at the right-middle point make offsets act as size and
                // position rather than as insets.
                rt.pivot = new Vector2(1f, 0.5f);

                // The size comes out as 247 by 332; with pivot 1, 0.5 this first puts
                // anchoredPosition at 247, 166, which is then overwritten.
                rt.offsetMax = new Vector2(247.0f, 332.0f);
                rt.offsetMin = new Vector2(0.0f, 0.0f);
                rt.localScale = Vector3.one;
                // Pivot x of 1 puts the panel's right edge on the parent's right edge, with its
                // centre 109.19 above the parent's vertical midpoint.
                rt.anchoredPosition = new Vector2(0f, 109.19f);
                // Built hidden, so other code must show it.
                uiObj.SetActive(false);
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
