using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class myloopupdate_ui : MonoBehaviour {
    //some data may evolve many file, be patient.
    public GameObject slider;
    float ss;
    float once = -1;

    // Use this for initialization
    void Start () {
    }

    IEnumerator go_loop()
    {
        int s = 1;
        for (int i = 0; i <100000; i++)
        {
            slider.GetComponent<Slider>().value += 0.00001f;
            if ((float)i/1000 == s)
            {
                s++;
                yield return 0;
            }
        }
        Debug.Log("done");
    }

    // Update is called once per frame
    void Update () {
	
	}
}
