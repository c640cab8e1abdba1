using UnityEngine;
using UnityEngine.EventSystems;

public class transfromControl : MonoBehaviour {

    public Camera mainCamera;
    public GameObject transfrom_obj;
    public GameObject target_obj;

    RaycastHit hit;
    Ray ray;

    LayerMask layer_shebei;

    public static bool is_obj = false;

    public static bool is_Cameracontrol;

    // Use this for initialization
    void Start () {
        transfrom_obj.SetActive(false);
        layer_shebei = 1 << LayerMask.NameToLayer("wujian");
    }
	
	// Update is called once per frame
	void Update () {

        //used to enable camera control
        if (Input.GetMouseButtonUp(0))
            is_Cameracontrol = true;

        //right mouse button hides the transform tool.
        if (is_obj && Input.GetMouseButtonDown(1))
        {
            is_obj = false;
            transfrom_obj.SetActive(false);
        }
       

    }
}
