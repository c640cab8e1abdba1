/*
 * Copies a rotation-animation settings panel (ui_rotate) into plain fields and writes them back
 * into a panel. While Rot is set, Update calls Get every frame. Get reads the axis toggles, six
 * numeric inputs and two dropdown indexes, and copies the panel's angle value directly. Set binds
 * a panel and restores all of these into its controls, after which Update keeps reading back from
 * it.
 */
using UnityEngine;
using UnityEngine.UI;


public class AddRot : MonoBehaviour {
    public bool xIs;
    public bool yIs;
    public bool zIs;
    public float xFlo;
    public float yFlo;
    public float zFlo;
    public float angleFlo;
    public float quanFlo;//圈数
    public float duFlo;//度数
    public float timeFlo;
    public int movemodeInt;
    public int cycleInt;
    public ui_rotate Rot;
    /// <summary>
    /// Shared TryParse output; each parse overwrites it before its value is used.
    /// </summary>
    private float result;

    void Start ()
    {

	}
	
	void Update ()
    {
        // Nothing is read until a panel is bound, because every read goes through Rot.
        if(Rot !=null)
        {
            Get();
        }
	}

    public void Get()
    {
        if (Rot.Toggle_X.GetComponent<Toggle>().isOn)
        {
            xIs = true;
        }
        else
        {
            xIs = false;
        }
        if (Rot.Toggle_Y.GetComponent<Toggle>().isOn)
        {
            yIs = true;
        }
        else
        {
            yIs = false;
        }
        if (Rot.Toggle_Z.GetComponent<Toggle>().isOn)
        {
            zIs = true;
        }
        else
        {
            zIs = false;
        }

        // Each numeric box falls back to 0 when its text is empty or not a number, so a half-typed
        // entry like "-" reads as 0.
        if (float.TryParse(Rot.input_x.text, out result))
        {
            xFlo = result;
        }
        else
        {
            xFlo = 0;
        }

        if (float.TryParse(Rot.input_y.text, out result))
        {
            yFlo = result;
        }
        else
        {
            yFlo = 0;
        }

        if (float.TryParse(Rot.input_z.text, out result))
        {
            zFlo = result;
        }
        else
        {
            zFlo = 0;
        }

        // theangle is read as a float straight from the panel, so it has no parse step and no 0
        // fallback.
        angleFlo = Rot.theangle;

        if (float.TryParse(Rot.input_quan.text, out result))
        {
            quanFlo = result;
        }
        else
        {
            quanFlo = 0;
        }

        if (float.TryParse(Rot.input_du.text, out result))
        {
            duFlo = result;
        }
        else
        {
            duFlo = 0;
        }

        if (float.TryParse(Rot.input_times.text, out result))
        {
            timeFlo = result;
        }
        else
        {
            timeFlo = 0;
        }

        // Both dropdowns are stored as option indexes, so restoring needs the panel's options in
        // the same order.
        movemodeInt = Rot.movemode.GetComponent<Dropdown>().value;
        cycleInt = Rot.cycle.GetComponent<Dropdown>().value;
    }

    public void Set(ui_rotate rot)
    {
        // Binding before the writes means later Update calls read these restored values back from
        // the same controls.
        Rot = rot;
        if (xIs == true)
        {
            Rot.Toggle_X.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            Rot.Toggle_X.GetComponent<Toggle>().isOn = false;
        }

        if (yIs == true)
        {
            Rot.Toggle_Y.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            Rot.Toggle_Y.GetComponent<Toggle>().isOn = false;
        }

        if (zIs == true)
        {
            Rot.Toggle_Z.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            Rot.Toggle_Z.GetComponent<Toggle>().isOn = false;
        }

        Rot.input_x.text = xFlo.ToString();
        Rot.input_y.text = yFlo.ToString();
        Rot.input_z.text = zFlo.ToString();
        // The angle is restored by field assignment rather than through an input box.
        Rot.theangle = angleFlo;
        Rot.input_quan.text = quanFlo.ToString();
        Rot.input_du.text = duFlo.ToString();
        Rot.input_times.text = timeFlo.ToString();
        Rot.movemode.GetComponent<Dropdown>().value = movemodeInt;
        Rot.cycle.GetComponent<Dropdown>().value = cycleInt;
    }

}
