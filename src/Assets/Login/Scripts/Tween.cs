using UnityEngine;

public class Tween : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Rotate(Vector3.one*15*Time.deltaTime);
    }
}
