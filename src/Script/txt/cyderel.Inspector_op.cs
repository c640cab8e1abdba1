/*
 * Loads the inspector panel once and docks it along the left edge of its parent, below a top band.
 * A static cancall flag blocks a second build, and inactive resets it and destroys the panel.
 */
using UnityEngine;

namespace cyderel
{
    public class Inspector_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Inspector_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Inspector_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Inspector_op();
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

                uiObj = GetAssetBundle.Instance.GetName("InspectorUI");
                // Index 2 among siblings fixes its draw order relative to the other children of
                // its parent.
                uiObj.transform.SetSiblingIndex(2);

                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();

                rt.offsetMin = new Vector2(0.0f, 0.0f);
                // With both anchors at x = 0, offsetMax.x of 328 makes the panel 328 wide from the
                // left edge; it runs from the bottom to 68.6 below the top.
                rt.offsetMax = new Vector2(328.0f, -68.6f);

                rt.anchorMin = new Vector2(0, 0);
                rt.anchorMax = new Vector2(0, 1);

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
