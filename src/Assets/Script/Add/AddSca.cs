/*
 * Copies a zoom panel's direction string, move-mode dropdown index, zoom amount and time into
 * fields while Zoo is set. Update calls Get every frame, and text that fails to parse gives 0. Set
 * binds a panel and writes the fields back into it.
 */
using UnityEngine;
using UnityEngine.UI;


public class AddSca : MonoBehaviour {
    public string directionStr;
    public int movemodeInt;
    public float zoomFlo;
    public float timeFlo;
    public ui_zoom Zoo;
    private float result;

    void Start ()
    {

	}
	
	void Update ()
    {
        if(Zoo!=null)
        {
            Get();
        }
	}

    public void Get()
    {
        directionStr = Zoo.direction;
        // Stores the index of tempmovemode's selection, not its label.
        movemodeInt = Zoo.tempmovemode.GetComponent<Dropdown>().value;
        if (float.TryParse(Zoo.input_zooming.text, out result))
        {
            zoomFlo = result;
        }
        else
        {
            zoomFlo = 0;
        }

        if (float.TryParse(Zoo.input_times.text, out result))
        {
            timeFlo = result;
        }
        else
        {
            timeFlo = 0;
        }
    }

    public void Set(ui_zoom zoo)
    {
        Zoo = zoo;
        // Direction is copied as a plain string field, with no parsing.
        Zoo.direction = directionStr;
        Zoo.tempmovemode.GetComponent<Dropdown>().value = movemodeInt;
        Zoo.input_zooming.text = zoomFlo.ToString();
        Zoo.input_times.text = timeFlo.ToString();
    }
}
