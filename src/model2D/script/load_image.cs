/*
 * Reads a text file under the project's data folder one line at a time and loads a Resources
 * texture for each line. For each texture it clones the copy_but template beside the original and
 * shows the texture on its "Button" child. If the file cannot be opened, nothing is created.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class load_image : MonoBehaviour {

    public GameObject copy_but;
    public GameObject text;
    /// <summary>
    /// Load appends to this list and never clears it.
    /// </summary>
    ArrayList arrlist = new ArrayList();

    // Use this for initialization
    void Start ()
    {
        load();
    }

    public void load()
    {

        System.IO.StreamReader sr = null;
        try
        {
            sr = System.IO.File.OpenText(Application.dataPath + "/Resources/ziyuan/ziyuan.txt");
        }
        catch (System.Exception)
        {
        }

        if (sr == null)
        {
            return;
        }

        string line;

        while ((line = sr.ReadLine()) != null)
        {
            arrlist.Add(line);
        }
        sr.Close();

        for (int i = 0; i < arrlist.Count; i++)
        {
            // Each line is a path under a Resources folder, written without an extension. For
            // example, a line "a" loads "ziyuan/a".
            string resourcePath = "ziyuan/" + arrlist[i];
            Texture2D texture = (Texture2D)Resources.Load(resourcePath);
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            
            GameObject prefab_2d;
            prefab_2d = Instantiate(copy_but);
            prefab_2d.transform.parent = copy_but.transform.parent;
            // Assigning transform.parent keeps the world scale, so the local scale is set back to
            // one afterwards.
            prefab_2d.transform.localScale = Vector3.one;
            prefab_2d.transform.FindChild("Button").GetComponent<Image>().sprite = sp;
            prefab_2d.SetActive(true);
            prefab_2d.name = arrlist[i].ToString();
        }
    }

    // Update is called once per frame
    void Update () {
	    
	}
}
