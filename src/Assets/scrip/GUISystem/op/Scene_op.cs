/*
 * Shows the scene UI panel fetched by name from GetAssetBundle and anchors it to the centre of its
 * parent; inactive destroys it and clears the cancall guard. While cancall is 1, further active
 * calls do nothing, so one panel exists per activation.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace cyderel
{
    public class Scene_op : MonoBehaviour
    {
        private static GameObject uiObj;
        #region 单例模式跟生命周期
        private static volatile Scene_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = string.Empty;

        public static Scene_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new Scene_op();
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
                uiObj = GetAssetBundle.Instance.GetName("SceneUI");
                uiObj.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(798f, 157f);
                RectTransform scene_button_view_rect = uiObj.transform.GetComponent<RectTransform>();
                // Setting both offsets to zero makes sizeDelta and anchoredPosition zero relative
                // to the current anchors. The anchors are then collapsed to the parent centre
                // (0.5, 0.5), which leaves those zero values in place, so the earlier (798, 157)
                // position is replaced.
                scene_button_view_rect.offsetMax = new Vector2(0, 0);
                scene_button_view_rect.offsetMin = new Vector2(0, 0);
                scene_button_view_rect.anchorMax = new Vector2(0.5f, 0.5f);                              
                scene_button_view_rect.anchorMin = new Vector2(0.5f, 0.5f) ;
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
