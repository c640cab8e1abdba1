using UnityEngine;

namespace cyderel
{
    /// <summary>
    /// (skeleton: issue 5 fills it in)
    /// </summary>
    public class xml_to_scene_op : MonoBehaviour
    {
        public static string path;
        public static void active() { }
        public static void inactive() { }
        public static void create() { }
    }
}
