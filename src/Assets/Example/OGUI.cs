using UnityEngine;
 
public class OGUI : MonoBehaviour {
    public OGUI()
    {
    }
    // Use this for initialization  
    void Start () {
         
    }
     
    // Update is called once per frame  
    void Update () {
         
    }
     
    void OnGUI() {
        GUI.color = Color.yellow;
        GUI.Label(new Rect(10,10,100,20),"Hello World!");
        GUI.Box(new Rect(10,50,50,50),"A BOX");
        GUI.Button(new Rect(10,110,70,30),"A button");
    }
}
