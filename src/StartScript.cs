/*
 * Provides static helpers for the UI scripts: label truncation, file and folder copying, scroll
 * sensitivity, field:value tags stored as hidden children, and display names for content objects.
 */
using AssetBundles;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class StartScript
{
    /// <summary>
    /// Shortens the label one character at a time and re-appends '...' until its preferred width
    /// fits. Each step removes the old dots first, so they are not counted as text. Example: an
    /// over-wide 'abcdefgh' becomes 'abcdefg...', then 'abcdef...', and so on.
    /// </summary>
    public static void TextSize(Text txt, float width)
    {
        if (txt.preferredWidth > width)
        {
            txt.text = txt.text.Replace("...", string.Empty);
            txt.text = txt.text.Substring(0, txt.text.Length - 1) + "...";
            TextSize(txt, width);
        }
    }

    /// <summary>
    /// Reads the whole source file into memory and writes it to _pathe, replacing any existing
    /// file. It returns 1 when it finishes, and any I/O exception propagates to the caller.
    /// </summary>
    public static int SetByte(string _path, string _pathe)
    {
        byte[] bytes_1 = null;
        using (FileStream fs = new FileStream(_path, FileMode.Open))
        {
            bytes_1 = new byte[fs.Length];
            fs.Read(bytes_1, 0, bytes_1.Length);
            fs.Close();
            File.WriteAllBytes(_pathe, bytes_1);
            return 1;
        }
    }

    /// <summary>
    /// Copies the files of _path whose extension is neither empty nor '.meta' into _goldPath, then
    /// walks the subfolders. A subfolder missing at the destination is created, except 'Zshinei'
    /// when _type is 'AR' and 'IdentifyCube' when _type is 'VR'. Destination folders that already
    /// exist are filled by recursion.
    /// </summary>
    public static void SetCopy(string _path, string _goldPath, string _type)
    {
        string _nextPath = null;
        DirectoryInfo new_info = new DirectoryInfo(_path);
        FileSystemInfo[] infos = new_info.GetFileSystemInfos();
        foreach (FileSystemInfo item in infos)
        {
            if (item.Extension != string.Empty && item.Extension != ".meta")
            {
                SetByte(item.FullName, _goldPath + "/" + item.Name);
            }
        }
        DirectoryInfo[] infors = new_info.GetDirectories();
        foreach (DirectoryInfo dirs in infors)
        {
            if (!Directory.Exists(_goldPath + "/" + dirs.Name))
            {
                if (_type == "AR" && dirs.Name == "Zshinei")
                {
                    continue;
                }
                if (_type == "VR" && dirs.Name == "IdentifyCube")
                {
                    continue;
                }
                Directory.CreateDirectory(_goldPath + "/" + dirs.Name);
                _nextPath = _goldPath + "/" + dirs.Name + "/";
                DirectoryInfo[] infor = new_info.GetDirectories();
                if (infor.Length > 0)
                {
                    SetCopy(_path + "/" + dirs.Name, _nextPath.Substring(0, _nextPath.Length - 1), _type);
                    continue;
                }
            }
            else
            {
                SetCopy(_path + "/" + dirs.Name, _goldPath + "/" + dirs.Name, _type);
                continue;
            }
            FileSystemInfo[] outInfors = dirs.GetFileSystemInfos();
            foreach (FileSystemInfo item in outInfors)
            {
                SetByte(item.FullName, _nextPath + item.Name);
            }
        }
    }

    //重新写入ScrollRect的敏感度参数
    public static void SetScrollSensitivity(ScrollRect _scrollRect)
    {
        //获取ScrollRect的两个重要取值
        RectTransform contentMask = _scrollRect.content;
        // Example: content 900 high in a viewport 300 high gives 900 / 300 × 30 = 90, so longer
        // content scrolls further per wheel step.
        RectTransform viewNode = _scrollRect.viewport;
        //根据两个值重新写入ScrollRect的加速减速参数
        _scrollRect.scrollSensitivity = contentMask.rect.height / viewNode.rect.height * 30f;
    }

    /// <summary>
    /// Stores field:value as the name of a hidden child GameObject of go. An existing child whose
    /// name starts with 'field:' is renamed and 'update' is returned; otherwise a new inactive
    /// child is added and 'true' is returned.
    /// </summary>
    public static string insert_value(GameObject go, string field, string value)
    {
        string t = "";
        string result = "";
        for (int i = 0; i < go.transform.childCount; i++)
        {
            t = go.transform.GetChild(i).gameObject.name;
            if (t.StartsWith(field + ":"))
            {
                go.transform.GetChild(i).name = field + ":" + value;
                result = "update";
                return result;
            }
        }
        GameObject gameItem = new GameObject();
        gameItem.name = field + ":" + value;
        gameItem.transform.parent = go.transform;
        gameItem.SetActive(false);
        result = "true";
        return result;
    }

    /// <summary>
    /// A name starting with 'ContentImage' becomes '图文内容' plus the rest of the name without '.txt',
    /// e.g. 'ContentImage3.txt' gives '图文内容3'. Any other name gives plain '图文内容'.
    /// </summary>
    public static string SetModifyTheName(string name)
    {
        string t = "图文内容";
        if (name.IndexOf("ContentImage") == 0)
        {
            t = "图文内容" + name.Replace("ContentImage", string.Empty).Replace(".txt", string.Empty);
        }
        return t;
    }
}
