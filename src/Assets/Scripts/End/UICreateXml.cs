using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AR界面的XML (skeleton: issue 8 fills it in)
/// </summary>
public class UICreateXml
{
    private static UICreateXml instance;
    public List<typeXmlData> typeXmlDataList = new List<typeXmlData>();
    public IdentifyData _identifyData = new IdentifyData();

    public static UICreateXml CreateInstance()
    {
        if (instance == null) instance = new UICreateXml();
        return instance;
    }

    public void createXml() { }
    public void UpdateXml(string name, xmlData data, bool isNew) { }
    public void UpdateXml() { }
    public void deleteXml(string type) { }

    public class typeXmlData
    {
        public string Type;
        public xmlData XmlDa;
    }

    public class xmlData
    {
        public string PhotographToggle, CameraToggle, RestorationToggle, ButtonPath, Path, Name, ButtonName, Parent, Type, Uuid;
        public int ChildCount, SiblingIndex;
        public bool PlayType;
        public Vector3 Position, Scale;
        public Vector2 Size;
        public float VolumeValue;
    }

    public class IdentifyData
    {
        public string IdentifyTexture_name, IdentifyTexture_path, IdentifyTexture_uuid, IdentifyObj_path, IdentifyObj_name, IdentifyObj_uuid;
        public Vector3 IdentifyObj_Pos, IdentifyObj_Rot, IdentifyObj_Scale;
    }
}
