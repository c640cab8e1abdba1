/*
 * Loads the "Ar_Manyou/ARmanyou" prefab once, moves its UI child under the scene's Canvas
 * stretched to fill it, and arms path drawing on the prefab's AR_manyou component. inactive
 * destroys both objects and allows loading again. The static cancall flag blocks repeated
 * activation in between.
 */
using UnityEngine;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;
using cyderel;

namespace cyderel
{
    public class AR_manyou_op : MonoBehaviour
    {
        private static volatile AR_manyou_op instance = null;
        private static object lockHelper = new object();
        static GameObject go;
        static GameObject go1;
        public static int cancall = 0;
        public static string test = string.Empty;
        static string _xmlPath;
        /// <summary>
        /// Created on first access under a lock; the static methods below do not use it.
        /// </summary>
        public static AR_manyou_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new AR_manyou_op();
                        }
                    }
                }
                return instance;
            }
        }


        public static void active()
        {

            // cancall is 0 only when nothing is loaded; a second call before inactive does
            // nothing.
            if (cancall == 0)
            {
                cancall = 1;
                go = (GameObject)Instantiate(Resources.Load("Ar_Manyou/ARmanyou"));
                go.name = "manyou";
                GameObject manyouUI = go.transform.FindChild("AR_manyou").gameObject;
                // Reparenting under Canvas and zeroing both offsets makes the panel fill its
                // anchors.
                manyouUI.transform.parent = GameObject.Find("Canvas").transform;
                manyouUI.name = "AR_manyou_camera";
                go1 = manyouUI;
                manyouUI.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                RectTransform rt = manyouUI.transform.GetComponent<RectTransform>();
                rt.offsetMax = new Vector2(0, 0);
                rt.offsetMin = new Vector2(0, 0);
                // create finds the prefab by the name "manyou" assigned above, so the rename must
                // come first.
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
            Destroy(go1);

        }

        public static void create()
        {
            GameObject.Find("manyou").GetComponent<AR_manyou>().create();
        }
    }


}
