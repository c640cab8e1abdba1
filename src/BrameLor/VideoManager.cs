/*
 * Awake stores this instance statically so scripts can reach the plane, cube and sphere templates.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour
{
    static VideoManager _instance;
    public static VideoManager Instance { get { return _instance; } }
    public GameObject planeObject;
    public GameObject cubeObject;
    public GameObject sphereObject;
    void Awake()
    {
        _instance = this;
    }
}
