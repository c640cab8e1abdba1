/*
 * Each frame, this sizes the active camera's viewport to the screen area left free by the UI
 * panels. The widths of left and right3 narrow it, and the heights of top, top1 and top2 lower its
 * top edge. Panel sizes are multiplied by the canvas x scale and divided by screen pixels to get
 * 0–1 rect values. Start must find the two children and the Canvas before Update uses them.
 */
using UnityEngine;

/// <summary>
/// 动态调整viewPort
/// </summary>
public class update_viewport : MonoBehaviour
{
    public GameObject left;
    public GameObject top;
    public GameObject top1;
    public GameObject top2;
    public GameObject right3;
    public GameObject canvas;
    // Use this for initialization
    void Start()
    {
        // These lookups replace any inspector values for top1 and top2. A missing child makes this
        // line throw.
        top1 = this.gameObject.transform.FindChild("BackImage").gameObject;
        top2 = this.gameObject.transform.FindChild("BackImage2").gameObject;
        canvas = GameObject.Find("Canvas");
    }

    // Update is called once per frame
    void Update()
    {
        if (lightCamera.IsTopCamera==true)
        {
            // Example: left is 200 wide, right3 is 100, the scale is 1 and the screen is 1000
            // wide. That gives x = 0.2 and width = 1-(300-4)/1000 = 0.704. Subtracting 4 and 5
            // pixels makes the rect slightly larger.
            lightCamera.tc.GetComponent<Camera>().rect = new Rect(left.GetComponent<RectTransform>().rect.size.x*canvas.transform.localScale.x/ Screen.width
                , 0, 
                1f-(left.GetComponent<RectTransform>().rect.size.x * canvas.transform.localScale.x+ right3.GetComponent<RectTransform>().rect.size.x * canvas.transform.localScale.x-4f)/ Screen.width,
                1f-(top.GetComponent<RectTransform>().rect.size.y * canvas.transform.localScale.x + top1.GetComponent<RectTransform>().rect.size.y * canvas.transform.localScale.x + top2.GetComponent<RectTransform>().rect.size.y * canvas.transform.localScale.x - 5f) / Screen.height);

        }
        else
        {
            // This is the same rect as the other branch, applied to the other camera.
            lightCamera.fc.GetComponent<Camera>().rect = new Rect(left.GetComponent<RectTransform>().rect.size.x * canvas.transform.localScale.x / Screen.width, 0,
               1f - (left.GetComponent<RectTransform>().rect.size.x * canvas.transform.localScale.x + right3.GetComponent<RectTransform>().rect.size.x * canvas.transform.localScale.x - 4f) / Screen.width,
               1f - (top.GetComponent<RectTransform>().rect.size.y * canvas.transform.localScale.x + top1.GetComponent<RectTransform>().rect.size.y * canvas.transform.localScale.x + top2.GetComponent<RectTransform>().rect.size.y * canvas.transform.localScale.x - 5f) / Screen.height);
        }
      
    }
}
