/*
 * Loads the colour panel at its parent's origin; a second call to active destroys the current
 * panel and loads a new one. cancall and uiObj are static, so every caller shares one panel.
 */
using UnityEngine;

namespace cyderel
{
    public class Color_op : MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Color_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Color_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock(lockHelper)
                    {
                        if (instance == null)
                            instance = new Color_op();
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

                uiObj = GetAssetBundle.Instance.GetName("ColorUI");
                // Only the position is reset here; scale and anchors come from the loaded object
                // as they are.
                uiObj.transform.localPosition = Vector3.zero;
            }
            else
            {
                // Resetting the flag first makes the nested active take the build branch, so this
                // recursion stops after one level.
                inactive();
                active();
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
