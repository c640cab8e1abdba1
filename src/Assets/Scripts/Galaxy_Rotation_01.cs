using UnityEngine;

public class Galaxy_Rotation_01 : MonoBehaviour {


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
    void Update()
    {
        // Turns 3 degrees per second about local Z, independent of frame rate.
        transform.Rotate(Vector3.forward * Time.deltaTime * -3);
    }
}
