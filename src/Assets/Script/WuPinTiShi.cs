/*
 * Overlays a highlight copy on a chosen object and pulses its transparency. anxia clears earlier
 * copies, clones the target in place as its child, gives every material slot of the clone and its
 * direct children this object's own material, and strips their mesh colliders. Because the clone
 * shares that material instance, Update fading its alpha makes the copy blink while it exists.
 * qilai removes the copies, which ends the pulse.
 */
using UnityEngine;

public class WuPinTiShi : MonoBehaviour {
    public GameObject target;
    private GameObject copyTarget;

    private float slider_a;
    public float Speed;
    public float size;
    public enum slider_a_state
    {
        add,
        reduce
    }
    private slider_a_state nowstate;


    MeshRenderer[] allMeshRenders;
    LayerMask ct;

    public void anxia(GameObject obj1)
    {
        target = obj1;
        print(target);
        if(copyTarget!=null)
            GameObject.Destroy(copyTarget);
        // The tag search also finds copies left by other instances of this script, so after this
        // call only the new copy remains.
        GameObject[] copys = GameObject.FindGameObjectsWithTag("copyTarget");
        for (int i = 0;i < copys.Length; i++)
        {
            GameObject.Destroy(copys[i]);
        }
        copyTarget = Object.Instantiate(target, target.transform.position, target.transform.rotation);
        copyTarget.tag = "copyTarget";
        // As a child, the copy follows the target and is destroyed along with it.
        copyTarget.transform.parent = target.transform;

        
        // This reads this renderer's own material instance, and the copy's slots receive that same
        // instance, so Update's alpha changes show on the copy.
        Material mat = GetComponent<MeshRenderer>().material;
        if (copyTarget.GetComponent<MeshRenderer>() != null)
        {
            var mats = new Material[copyTarget.GetComponent<MeshRenderer>().materials.Length];
            for (int i = 0; i < copyTarget.GetComponent<MeshRenderer>().materials.Length; i++)
            {
                mats[i] = mat;
            }
            copyTarget.GetComponent<MeshRenderer>().materials = mats;
        }

        
        if (copyTarget.GetComponent<MeshCollider>())
            GameObject.Destroy(copyTarget.GetComponent<MeshCollider>());
        
        // Only direct children are visited; deeper descendants keep their materials and colliders.
        foreach (Transform child in copyTarget.transform)
        {
            
            if (child.GetComponent<MeshCollider>())
                GameObject.Destroy(child.GetComponent<MeshCollider>());

            if(child.GetComponent<MeshRenderer>()!=null)
            {
                var mats1 = new Material[child.GetComponent<MeshRenderer>().materials.Length];
                for (int i = 0; i < child.GetComponent<MeshRenderer>().materials.Length; i++)
                {
                    mats1[i] = mat;
                }
                child.GetComponent<MeshRenderer>().materials = mats1;
            }
        }
    }

    public void qilai()
    {
        if (copyTarget != null)
            GameObject.Destroy(copyTarget);
        GameObject[] copys = GameObject.FindGameObjectsWithTag("copyTarget");
        for (int i = 0; i < copys.Length; i++)
        {
            GameObject.Destroy(copys[i]);
        }
    }


    // Update is called once per frame

    void Update() {

        if (copyTarget != null)
        {


            slider_a = GetComponent<MeshRenderer>().material.color.a;
            // In state reduce alpha rises and in state add it falls, so alpha bounces between
            // about 0.1 and 1; with Speed 0.5 one sweep takes about 1.8 seconds.
            if (slider_a <= 0.1f)
            {
                nowstate = slider_a_state.reduce;
            }

            if (slider_a >= 1)
            {
                nowstate = slider_a_state.add;
            }

            if (nowstate == slider_a_state.reduce)
            {
                slider_a += Time.deltaTime * Speed;
            }


            if (nowstate == slider_a_state.add)
            {
                slider_a -= Time.deltaTime * Speed;
            }
            Color color = GetComponent<MeshRenderer>().material.color;
            color.a = slider_a;
            GetComponent<MeshRenderer>().material.color = color;


        }




		
	}
}
