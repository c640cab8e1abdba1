/*
 * A loading bar whose Slider fills in steps of 0.1 every tenth of a second until it passes a
 * target given as a percentage. Awake stores this instance statically and finds the Slider, so
 * SetSlider works only after Awake has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 负责ProgressBarUI_fileUI获取页面上的组件
/// </summary>
public class ProgressBarUI_fileUI : MonoBehaviour
{
    public static ProgressBarUI_fileUI Instance;
    private GameObject parentGO;
    //获取滑动条
    private Slider backSlider;
    void Awake()
    {
        parentGO = this.gameObject;
        Instance = this.GetComponent<ProgressBarUI_fileUI>();
        backSlider = parentGO.transform.Find("BackImage/BackSlider").GetComponent<Slider>();
    }
        void Start()
    {

    }
    /// <summary>
    /// 开启协程，执行滑动条的方法
    /// </summary>
    /// <param name="sum">滑动总量</param>
    public void SetSlider(float sum) 
    {
        StartCoroutine(GetSlider(sum));
    }
    /// <summary>
    /// 执行滑动条方法,慢慢的滑动
    /// </summary>
    /// <param name="sum">滑动总量</param>
    /// <returns></returns>
    IEnumerator GetSlider(float sum) 
    {
        // The value is scaled by 100 so it can be compared with sum. With sum 30, the loop keeps
        // going while value times 100 is 30 or less, so it stops on the first step that takes it
        // past 30.
        while (backSlider.value * 100 <= sum)
        {
            yield return new WaitForSeconds(0.1f);
            backSlider.value += 0.1f;
        }
    }
    void Update()
    {
        
    }
}
