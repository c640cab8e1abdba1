/*
 * Looks up a value by key in StreamingAssets/Exml.xml. Get searches the Root/Get group and
 * GetAttribute searches the Root/Attribute group, and both go through GetValue.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// 读取配置文件 StreamingAssets/Exml.xml
/// Get: 服务器地址等设置  GetAttribute: 物体名称与界面文字
/// </summary>
public static class GetExml
{
    public static string Get(string key)
    {
        return GetValue("Get", key);
    }

    public static string GetAttribute(string key)
    {
        return GetValue("Attribute", key);
    }

    private static string GetValue(string group, string key)
    {
        XmlDocument xdoc = new XmlDocument();
        xdoc.XmlResolver = null;
        // The file is loaded again on every lookup. The first child whose key attribute matches
        // gives its value, and a key that is not found gives null.
        xdoc.Load(Application.streamingAssetsPath + "/Exml.xml");
        foreach (XmlElement xe in xdoc.SelectSingleNode("Root/" + group).ChildNodes)
        {
            if (xe.GetAttribute("key") == key)
            {
                return xe.GetAttribute("value");
            }
        }
        return null;
    }
}
