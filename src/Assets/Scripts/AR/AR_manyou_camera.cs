/*
 * Flies the attached camera over one path, 10 units above its posts, while it keeps looking at the
 * object named "Cube". camera_manyou resets state and collects the parent's "dian" children in
 * child order. It then sums the segment lengths and reads the total time and loop flag from the
 * matching table in AR_manyou.all_x_d. FixedUpdate starts each next segment with a linear iTween
 * move once the previous segment's duration has elapsed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AR_manyou_camera : MonoBehaviour {
    private List<GameObject> list = new List<GameObject>();
    public static float delay=0.01f;
    /// <summary>
    /// time is seconds per unit of distance: total time / path length. For example, 30 s over a
    /// 15-unit path gives 2, so a 4-unit segment takes 8 s.
    /// </summary>
    public static float time, time1;
    /// <summary>
    /// jishi is when the current segment started, d_time its duration, and count the index of its
    /// start post.
    /// </summary>
    float d_time, d_time1, jishi, jishi1;
    int count, count1;
    float len;
    public static  bool playing=false;
    public static GameObject targer;
    /// <summary>
    /// Loop flag copied from the path's table.
    /// </summary>
    bool xunhuan;
    void Start () {
        // The look-at target is found by name once, at start.
        targer = GameObject.Find("Cube");
	}
    public void camera_manyou(GameObject obj)
    {
        playing = false;
        count = 0;
        count1 = 0;
        list.Clear();
        d_time = 0;
        jishi = 0;
        d_time1 = 0;
        jishi1 = 0;
        len = 0;
        time = 0;
        time1 = 0;
        // Child order follows parenting order, which is the order the posts were placed; arrows
        // are skipped by the name filter.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform bian = obj.transform.GetChild(i);
            if (bian.name.Contains("dian"))
            {
                list.Add(bian.gameObject);
            }          
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i < list.Count - 1)
            {


                // Path length is the sum of consecutive post distances.
                len += Vector3.Distance(list[i].transform.position, list[i + 1].transform.position);
            }
        }

        for (int i = 0; i < AR_manyou.all_x_d.Count ; i++)
        {
            for (int j = 0; j < AR_manyou.all_x_d[i].xd.Count; j++ )
            {
                // Matches on the path parent; break leaves only the inner loop, so a later
                // matching table would overwrite these values.
                if (AR_manyou.all_x_d[i].xd[j].xian==obj)
                {
                    time = AR_manyou.all_x_d[i].tm / len;
                    xunhuan = AR_manyou.all_x_d[i].xh;
                    break;
                }
            }
        }
   
        // Starts above the first post with its rotation.
        this.gameObject.transform.eulerAngles = list[0].transform.eulerAngles;
        this.gameObject.transform.position = list[0].transform.position + new Vector3(0, 10, 0);
         playing = true;

       



    }
    void Update()
    {      
        // Re-aims every frame, overriding the rotation set in camera_manyou.
        transform.LookAt(targer.transform);
    }
    void FixedUpdate()
    {       

        if (playing)
        {

            // With d_time at 0, the first segment starts at once. Each later one starts when the
            // previous tween's duration has passed.
            if (jishi + d_time <= Time.time)
            {
                jishi = Time.time;
                if (count < list.Count - 1)
                {
                    Transform wz = list[count].transform;
                    float jl = Vector3.Distance(wz.position, list[count + 1].transform.position) * time;
                    // Snaps to the segment start before tweening, so any drift in the previous
                    // tween is corrected.
                    this.gameObject.transform.position = wz.position + new Vector3(0, 10, 0);
                    d_time = jl;
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("position", list[count + 1].transform.position + new Vector3(0, 10, 0));
                     hashtable.Add("time", jl);
                    hashtable.Add("looptype", iTween.LoopType.none);
                    hashtable.Add("easetype", "linear");
                    iTween.MoveTo(this.gameObject, hashtable);
                    count++;
                }
                else if (xunhuan == true)
                {
                    playing = false;
                    jishi = 0;
                    jishi1 = 0;
                    d_time = 0;
                    d_time1 = 0;
                    count = 0;
                    count1 = 0;

                    this.gameObject.transform.eulerAngles = list[0].transform.eulerAngles;
                    this.gameObject.transform.position = list[0].transform.position  + new Vector3(0, 10, 0);
                    playing = true;
                }
            }
        }
    }
}
