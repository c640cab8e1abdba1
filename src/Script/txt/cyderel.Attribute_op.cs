/*
 * Loads the attribute panel and docks it as a strip on the right edge of its parent, below a top
 * band. It builds only while the static cancall flag is 0; inactive resets the flag and destroys
 * the panel, and calling active again in between does nothing.
 */
using UnityEngine;

namespace cyderel
{
    public class Attribute_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Attribute_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Attribute_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Attribute_op();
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

                uiObj = GetAssetBundle.Instance.GetName("AttributeUI");
                // Puts the panel at index 2 among its siblings, which sets its draw order relative
                // to them.
                uiObj.transform.SetSiblingIndex(2);

                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();

                // With both anchors at x = 1, offsetMin.x of -269 and offsetMax.x of 0 give a
                // panel 269 wide against the right edge; the top is inset 68.6 and the bottom
                // reaches about 1.8 below the parent.
                rt.offsetMax = new Vector2(0.0f, -68.59998f);
                rt.offsetMin = new Vector2(-269f, -1.799988f);

                rt.anchorMax = new Vector2(1, 1);
                rt.anchorMin = new Vector2(1, 0);
                rt.localScale = Vector3.one;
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
