/*
 * Keeps three light marker children turned the same way as whichever camera is active, and gives
 * them a cylinder mesh and materials once they appear. Update looks the children up by name each
 * frame until they are found, runs a one-time setup when all four are present, then copies the
 * active camera's rotation onto each active light.
 */
using UnityEngine;

public class MCamera : MonoBehaviour {
    public Camera m_Camera;
    public Camera f_Camera;
    public GameObject DirectionalLight;
    public GameObject PointLight;
    public GameObject SpotLight;
    private Material DirectionalMaterial;
    private Material PointMaterial;
    private Material SpotMaterial;
    private Quaternion direction;
    private Vector3 Normal=new Vector3(0,1,0);
    public GameObject LightObj;
    /// <summary>
    /// -1 until the one-time setup has run, then 1.
    /// </summary>
    private int once = -1;
    public GameObject go;
    // Use this for initialization
    void Start () {
        // A hidden cylinder primitive that serves only as the mesh source for the markers.
        go = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        go.SetActive(false);
        // Normal equals the up axis, so direction is the identity rotation and each light simply
        // takes the camera's rotation.
        direction = Quaternion.FromToRotation(new Vector3(0, 1, 0), Normal);

    }
	
	// Update is called once per frame
	void Update () {
        if (null == DirectionalLight)
        {
            // transform.Find matches this object's direct children by name and is retried every
            // frame until it succeeds.
            DirectionalLight=transform.Find("DirectionalLight")!=null?transform.Find("DirectionalLight").gameObject:null;
        }
        if (null == PointLight)
        {
            PointLight = transform.Find("PointLight") != null ? transform.Find("PointLight").gameObject : null; ;
        }
        if (null == SpotLight)
        {
            SpotLight = transform.Find("SpotLight") != null ? transform.Find("SpotLight").gameObject : null; ;
        }
        if (null == LightObj)
        {
            LightObj = transform.Find("LightObj") != null ? transform.Find("LightObj").gameObject : null; ;
        }
        // Needs all four children; setting once first keeps the setup to a single run.
        if (SpotLight && PointLight && DirectionalLight && LightObj && once == -1)
        {
            once = 1;
            ///创建mesh、meshfilter
            if (!DirectionalLight.GetComponent<MeshFilter>())
            {
                DirectionalLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
            }
            if (!PointLight.GetComponent<MeshFilter>())
            {
                PointLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
            }
            if (!SpotLight.GetComponent<MeshFilter>())
            {
                SpotLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
            }
            ///设置材质
            DirectionalLight.GetComponent<MeshRenderer>().material = Resources.Load<Material>("LightMaterial/DirectionalLight");
            // Each light must already have a MeshRenderer; materials come from
            // Resources/LightMaterial.
            PointLight.GetComponent<MeshRenderer>().material = Resources.Load<Material>("LightMaterial/PointLight");
            SpotLight.GetComponent<MeshRenderer>().material = Resources.Load<Material>("LightMaterial/SpotLight");
           // Requires a Canvas with AttributeUI/Mask/Grid; MainLightUI is requested only when that
           // grid has no child of that name.
           GameObject attributeGrid= GameObject.Find("Canvas").transform.FindChild("AttributeUI/Mask/Grid").gameObject;
            if (null == attributeGrid.transform.Find("MainLightUI"))
            {
                GetAssetBundle.Instance.GetName("MainLightUI");
                MainLightUI.Instance.SetOBJ(gameObject);
            }
        }
        if (m_Camera.gameObject.activeSelf)
        {
            if (DirectionalLight&&DirectionalLight.activeSelf)
            {
                DirectionalLight.transform.rotation = m_Camera.transform.rotation * direction;
            }
            if (PointLight && PointLight.activeSelf)
            {
                PointLight.transform.rotation = m_Camera.transform.rotation * direction;

            }
            if (SpotLight && SpotLight.activeSelf)
            {
                SpotLight.transform.rotation = m_Camera.transform.rotation * direction;
            }
        }
        // When both cameras are active this block runs last, so f_Camera's rotation wins; both
        // camera fields must be assigned because they are read every frame.
        if (f_Camera.gameObject.activeSelf)
        {
            if (DirectionalLight && DirectionalLight.activeSelf)
            {
                DirectionalLight.transform.rotation = f_Camera.transform.rotation * direction;
            }
            if (PointLight && PointLight.activeSelf)
            {
                PointLight.transform.rotation = f_Camera.transform.rotation * direction;

            }
            if (SpotLight && SpotLight.activeSelf)
            {
                SpotLight.transform.rotation = f_Camera.transform.rotation * direction;
            }
        }
	}
    void OnGUI()
    {
    }
}
