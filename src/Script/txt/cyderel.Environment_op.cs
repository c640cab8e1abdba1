/*
 * Loads the environment panel once, fits it into the space between side insets, and asks UIScene
 * to initialise it. On later calls it only asks UIScene for the environment again, without
 * rebuilding the panel. State is held in static fields, with go as the live panel, and inactive
 * resets the flag and destroys go so the next active builds it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Environment_op : MonoBehaviour
    {
        private static GameObject go;
        private static GameObject go1;
        static string _xmlPath;
        private static volatile Environment_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Environment_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Environment_op();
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
                go = GetAssetBundle.Instance.GetName("EnvironmentObjUI");

                // The offsets set below fix the panel's edges, so they decide its final placement.
                go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

                RectTransform rt = go.transform.GetComponent<RectTransform>();
                rt.anchorMax = new Vector2(1.0f, 1.0f);
                rt.anchorMin = new Vector2(0.0f, 0.0f);
                // Anchors span the parent and the offsets inset the panel 329.7 from the left, 267
                // from the right, 68.6 from the top and 0.4 from the bottom.
                rt.offsetMax = new Vector2(-267f, -68.59999f);
                rt.offsetMin = new Vector2(329.7f, 0.4000092f);
                rt.localScale = Vector3.one;
                // UIScene is initialised only after the panel exists and is laid out.
                UIScene.Instance.Init();
            }
            else
            {
                // Already built: only the environment is fetched again, and the panel and its
                // layout are kept.
                UIScene.Instance.GetEnvironment();
            }

        }


        public static void inactive()
        {
            cancall = 0;
            Destroy(go);
        }

        public static void create()
        {
        }






    }
}
