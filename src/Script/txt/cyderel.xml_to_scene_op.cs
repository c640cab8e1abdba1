/*
 * Passes a project XML path to the xml_to_scene object in the scene and starts its go method. path
 * must be set before active is called. cancall lets active run once until inactive resets it to 0.
 */
using UnityEngine;

namespace cyderel
{
    /// <summary>
    /// 打开工程：把工程XML交给场景中的 xml_to_scene 加载
    /// </summary>
    public class xml_to_scene_op : MonoBehaviour
    {
        private static GameObject go;
        /// <summary>
        /// 要打开的工程XML路径
        /// </summary>
        public static string path;
        #region 单例模式跟生命周期
        private static volatile xml_to_scene_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static xml_to_scene_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new xml_to_scene_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        public static void active()
        {
            if (cancall == 0)
            {
                cancall = 1;
                // The object is found by name on each call, and xml_to_scene.path is set before
                // go() is called.
                go = GameObject.Find("xml_to_scene");
                xml_to_scene.path = path;
                go.GetComponent<xml_to_scene>().go();
            }
        }
        public static void inactive()
        {
            cancall = 0;
        }
    }
}
