/*
 * Switches the scene into a no-manipulation mode by clearing the move, rotate and scale flags in
 * Hitinfo and the fc_test flag on forwardCamera. The cancall field guards active so the flags are
 * cleared once per activation. inactive only resets the guard and leaves the flags cleared.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class NoMove_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile NoMove_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;
        public static NoMove_op Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new NoMove_op();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        public static void active()
        {
            // A second call while cancall is 1 does nothing until inactive resets it to 0.
            if (cancall == 0)
            {
                cancall = 1;
                forwardCamera.fc_test = false;
                Hitinfo.is_move = false;
                Hitinfo.is_rotation = false;
                Hitinfo.is_scale = false;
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
