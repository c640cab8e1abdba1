/*
 * Starts video playback when this object is clicked, but only if the edit panel's object trigger
 * is on and its ID field matches this object's ID.
 */
using UnityEngine;

public class RelationObject : MonoBehaviour {

    private VideoEditPanel videoEditPanel;
    public string object_id;
    private void Awake()
    {
        // A GameObject named exactly VideoEditPanel must exist by Awake.
        videoEditPanel = GameObject.Find("VideoEditPanel").GetComponent<VideoEditPanel>();
    }

    private void OnMouseDown()
    {
        if (videoEditPanel.trigger_toObject.isOn == true)
        {
            if (object_id == videoEditPanel.input_objectID.text)// input_objectID 关联的object
            {
                // 播放模式
                videoEditPanel.toggle_play.isOn = true;
                videoEditPanel.Video_Play();
            }
        }
    }
}
