/*
 * Shows and edits the local position, rotation and scale of the selected object through nine input
 * fields, one per axis. SetOBJ picks the object, and Update copies its values into the fields
 * every frame. Finishing an edit writes that one axis back. A field that has focus is not
 * overwritten, so the per-frame refresh does not disturb typing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物体的位置、旋转、缩放
/// </summary>
public class TransformUI : MonoBehaviour
{
    public static TransformUI Instance;

    private GameObject parentGO;
    private GameObject gameObj;                                  //当前选中的物体
    private GameObject scaleTextObj;                             //缩放一栏
    private InputField[] positionInputFields = new InputField[3];
    private InputField[] rotationInputFields = new InputField[3];
    private InputField[] scaleInputFields = new InputField[3];
    private static readonly string[] axisStr = new string[] { "X", "Y", "Z" };

    void Awake()
    {
        parentGO = gameObject;
        Instance = this.GetComponent<TransformUI>();
        scaleTextObj = parentGO.transform.Find("ScaleText").gameObject;
        // Fields are found by path: i = 1 gives "PositionText/YInputField". All three arrays use
        // the index order X, Y, Z.
        for (int i = 0; i < 3; i++)
        {
            positionInputFields[i] = parentGO.transform.Find("PositionText/" + axisStr[i] + "InputField").GetComponent<InputField>();
            rotationInputFields[i] = parentGO.transform.Find("RotationText/" + axisStr[i] + "InputField").GetComponent<InputField>();
            scaleInputFields[i] = parentGO.transform.Find("ScaleText/" + axisStr[i] + "InputField").GetComponent<InputField>();
        }
    }

    void Start()
    {
        for (int i = 0; i < 3; i++)
        {
            // j is a fresh copy for each pass, so each listener keeps its own axis. Capturing i
            // itself would give every listener the value i has after the loop, which is 3.
            int j = i;
            positionInputFields[j].onEndEdit.AddListener(delegate (string var)
            {
                float float_result;
                // Text that does not parse as a float leaves the object unchanged. UpTransform is
                // called either way to refresh the fields.
                if (gameObj != null && float.TryParse(var, out float_result))
                {
                    gameObj.transform.localPosition = SetAxis(gameObj.transform.localPosition, j, float_result);
                }
                UpTransform();
            });
            rotationInputFields[j].onEndEdit.AddListener(delegate (string var)
            {
                float float_result;
                if (gameObj != null && float.TryParse(var, out float_result))
                {
                    // Unity returns Euler angles normalised to the range 0 to 360, so entering -30
                    // shows as 330 on the next refresh.
                    gameObj.transform.localEulerAngles = SetAxis(gameObj.transform.localEulerAngles, j, float_result);
                }
                UpTransform();
            });
            scaleInputFields[j].onEndEdit.AddListener(delegate (string var)
            {
                float float_result;
                if (gameObj != null && float.TryParse(var, out float_result))
                {
                    gameObj.transform.localScale = SetAxis(gameObj.transform.localScale, j, float_result);
                }
                UpTransform();
            });
        }
    }

    void Update()
    {
        UpTransform();
    }

    /// <summary>
    /// 设置选中的物体，物体为空时清空面板；灯光（MainLightUI）没有缩放
    /// </summary>
    public void SetOBJ(GameObject obj, string name)
    {
        gameObj = obj;
        // The scale row is hidden only when name is "MainLightUI"; any other name shows it.
        scaleTextObj.SetActive(name != "MainLightUI");
        UpTransform();
    }

    //物体被移动、旋转、缩放后刷新面板（正在输入的输入框除外）
    public void UpTransform()
    {
        for (int i = 0; i < 3; i++)
        {
            // With no object selected, every field is set to empty text, except a field that has
            // focus.
            SetText(positionInputFields[i], gameObj == null ? string.Empty : GetAxis(gameObj.transform.localPosition, i).ToString());
            SetText(rotationInputFields[i], gameObj == null ? string.Empty : GetAxis(gameObj.transform.localEulerAngles, i).ToString());
            SetText(scaleInputFields[i], gameObj == null ? string.Empty : GetAxis(gameObj.transform.localScale, i).ToString());
        }
    }

    private static float GetAxis(Vector3 v, int i)
    {
        // Any index other than 0 or 1 reads z; SetAxis below writes z in the same case.
        return i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    private static Vector3 SetAxis(Vector3 v, int i, float f)
    {
        if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
        return v;
    }

    private void SetText(InputField inputField, string str)
    {
        if (!inputField.isFocused)
        {
            inputField.text = str;
        }
    }
}
