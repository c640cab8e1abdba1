/*
 * Loads the help panel once, stretched over its whole parent. While the static cancall flag is 1,
 * calling active again does nothing; inactive clears the flag and destroys the panel.
 */
using UnityEngine;

namespace cyderel
{
    public class Help_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Help_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Help_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Help_op();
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

                uiObj = GetAssetBundle.Instance.GetName("HelpUI");

                // Zero offsets with anchors from 0,0 to 1,1 make the panel cover its parent edge
                // to edge at any screen size.
                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();
                rt.offsetMin = new Vector2(0.0f, 0.0f);
                rt.offsetMax = new Vector2(0.0f, 0.0f);
                rt.anchorMin = new Vector2(0.0f, 0.0f);
                rt.anchorMax = new Vector2(1.0f, 1.0f);
                // Unit scale is set explicitly, whatever scale the loaded object arrives with.
                rt.localScale = Vector3.one;
            }

        }


        public static void inactive()
        {
            // The flag is cleared before Destroy, so an active in the same frame builds a new
            // panel while the old one is still waiting for end-of-frame removal.
            cancall = 0;
            Destroy(uiObj);
        }

        public static void Click()
        {
        }


    }
}
