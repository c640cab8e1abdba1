/*
 * Copies a position-animation settings panel (Test_) into plain fields and writes them back into a
 * panel. While Pos is set, Update calls Get every frame. Get reads the three axis toggles, five
 * numeric input boxes and two dropdown indexes into public fields. Set binds a panel and pushes
 * the stored fields into its controls, so a saved component can restore a panel's state. After
 * Set, Update keeps reading back from that same panel.
 */
using UnityEngine;
using UnityEngine.UI;



public class AddPos : MonoBehaviour {
    public bool xIs;
    public bool yIs;
    public bool zIs;
    public float xFlo;
    public float yFlo;
    public float zFlo;
    public float distanceFlo;
    public float timeFlo;
    public int movemodeInt;
    public int cycleInt;
    public Test_ Pos;
    /// <summary>
    /// Scratch output shared by every TryParse in Get; its value is copied out right after each
    /// parse.
    /// </summary>
    private float result;

    void Start ()
    {
 
	}
	
	void Update ()
    {
        // Get reads every value through Pos, so it is skipped until Set or the inspector assigns a
        // panel.
        if(Pos != null)
        {
            Get();
        }
	}

    public void Get()
    {
        if (Pos.Toggle_X.GetComponent<Toggle>().isOn)
        {
            xIs = true;
        }
        else
        {
            xIs = false;
        }
        if (Pos.Toggle_Y.GetComponent<Toggle>().isOn)
        {
            yIs = true;
        }
        else
        {
            yIs = false;
        }
        if (Pos.Toggle_Z.GetComponent<Toggle>().isOn)
        {
            zIs = true;
        }
        else
        {
            zIs = false;
        }

        // TryParse uses the current culture, and empty or invalid text such as "" or "abc" gives 0
        // rather than keeping the previous value.
        if(float.TryParse(Pos.input_x.text,out result))
        {
            xFlo = result;
        }
        else
        {
            xFlo = 0;
        }

        if (float.TryParse(Pos.input_y.text, out result))
        {
            yFlo = result;
        }
        else
        {
            yFlo = 0;
        }

        if (float.TryParse(Pos.input_z.text, out result))
        {
            zFlo = result;
        }
        else
        {
            zFlo = 0;
        }

        if (float.TryParse(Pos.input_distance.text, out result))
        {
            distanceFlo = result;
        }
        else
        {
            distanceFlo = 0;
        }

        if (float.TryParse(Pos.input_times.text, out result))
        {
            timeFlo = result;
        }
        else
        {
            timeFlo = 0;
        }

        // Dropdown value is the selected option's index, not its label.
        movemodeInt = Pos.movemode.GetComponent<Dropdown>().value;
        cycleInt = Pos.cycle.GetComponent<Dropdown>().value;
    }

    public void Set(Test_ pos)
    {
        // Because Pos is stored first, the next Update reads these controls back, so the values
        // written below are what Get copies again.
        Pos = pos;
        if(xIs == true)
        {
            Pos.Toggle_X.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            Pos.Toggle_X.GetComponent<Toggle>().isOn = false;
        }

        if (yIs == true)
        {
            Pos.Toggle_Y.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            Pos.Toggle_Y.GetComponent<Toggle>().isOn = false;
        }

        if (zIs == true)
        {
            Pos.Toggle_Z.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            Pos.Toggle_Z.GetComponent<Toggle>().isOn = false;
        }

        // ToString and TryParse both use the current culture, so 1.5 goes to "1.5" and parses back
        // to 1.5.
        Pos.input_x.text = xFlo.ToString();
        Pos.input_y.text = yFlo.ToString();
        Pos.input_z.text = zFlo.ToString();
        Pos.input_distance.text = distanceFlo.ToString();
        Pos.input_times.text = timeFlo.ToString();
        Pos.movemode.GetComponent<Dropdown>().value = movemodeInt;
        Pos.cycle.GetComponent<Dropdown>().value = cycleInt;
    }
}
