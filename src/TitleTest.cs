/*
 * Shows a tooltip for a UI element once the pointer has rested on it for more than one second, and
 * hides the tooltip when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TitleTest : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public bool _isActive;

    private float time;

    public GameObject titleObj;

    public string titleName;

    public void OnPointerEnter(PointerEventData data)
    {
        _isActive = true;
    }

    public void OnPointerExit(PointerEventData data)
    {
        // Hides the tooltip at once and resets the timer, so the next hover waits a full second
        // again.
        titleObj.SetActive(false);
        _isActive = false;
        time = 0;
    }

    void Update()
    {
        // While the element is hovered, time grows each frame. After one second the tooltip's
        // text, its width (the text's preferred width plus 7) and its position (4 right and 40
        // below this element) are set again every frame until exit resets time.
        if (_isActive)
        {
            time += Time.deltaTime;
            if (time > 1)
            {
                titleObj.transform.Find("Text").GetComponent<Text>().text = titleName;
                titleObj.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(titleObj.transform.Find("Text").GetComponent<Text>().preferredWidth + 7, titleObj.GetComponent<Image>().rectTransform.sizeDelta.y);
                titleObj.transform.position = new Vector3(transform.position.x + 4, transform.position.y - 40f, 0f);
                titleObj.SetActive(true);
            }
        }
    }
}
