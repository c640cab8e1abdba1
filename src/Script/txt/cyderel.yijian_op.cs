using UnityEngine;

namespace cyderel
{
    /// <summary>
    /// (skeleton: issue 5 fills it in)
    /// </summary>
    public class yijian_op : MonoBehaviour
    {
        public static string path;
        public static void active() { }
        public static void inactive() { }
        public static void create() { }
    }
}
