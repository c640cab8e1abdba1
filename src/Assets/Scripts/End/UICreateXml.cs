/*
 * Keeps the AR interface data of the open project in memory and mirrors it to UICreate.xml in
 * all_project.btn_path. createXml clears memory and either reads the file or writes an empty one,
 * and each update or delete rewrites the whole file from memory through SaveXml. Interface
 * elements are matched by xmlData.Name, and vectors are stored as invariant-culture
 * comma-separated text. CreateInstance hands out one shared object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// AR界面的XML：项目文件夹下的UICreate.xml，存储AR界面（背景、链接、视频、文字、文字内容、音乐按钮）的数据和识别图数据
/// </summary>
public class UICreateXml
{
    /// <summary>
    /// Set only by createXml, so createXml must run before any update or delete saves.
    /// </summary>
    private string filepath;
    /// <summary>
    /// 从XML读取的AR界面数据
    /// </summary>
    public List<typeXmlData> typeXmlDataList = new List<typeXmlData>();
    /// <summary>
    /// 识别图数据，XML中没有时为空
    /// </summary>
    public IdentifyData _identifyData;

    /// <summary>
    /// instance
    /// </summary>
    public static UICreateXml CreateInstance()
    {
        // Created on first call; every later call returns the same object.
        if (instance == null)
        {
            instance = new UICreateXml();
        }
        return instance;
    }
    /// <summary>
    /// instance
    /// </summary>
    private static UICreateXml instance = null;

    /// <summary>
    /// 打开AR项目时创建或读取项目的AR界面XML
    /// </summary>
    public void createXml()
    {
        // btn_path is joined by plain concatenation, so it must already end with a separator.
        filepath = all_project.btn_path + "UICreate.xml";
        typeXmlDataList = new List<typeXmlData>();
        // Reset so data from a previously opened project does not carry over when this file lacks
        // it.
        _identifyData = null;
        if (!File.Exists(filepath))
        {
            // A missing file is written at once as a Root element with no children.
            SaveXml();
            return;
        }
        XmlDocument xdoc = new XmlDocument();
        // With no resolver, external resources referenced by the file are not fetched while
        // loading.
        xdoc.XmlResolver = null;
        xdoc.Load(filepath);
        // Only item and Identify children of Root are read; if several Identify elements exist,
        // the last one wins.
        foreach (XmlElement xe in xdoc.SelectSingleNode("Root").ChildNodes)
        {
            if (xe.Name == "item")
            {
                typeXmlData typeData = new typeXmlData();
                typeData.XmlDa = GetOne(xe);
                typeData.Type = typeData.XmlDa.Type;
                typeXmlDataList.Add(typeData);
            }
            else if (xe.Name == "Identify")
            {
                _identifyData = GetIdentify(xe);
            }
        }
    }

    /// <summary>
    /// 写入一个界面元素的数据：元素以xmlData.Name（按钮的Type）区分，已有的替换；_isNew为true时总是新增
    /// </summary>
    public void UpdateXml(string name, xmlData data, bool _isNew)
    {
        typeXmlData typeData = new typeXmlData();
        typeData.Type = data.Type;
        typeData.XmlDa = data;
        // Only the first entry with the same Name is replaced.
        int index = typeXmlDataList.FindIndex(item => item.XmlDa.Name == data.Name);
        // With _isNew set, an entry is added even when the Name already exists, and deleteXml
        // later removes all of them.
        if (_isNew || index < 0)
        {
            typeXmlDataList.Add(typeData);
        }
        else
        {
            typeXmlDataList[index] = typeData;
        }
        SaveXml();
    }

    /// <summary>
    /// 写入识别图数据
    /// </summary>
    public void UpdateXml()
    {
        // Writes whatever _identifyData holds at call time.
        SaveXml();
    }

    /// <summary>
    /// 删除一个界面元素的数据（按钮的Type即xmlData.Name）
    /// </summary>
    public void deleteXml(string type)
    {
        // Removes every entry with that Name, not just the first, and saves even when none
        // matched.
        typeXmlDataList.RemoveAll(item => item.XmlDa.Name == type);
        SaveXml();
    }

    #region 读写
    private void SaveXml()
    {
        XmlDocument filexml = new XmlDocument();
        XmlElement xmlMain = filexml.CreateElement("Root");
        // Identify is written before the items, and items keep list order, so reloading gives the
        // same order.
        if (_identifyData != null)
        {
            XmlElement identify = filexml.CreateElement("Identify");
            SetNode(identify, "IdentifyTexture_name", _identifyData.IdentifyTexture_name);
            SetNode(identify, "IdentifyTexture_path", _identifyData.IdentifyTexture_path);
            SetNode(identify, "IdentifyTexture_uuid", _identifyData.IdentifyTexture_uuid);
            SetNode(identify, "IdentifyObj_path", _identifyData.IdentifyObj_path);
            SetNode(identify, "IdentifyObj_name", _identifyData.IdentifyObj_name);
            SetNode(identify, "IdentifyObj_uuid", _identifyData.IdentifyObj_uuid);
            SetNode(identify, "IdentifyObj_Pos", V3ToStr(_identifyData.IdentifyObj_Pos));
            SetNode(identify, "IdentifyObj_Rot", V3ToStr(_identifyData.IdentifyObj_Rot));
            SetNode(identify, "IdentifyObj_Scale", V3ToStr(_identifyData.IdentifyObj_Scale));
            xmlMain.AppendChild(identify);
        }
        foreach (typeXmlData typeData in typeXmlDataList)
        {
            xmlData da = typeData.XmlDa;
            XmlElement item = filexml.CreateElement("item");
            SetNode(item, "Type", da.Type);
            SetNode(item, "Name", da.Name);
            SetNode(item, "Uuid", da.Uuid);
            SetNode(item, "Parent", da.Parent);
            SetNode(item, "ButtonName", da.ButtonName);
            SetNode(item, "ButtonPath", da.ButtonPath);
            SetNode(item, "Path", da.Path);
            SetNode(item, "PhotographToggle", da.PhotographToggle);
            SetNode(item, "CameraToggle", da.CameraToggle);
            SetNode(item, "RestorationToggle", da.RestorationToggle);
            SetNode(item, "ChildCount", da.ChildCount.ToString());
            SetNode(item, "SiblingIndex", da.SiblingIndex.ToString());
            SetNode(item, "PlayType", da.PlayType.ToString());
            SetNode(item, "Position", V3ToStr(da.Position));
            SetNode(item, "Scale", V3ToStr(da.Scale));
            // Size is written as "x,y", e.g. "120,40", which is the form GetOne splits on the
            // comma.
            SetNode(item, "Size", da.Size.x.ToString(CultureInfo.InvariantCulture) + "," + da.Size.y.ToString(CultureInfo.InvariantCulture));
            SetNode(item, "VolumeValue", da.VolumeValue.ToString());
            xmlMain.AppendChild(item);
        }
        filexml.AppendChild(xmlMain);
        filexml.Save(filepath);
    }

    public xmlData GetOne(XmlElement xm)
    {
        // Tags that are absent leave default values, and unknown tags are ignored.
        xmlData da = new xmlData();
        foreach (XmlElement xe in xm.ChildNodes)
        {
            switch (xe.Name)
            {
                case "Type":
                    da.Type = xe.InnerText; break;
                case "Name":
                    da.Name = xe.InnerText; break;
                case "Uuid":
                    da.Uuid = xe.InnerText; break;
                case "Parent":
                    da.Parent = xe.InnerText; break;
                case "ButtonName":
                    da.ButtonName = xe.InnerText; break;
                case "ButtonPath":
                    da.ButtonPath = xe.InnerText; break;
                case "Path":
                    da.Path = xe.InnerText; break;
                case "PhotographToggle":
                    da.PhotographToggle = xe.InnerText; break;
                case "CameraToggle":
                    da.CameraToggle = xe.InnerText; break;
                case "RestorationToggle":
                    da.RestorationToggle = xe.InnerText; break;
                case "ChildCount":
                    // int.Parse and bool.Parse throw on empty text; PlayType holds the "True" or
                    // "False" written by bool.ToString.
                    da.ChildCount = int.Parse(xe.InnerText); break;
                case "SiblingIndex":
                    da.SiblingIndex = int.Parse(xe.InnerText); break;
                case "PlayType":
                    da.PlayType = bool.Parse(xe.InnerText); break;
                case "Position":
                    da.Position = StrToV3(xe.InnerText); break;
                case "Scale":
                    da.Scale = StrToV3(xe.InnerText); break;
                case "Size":
                    string[] size = xe.InnerText.Split(',');
                    da.Size = new Vector2(float.Parse(size[0], CultureInfo.InvariantCulture), float.Parse(size[1], CultureInfo.InvariantCulture)); break;
                case "VolumeValue":
                    da.VolumeValue = float.Parse(xe.InnerText); break;
            }
        }
        return da;
    }

    public IdentifyData GetIdentify(XmlElement xm)
    {
        IdentifyData identify = new IdentifyData();
        foreach (XmlElement xe in xm.ChildNodes)
        {
            switch (xe.Name)
            {
                case "IdentifyTexture_name":
                    identify.IdentifyTexture_name = xe.InnerText; break;
                case "IdentifyTexture_path":
                    identify.IdentifyTexture_path = xe.InnerText; break;
                case "IdentifyTexture_uuid":
                    identify.IdentifyTexture_uuid = xe.InnerText; break;
                case "IdentifyObj_path":
                    identify.IdentifyObj_path = xe.InnerText; break;
                case "IdentifyObj_name":
                    identify.IdentifyObj_name = xe.InnerText; break;
                case "IdentifyObj_uuid":
                    identify.IdentifyObj_uuid = xe.InnerText; break;
                case "IdentifyObj_Pos":
                    identify.IdentifyObj_Pos = StrToV3(xe.InnerText); break;
                case "IdentifyObj_Rot":
                    identify.IdentifyObj_Rot = StrToV3(xe.InnerText); break;
                case "IdentifyObj_Scale":
                    identify.IdentifyObj_Scale = StrToV3(xe.InnerText); break;
            }
        }
        return identify;
    }

    /// <summary>
    /// 空值写为空节点，读回为string.Empty
    /// </summary>
    private void SetNode(XmlElement parent, string name, string value)
    {
        // Null and empty values both give an empty element, so null strings read back as
        // string.Empty.
        XmlElement xe = parent.OwnerDocument.CreateElement(name);
        if (!string.IsNullOrEmpty(value))
        {
            xe.InnerText = value;
        }
        parent.AppendChild(xe);
    }

    private string V3ToStr(Vector3 v)
    {
        // (1.5, 0, -2) becomes "1.5,0,-2"; invariant culture keeps the decimal point apart from
        // the comma separator.
        return v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture);
    }

    private Vector3 StrToV3(string str)
    {
        // Needs at least three parts; any extra parts are ignored.
        string[] arrayFloat = str.Split(',');
        return new Vector3(float.Parse(arrayFloat[0], CultureInfo.InvariantCulture), float.Parse(arrayFloat[1], CultureInfo.InvariantCulture), float.Parse(arrayFloat[2], CultureInfo.InvariantCulture));
    }
    #endregion

    /// <summary>
    /// 一条AR界面数据：Type为"AR"、"link"、"video"、"text"、"Contenttext"、"audio"
    /// </summary>
    public class typeXmlData
    {
        public string Type;
        public xmlData XmlDa;
    }

    /// <summary>
    /// AR界面元素的数据
    /// </summary>
    public class xmlData
    {
        public string PhotographToggle, CameraToggle, RestorationToggle, ButtonPath, Path, Name, ButtonName, Parent, Type, Uuid;
        public int ChildCount, SiblingIndex;
        public bool PlayType;
        public Vector3 Position, Scale;
        public Vector2 Size;
        public float VolumeValue;
    }

    /// <summary>
    /// 识别图和示例模型的数据
    /// </summary>
    public class IdentifyData
    {
        public string IdentifyTexture_name, IdentifyTexture_path, IdentifyTexture_uuid, IdentifyObj_path, IdentifyObj_name, IdentifyObj_uuid;
        public Vector3 IdentifyObj_Pos, IdentifyObj_Rot, IdentifyObj_Scale;
    }
}
