/*
 * Plays a preview along one stored path. camera_manyou collects the container's dian children and
 * works out seconds per unit of length from the path's tm. FixedUpdate then chains iTween moves
 * and rotations from point to point, 10 units above the path. Position and rotation run on
 * separate timers, each starting the next segment once the previous segment's duration has passed.
 * At the end playback stops, or restarts from the first point if the path loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class manyou_camera : MonoBehaviour
{
    /// <summary>
    /// Seconds per unit of path length; static, so shared by every instance.
    /// </summary>
    public static float time = 0;
    public static float time1 = 0;
    public static bool playing;
    public static float delay = 0.01f;
    float d_time = 0;
    float d_time1 = 0;
    float jishi = 0;
    float jishi1 = 0;
    int count = 0;
    int count1 = 0;
    float len = 0;
    bool xunhuan;
    List<GameObject> list = new List<GameObject>();
    void Start()
    {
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
        // Points are taken in child order, which follows the order they were parented while
        // drawing.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform path = obj.transform.GetChild(i);
            if (path.name.Contains("dian"))
            {
                list.Add(path.gameObject);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i < list.Count - 1)
            {
                len += Vector3.Distance(list[i].transform.position, list[i + 1].transform.position);
            }
        }
        for(int i=0;i<manyou.all_x_d.Count;i++)
        {
            for(int j=0;j<manyou.all_x_d[i].xd.Count;j++)
            {
                if(manyou.all_x_d[i].xd[j].xian==obj)
                {
                    // tm 30 over points 10 and then 15 units apart gives len 25 and 1.2 seconds
                    // per unit, so the segments last 12 and 18 seconds. With a single point len is
                    // 0, but then no segment is played.
                    time = manyou.all_x_d[i].tm / len;
                    xunhuan = manyou.all_x_d[i].xh;
                    break;
                }
            }
        }
        gameObject.transform.eulerAngles = list[0].transform.eulerAngles;
        gameObject.transform.position = list[0].transform.position + new Vector3(0, 10, 0);
        playing = true;
    }

    void FixedUpdate()
    {
        if (playing)
        {
            // On the first tick jishi and d_time are 0, so the first segment starts at once;
            // afterwards d_time holds the running segment's duration.
            if (jishi + d_time <= Time.time)
            {
                jishi = Time.time;
                if (count < list.Count - 1)
                {
                    Transform tra = list[count].transform;
                    float time2 = Vector3.Distance(tra.position, list[count + 1].transform.position) * time;
                    gameObject.transform.position = tra.position + new Vector3(0, 10, 0);
                    d_time = time2;
                    Hashtable hash = new Hashtable();
                    hash.Add("position", list[count + 1].transform.position + new Vector3(0, 10, 0));
                    hash.Add("time", time2);
                    hash.Add("looptype", iTween.LoopType.none);
                    hash.Add("easetype", "linear");

                    iTween.MoveTo(gameObject, hash);
                    count++;
                }
                else
                {
                    // At the last point a looping path resets both timers and returns the camera
                    // to the start; otherwise the camera stays at the last point.
                    if (xunhuan)
                    {
                        playing = false;
                        jishi = 0;
                        jishi1 = 0;
                        d_time = 0;
                        d_time1 = 0;
                        count = 0;
                        count1 = 0;
                        gameObject.transform.eulerAngles = list[0].transform.eulerAngles;
                        gameObject.transform.position = list[0].transform.position + new Vector3(0, 10, 0);
                        playing = true;
                    }
                }
            }
            // Turns toward each next point's angles over the same duration as the move, so the
            // camera reaches that angle as it arrives.
            if (jishi1 + d_time1 <= Time.time)
            {
                jishi1 = Time.time;
                if (count1 < list.Count - 1)
                {
                    Transform tra1 = list[count1].transform;
                    float time2 = Vector3.Distance(tra1.position, list[count1 + 1].transform.position) * time;
                    d_time1 = time2;
                    Hashtable hash1 = new Hashtable();
                    hash1.Add("rotation", list[count1 + 1].transform.eulerAngles);
                    hash1.Add("time", time2);
                    hash1.Add("looptype", iTween.LoopType.none);
                    hash1.Add("easetype", "linear");
                    iTween.RotateTo(gameObject, hash1);
                    count1++;
                }
            }

        }
    }
}
