/*
 * Each frame, scales three child icons in proportion to their distance from the active camera,
 * which is lightCamera.tc when IsTopCamera is set and lightCamera.fc otherwise.
 */
using UnityEngine;

public class change_icon_by_distance : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

        // Scale is (3,3,0.01) times distance/50; at a distance of 100 each icon becomes
        // (6,6,0.02).
        if (lightCamera.IsTopCamera == true)
        {
            transform.FindChild("DirectionalLight").localScale = new Vector3(3, 3, 0.01f) * (Vector3.Distance(lightCamera.tc.transform.position, transform.position) / 50);

            transform.FindChild("PointLight").localScale = new Vector3(3, 3, 0.01f) * (Vector3.Distance(lightCamera.tc.transform.position, transform.position) / 50);

            transform.FindChild("SpotLight").localScale = new Vector3(3, 3, 0.01f) * (Vector3.Distance(lightCamera.tc.transform.position, transform.position) / 50);
        }
        else
        {
            transform.FindChild("DirectionalLight").localScale = new Vector3(3, 3, 0.01f) * (Vector3.Distance(lightCamera.fc.transform.position, transform.position) / 50);

            transform.FindChild("PointLight").localScale = new Vector3(3, 3, 0.01f) * (Vector3.Distance(lightCamera.fc.transform.position, transform.position) / 50);

            transform.FindChild("SpotLight").localScale = new Vector3(3, 3, 0.01f) * (Vector3.Distance(lightCamera.fc.transform.position, transform.position) / 50);
        }

    }
}
