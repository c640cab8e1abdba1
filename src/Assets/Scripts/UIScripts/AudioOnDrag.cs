using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖拽音频到场景：资源面板"音频"里的按钮，按下后图标跟随鼠标，在地形上松开就在该处创建声音物体
/// </summary>
public class AudioOnDrag : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    #region 属性

    /// <summary>
    /// 音频文件名（Source文件夹内）
    /// </summary>
    public string soundName;

    /// <summary>
    /// 拖拽时显示的图标
    /// </summary>
    public string objTexture;

    /// <summary>
    /// 动态的Camera
    /// </summary>
    public static Camera mainCamera;

    private const string tagString = "Terrain";

    GameObject canvasObj;
    GameObject prefabObj;

    Ray ray;
    RaycastHit hitInfo;

    Vector3 mouseMove;
    #endregion

    void Awake()
    {
        canvasObj = GameObject.Find("Canvas").gameObject;
        mouseMove = new Vector3(-1.1f, -1.1f, -1.1f);
    }

    #region 按下、拖拽和松开时的操作

    public void OnPointerDown(PointerEventData eventData)
    {
        if (mainCamera != null && mainCamera.gameObject.activeSelf)
        {
            //跟随鼠标的图标
            prefabObj = new GameObject();
            prefabObj.AddComponent<Image>();
            if (objTexture != string.Empty)
            {
                Texture2D texture = new Texture2D(4, 4);
                texture.LoadImage(File.ReadAllBytes(objTexture));
                prefabObj.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            }
            prefabObj.transform.SetParent(canvasObj.transform);
            prefabObj.transform.localPosition = this.transform.localPosition;
            prefabObj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            forwardCamera.dianji = false;
            ProjectUI.Instance.SetDeleteObj(this.gameObject);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (prefabObj != null)
        {
            prefabObj.transform.position = Input.mousePosition;
        }

        if (mainCamera != null)
        {
            ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.gameObject.tag == tagString)
            {
                mouseMove = hitInfo.point;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (prefabObj != null)
        {
            Vector3 cameraPosition = mainCamera.ScreenToViewportPoint(Input.mousePosition);
            //在地形上、且在摄像机画面内松开才创建
            if (mouseMove != new Vector3(-1.1f, -1.1f, -1.1f)
                && cameraPosition.x >= 0.0f && cameraPosition.x < 1f && cameraPosition.y >= 0.0f && cameraPosition.y < 1f)
            {
                SetSound(new Vector3(mouseMove.x, mouseMove.y + 0.1f, mouseMove.z));
            }
            mouseMove = new Vector3(-1.1f, -1.1f, -1.1f);
            Destroy(prefabObj);
        }

        forwardCamera.dianji = true;
    }

    #endregion

    /// <summary>
    /// 用声音模板创建声音物体
    /// </summary>
    /// <param name="now_postion">位置</param>
    public GameObject SetSound(Vector3 now_postion)
    {
        GameObject soundObj = GameObject.Instantiate(GameObject.Find("ParentObjcopy/sounds.mp3"));
        soundObj.name = soundName;
        soundObj.tag = "mp3";
        soundObj.layer = 8;
        soundObj.GetComponent<MusicPlayer>().path = soundName;
        soundObj.GetComponent<MusicPlayer>().load();
        soundObj.GetComponent<MusicPlayer>().is_onplay = false;
        soundObj.GetComponent<MeshRenderer>().enabled = true;
        soundObj.GetComponent<BoxCollider>().enabled = true;

        StartScript.insert_value(soundObj, "needsave", "true");
        StartScript.insert_value(soundObj, "model", "sounds.mp3");
        StartScript.insert_value(soundObj, "uuid", System.Guid.NewGuid().ToString());
        StartScript.insert_value(soundObj, "synchro", "false");
        StartScript.insert_value(soundObj, "name", soundName);
        ParentObj.Instance.SetParent(null, soundObj);
        soundObj.transform.localPosition = now_postion;
        return soundObj;
    }
}
