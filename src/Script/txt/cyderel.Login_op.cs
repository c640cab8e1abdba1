/*
 * Shows the LoginUI that already sits under the Canvas object instead of loading one, resets its
 * progress to 0 and sets its tag text from GetExml. inactive only clears the cancall flag and
 * never hides or destroys the object. So a second active runs inactive, then active again on the
 * same object, repeating the setup.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace cyderel
{
    public class Login_op:MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Login_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Login_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Login_op();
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

                // GameObject.Find sees only active objects, so Canvas must be active;
                // Transform.Find also finds inactive children, which is why LoginUI can be found
                // here and then switched on.
                uiObj = GameObject.Find("Canvas").transform.Find("LoginUI").gameObject;
                uiObj.SetActive(true);
                uiObj.GetComponent<LoginUI>().SetProgress(0f);
                // The label text is the value GetExml returns for the SceneLogin attribute.
                uiObj.transform.Find("TagText").GetComponent<Text>().text = GetExml.GetAttribute("SceneLogin");
                uiObj.transform.localEulerAngles = Vector3.one;
                uiObj.transform.localPosition = Vector3.zero;
                uiObj.transform.localScale = Vector3.one;
            }
            else
            {
                // Because inactive only clears the flag, this repeats the setup on the existing
                // object; nothing is destroyed or loaded again.
                inactive();
                active();
            }
        }


        public static void inactive()
        {
            cancall = 0;
        }

        public static void Click()
        {
        }
    }
}
