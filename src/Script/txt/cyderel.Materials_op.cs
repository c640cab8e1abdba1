/*
 * Loads the materials panel once, places it and fills it with the materials of the object held in
 * HierarchyUI.Instance.lockObj. While the static cancall flag is 1, calling active again does
 * nothing, so the list is filled only when the panel is built. inactive clears the flag and
 * destroys the panel, so the next active reads lockObj again.
 */
using UnityEngine;

namespace cyderel
{
    public class Materials_op :MonoBehaviour
    {
        private static GameObject uiObj;
        private static volatile Materials_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static Materials_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new Materials_op();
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

                uiObj = GetAssetBundle.Instance.GetName("MaterialsUI");

                RectTransform rt = uiObj.transform.GetComponent<RectTransform>();

                rt.anchorMax = new Vector2(1f, 1f);
                // Both anchors sit at the parent's top-right corner.
                rt.anchorMin = new Vector2(1f, 1f);

                // The position is set through localPosition, relative to the parent's pivot rather
                // than the anchors.
                rt.localPosition = new Vector2(616f, 283f);
                rt.localScale = Vector3.one;

                uiObj.SetActive(true);

                // With nothing in lockObj the panel opens with no materials.
                if (null != HierarchyUI.Instance.lockObj)
                {
                    // Every MeshRenderer in lockObj and its children is read, and each of its
                    // materials is passed to SetMaterial in turn, so a material shared by several
                    // renderers is passed once for each.
                    foreach (MeshRenderer meshRenderer in HierarchyUI.Instance.lockObj.GetComponentsInChildren<MeshRenderer>())
                    {
                        foreach (Material material in meshRenderer.materials)
                        {
                            uiObj.GetComponent<MaterialsUI>().SetMaterial(material);
                        }
                    }
                }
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
