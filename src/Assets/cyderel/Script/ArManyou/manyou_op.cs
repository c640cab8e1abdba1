/*
 * Loads and removes the path tool. active() instantiates the Ar_Manyou/VRmanyou resource once,
 * moves its Vr_manyou child under the scene Canvas stretched to fill it, and arms drawing.
 * inactive() destroys both parts and allows another load.
 */
using UnityEngine;
namespace cyderel {
	public class manyou_op:MonoBehaviour
	{
        static GameObject go;
        static GameObject go1;
        private static volatile manyou_op instance = null;
        private static object lockHelper = new object();
        /// <summary>
        /// 0 when the tool can be loaded, 1 while it is loaded; active() returns early on 1.
        /// </summary>
        public static int cancall = 0;
        /// <summary>
        /// 管理层的实例
        /// </summary>
        public static manyou_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        // Double-checked under the lock, so only one caller creates the instance.
                        if (instance == null)
                            instance = new manyou_op();
                            
                    }
                }
                return instance;
            }
        }
        private static string _xmlPath;
        public static string test = string.Empty;
        public static void active()
        {
            if (cancall == 0)
            {
                cancall = 1;
                go = Instantiate(Resources.Load("Ar_Manyou/VRmanyou") as GameObject);
                // create() finds the component by this name.
                go.name = "manyou";
                GameObject go2 = go.transform.FindChild("Vr_manyou").gameObject;
                go2.transform.parent = GameObject.Find("Canvas").transform;
                go2.name = "manyou_camera";
                go1 = go2;
                go2.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                RectTransform rt;
                rt = go2.transform.GetComponent<RectTransform>();
                rt.offsetMax = new Vector2(0, 0);
                rt.offsetMin = new Vector2(0, 0);
                create();
            }
            else
            {
                return;
            }
        }
        public static void inactive()
        {
            cancall = 0;
            Destroy(go);
            // go1 is destroyed separately because it was moved under the Canvas and no longer
            // belongs to go.
            Destroy(go1);
        }
        public static void create()
        {
            // Depends on active() having created the object named "manyou".
            GameObject.Find("manyou").GetComponent<manyou>().create();
        }

    }
}
