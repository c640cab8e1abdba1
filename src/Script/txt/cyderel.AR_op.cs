/*
 * Loads the ARUI object once, tags it with save metadata through StartScript.insert_value, places
 * it and adds an ARHitinfo component. A static cancall flag stops a second active from building
 * another copy until inactive resets the flag and destroys the object.
 */
using System;
using UnityEngine;

namespace cyderel
{
    public class AR_op : MonoBehaviour
    {

        private static GameObject uiObj;
        private static volatile AR_op instance = null;
        private static object lockHelper = new object();
        public static int cancall = 0;
        public static string test = "";

        public static AR_op Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                            instance = new AR_op();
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

                uiObj = GetAssetBundle.Instance.GetName("ARUI");

                StartScript.insert_value(uiObj, "needsave", "true");
                // A new GUID is made on each build, so an object rebuilt after inactive gets a
                // different uuid from the one destroyed.
                StartScript.insert_value(uiObj, "uuid", Guid.NewGuid().ToString());
                StartScript.insert_value(uiObj, "synchro", "false");
                // Stores the name the loaded object has at this point; renaming it later does not
                // update this value.
                StartScript.insert_value(uiObj, "name", uiObj.name);

                uiObj.transform.localScale = Vector3.one;
                // The object sits 35 units right of and 35 below its parent's origin at normal
                // scale.
                uiObj.transform.localPosition = new Vector3(35, -35, 0);

                uiObj.AddComponent<ARHitinfo>();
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
