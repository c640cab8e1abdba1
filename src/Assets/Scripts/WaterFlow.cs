/*
 * Scrolls the renderer's main texture each frame, with an offset that grows linearly with elapsed
 * time at U and V speeds.
 */
using UnityEngine;

public class WaterFlow : MonoBehaviour {
    public float m_SpeedU;
    public float m_SpeedV=-10;
    void Update () {

        float offsetu = Time.time * m_SpeedU; //取到UV第一个参数
        float offsetv = Time.time * m_SpeedV; //取到UV第二个参数
        // Nothing happens without a Renderer.
        if (GetComponent<Renderer>())
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetu, offsetv); //赋值到主纹理offset属性
    }
}
