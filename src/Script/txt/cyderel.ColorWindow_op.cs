/*
 * Loads the colour window hidden, at its parent's origin and unit scale. A second active while one
 * exists destroys it and builds a new one, so at most one is tracked in uiObj.
 */
using UnityEngine;

namespace cyderel
{
    public class ColorWindow_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile ColorWindow_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static ColorWindow_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new ColorWindow_op();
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

                uiObj = GetAssetBundle.Instance.GetName("ColorWindow");
                // Built inactive, so it stays hidden until other code shows it.
                uiObj.SetActive(false);
                uiObj.transform.localPosition = Vector3.zero;
                uiObj.transform.localScale = Vector3.one;
            }
            else
            {
                // inactive resets cancall to 0, so the recursive call takes the build branch; it
                // recurses only once.
                inactive();
                active();
            }
        }


        public static void inactive()
        {
            // Unity's Destroy takes effect at the end of the frame, so during a rebuild the old
            // object still exists for the rest of that frame.
            cancall = 0;
            Destroy(uiObj);
        }

        public static void Click()
        {
        }


    }
}
