/*
 * Loads .obj model files into the scene as new objects once a creation mode is switched on. active
 * sets cancall to 1 and inactive clears it; create does nothing unless cancall is 1. Each created
 * object gets an OBJ component holding the file path. It is parented under the given parent, or
 * under the object named ParentObj when parent is null.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class create_obj_op : MonoBehaviour
    {
        public static GameObject go;
        private bool short_xml = true;
        #region 单例模式跟生命周期
        private static volatile create_obj_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static create_obj_op Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new create_obj_op();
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
            }
            else
            {
                 return;
            }
        }
        public static void inactive()
        {
            cancall = 0;
        }
        //这个是创建物体的脚本
        public static void create(string filename,GameObject parent)
        {
            if (cancall == 1)
            {
                // This is a substring match, so a name such as model.obj.bak also passes; files
                // without .obj anywhere in the name are skipped without any message.
                if (filename.Contains(".obj"))
                {
                    GameObject go = new GameObject();
                    go.AddComponent<OBJ>();
                    if (parent == null)
                    {
                        go.transform.parent = GameObject.Find("ParentObj").transform;
                    }
                    else
                    {
                        go.transform.parent = parent.transform;
                    }
                    // Backslashes become forward slashes before go_create is called; for example,
                    // C:\m\a.obj becomes C:/m/a.obj.
                    go.GetComponent<OBJ>().objPath = filename.Replace("\\", "/");
                    go.GetComponent<OBJ>().go_create();
                }
            }
        }
    }
}
