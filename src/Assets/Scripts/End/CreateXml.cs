/*
 * Loads an icon configuration XML into static lookup tables, first creating a per-name copy of one
 * section of a template file when that copy is missing. GetCreateXml picks the source: if
 * <name>Create.config does not exist it writes the template's section named _type to that file and
 * loads the whole template; otherwise it loads the existing per-name file. ShowXml walks the "ar"
 * and "vr" sections, sending each child named "ui4" through GetTwo into typeDict and every other
 * child through GetOne into typeARDict or typeVRDict. The three dictionaries are static, so every
 * instance and every load writes into the same tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class CreateXml
{
    /// <summary>
    /// Path ShowXml reads; GetCreateXml sets it to the template when it creates a new file and to
    /// the per-name file otherwise, and ShowXml does nothing while it is null.
    /// </summary>
    private string Initfilepath;
    /// <summary>
    /// Built as _name + "Create.config"; a relative name resolves against the process working
    /// directory.
    /// </summary>
    private string filepath;
    /// <summary>
    /// typedic
    /// </summary>
    public static Dictionary<string, List<xmlDataTwo>> typeDict = new Dictionary<string, List<xmlDataTwo>>();

    /// <summary>
    /// Keyed by the element name of each non-"ui4" child of the "ar" section (typeVRDict below does
    /// the same for "vr"); a later load replaces a key's list but never removes keys missing from
    /// the new file.
    /// </summary>
    public static Dictionary<string, List<xmlData>> typeARDict = new Dictionary<string, List<xmlData>>();
    public static Dictionary<string, List<xmlData>> typeVRDict = new Dictionary<string, List<xmlData>>();
    private Dictionary<string, string> typeDic;
    #region  get create xml byte
    /// <summary>
    /// tpyeList
    /// </summary>
    private List<xmlData> typeList;

    /// <summary>
    /// GetTwo stores this very list object in typeDict, so each call builds a new list rather than
    /// clearing the old one.
    /// </summary>
    private List<xmlDataTwo> typeListTwo;



    /// <summary>
    /// xmldata
    /// </summary>
    private xmlData xmldata;
    /// <summary>
    /// Each parsed item gets a new object because the lists hold references; reusing one object
    /// would make every entry identical.
    /// </summary>
    private xmlDataTwo xmldataTWO;
    #endregion
    /// <summary>
    /// instance
    /// </summary>
    public static CreateXml CreateInstance()
    {
        // Lazily creates one shared CreateXml on the first call and returns that same object
        // afterward.
        if (instance == null)
        {
            instance = new CreateXml();
        }
        return instance;
    }
    /// <summary>
    /// instance
    /// </summary>
    private static CreateXml instance = null;
    /// <summary>
    /// Example: _name "A", _type "ar" checks "ACreate.config"; if it is missing, the template's
    /// &lt;ar&gt; subtree is copied under a new &lt;Root&gt; and saved there.
    /// </summary>
    public void GetCreateXml(string _name, string _type)
    {
        filepath = _name + "Create.config";
        if (filepath != null && !File.Exists(filepath))
        {
            Initfilepath = Application.dataPath + "/Scripts/xml/Create.config";
            // Loads the entire template, both sections, into the tables; the new file is read only
            // by a later call with the same _name.
            ShowXml();
            XmlElement ar_node;
            XmlElement itemAR_node;
            XmlElement tc_node;
            XmlDocument filexml = new XmlDocument();
            XmlElement xmlarMain = filexml.CreateElement("Root");
            //分配空间
            XmlDocument xdoc = new XmlDocument();
            // A null resolver keeps Load from fetching external DTDs or entities named in the
            // file.
            xdoc.XmlResolver = null;
            xdoc.Load(Initfilepath);

            // Requires a top-level Root element; each foreach casts every child node to
            // XmlElement, so these levels should hold elements only, not comments or text.
            XmlNodeList lista = xdoc.SelectSingleNode("Root").ChildNodes;
            foreach (XmlElement xe in lista)
            {
                if (xe.Name == _type)
                {
                    ar_node = filexml.CreateElement(_type);
                    // Copies exactly four levels: section, group, item, leaf. Leaves keep only
                    // InnerText, so attributes are dropped and anything nested under a leaf
                    // becomes plain text.
                    foreach (XmlElement xe1 in xe.ChildNodes)
                    {
                        tc_node = filexml.CreateElement(xe1.Name);
                        foreach (XmlElement xe2 in xe1.ChildNodes)
                        {
                            itemAR_node = filexml.CreateElement(xe2.Name);
                            foreach (XmlElement xe3 in xe2.ChildNodes)
                            {
                                XmlElement leaf_node = filexml.CreateElement(xe3.Name);
                                leaf_node.InnerText = xe3.InnerText;
                                itemAR_node.AppendChild(leaf_node);
                            }
                            tc_node.AppendChild(itemAR_node);
                        }
                        ar_node.AppendChild(tc_node);
                    }
                    xmlarMain.AppendChild(ar_node);
                }
            }
            filexml.AppendChild(xmlarMain);
            // If no section matched _type, the saved file holds an empty Root, and later calls
            // load that instead of the template.
            filexml.Save(filepath);
        }
        else
        {
            Initfilepath = filepath;
            ShowXml();
        }
    }

    /// <summary>
    /// Only Root children named "ar" or "vr" are read; any other section is skipped.
    /// </summary>
    public void ShowXml()
    {
        if (Initfilepath != null && File.Exists(Initfilepath))
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(Initfilepath);

            XmlNodeList lista = xdoc.SelectSingleNode("Root").ChildNodes;
            foreach (XmlElement xe in lista)
            {
                foreach (XmlElement xe1 in xe.ChildNodes)
                {
                    if (xe.Name == "ar")
                    {
                        if (xe1.Name == "ui4")
                        {
                            // GetTwo updates and returns the static typeDict itself, so several
                            // ui4 groups accumulate unless they share an Iid key.
                            typeDict = GetTwo(xe1);
                        }
                        else
                        {
                            // Adding a null placeholder and then assigning acts like one indexer
                            // assignment: the key's list is replaced by the freshly parsed one.
                            if (!typeARDict.ContainsKey(xe1.Name))
                            {
                                typeARDict.Add(xe1.Name, null);
                            }
                            if (typeARDict.ContainsKey(xe1.Name))
                            {
                                typeARDict[xe1.Name] = GetOne(xe1);
                            }

                        }
                    }
                    if (xe.Name == "vr")
                    {
                        if (xe1.Name == "ui4")
                        {
                            typeDict = GetTwo(xe1);
                        }
                        else
                        {
                            if (!typeVRDict.ContainsKey(xe1.Name))
                            {
                                typeVRDict.Add(xe1.Name, null);
                            }
                            if (typeVRDict.ContainsKey(xe1.Name))
                            {
                                typeVRDict[xe1.Name] = GetOne(xe1);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list with one xmlData per child named "item", skipping other children. Item
    /// children are matched to fields by exact, case-sensitive name; unknown names are ignored and
    /// absent ones leave the field null. No items gives an empty list.
    /// </summary>
    public List<xmlData> GetOne(XmlElement xm)
    {
        typeList = new List<xmlData>();
        foreach (XmlElement xe in xm.ChildNodes)
        {
            if (xe.Name == "item")
            {
                xmldata = new xmlData();
                foreach (XmlElement xe2 in xe.ChildNodes)
                {
                    switch (xe2.Name)
                    {
                        case "lid":
                            xmldata.Lid = xe2.InnerText; break;
                        case "Iconname":
                            xmldata.Iconname = xe2.InnerText; break;
                        case "Icontitle":
                            xmldata.Icontitle = xe2.InnerText; break;
                        case "Iconpath":
                            xmldata.Iconpath = xe2.InnerText; break;
                        case "Icontype":
                            xmldata.Icontype = xe2.InnerText; break;
                        case "Iconclass":
                            xmldata.Iconclass = xe2.InnerText; break;
                        case "Iconshow":
                            xmldata.Iconshow = xe2.InnerText; break;
                        case "Icongroup":
                            xmldata.Icongroup = xe2.InnerText; break;
                    }
                }
                typeList.Add(xmldata);
            }
        }
        return typeList;
    }

    /// <summary>
    /// Parses items like GetOne, then files the whole list under a single key in typeDict and
    /// returns that dictionary. The key is the text of the last Iid element seen, or string.Empty
    /// if none. Example: items with Iid "a" then "b" put both items under "b", replacing any list
    /// already there.
    /// </summary>
    public Dictionary<string, List<xmlDataTwo>> GetTwo(XmlElement xm)
    {
        string iid = string.Empty;
        typeListTwo = new List<xmlDataTwo>();
        foreach (XmlElement xe in xm.ChildNodes)
        {
            if (xe.Name == "item")
            {
                xmldataTWO = new xmlDataTwo();
                foreach (XmlElement xe2 in xe.ChildNodes)
                {
                    switch (xe2.Name)
                    {
                        case "TIid":
                            xmldataTWO.TIid = xe2.InnerText; break;
                        case "TIconname":
                            xmldataTWO.TIconname = xe2.InnerText; break;
                        case "TIcontitle":
                            xmldataTWO.TIcontitle = xe2.InnerText; break;
                        case "TIconpath":
                            xmldataTWO.TIconpath = xe2.InnerText; break;
                        case "TIcontype":
                            xmldataTWO.TIcontype = xe2.InnerText; break;
                        case "TIconclass":
                            xmldataTWO.TIconclass = xe2.InnerText; break;
                        case "TIconshow":
                            xmldataTWO.TIconshow = xe2.InnerText; break;
                        case "Iid":
                            iid = xe2.InnerText; xmldataTWO.Iid = xe2.InnerText; break;
                    }
                }
                typeListTwo.Add(xmldataTWO);
            }
        }
        if (!typeDict.ContainsKey(iid))
        {
            typeDict.Add(iid, null);
        }
        if (typeDict.ContainsKey(iid))
        {
            typeDict[iid] = typeListTwo;
        }
        return typeDict;
    }

    /// <summary>
    /// xmldata
    /// </summary> 
    public class xmlData
    {
        #region xmlData
        /// <summary>
        /// GetOne sets each field from the item child with the matching name ("lid" to Lid,
        /// "Iconname" to Iconname, and so on), as raw text.
        /// </summary>
        private string lid;
        private string iconname;
        private string icontitle;
        private string iconpath;
        private string icontype;
        private string iconclass;
        private string iconshow;
        private string icongroup;

        public string Lid
        {
            get
            {
                return lid;
            }

            set
            {
                lid = value;
            }
        }

        public string Iconname
        {
            get
            {
                return iconname;
            }

            set
            {
                iconname = value;
            }
        }

        public string Icontitle
        {
            get
            {
                return icontitle;
            }

            set
            {
                icontitle = value;
            }
        }

        public string Iconpath
        {
            get
            {
                return iconpath;
            }

            set
            {
                iconpath = value;
            }
        }

        public string Icontype
        {
            get
            {
                return icontype;
            }

            set
            {
                icontype = value;
            }
        }

        public string Iconclass
        {
            get
            {
                return iconclass;
            }

            set
            {
                iconclass = value;
            }
        }

        public string Iconshow
        {
            get
            {
                return iconshow;
            }

            set
            {
                iconshow = value;
            }
        }

        public string Icongroup
        {
            get
            {
                return icongroup;
            }

            set
            {
                icongroup = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// xmlDataTwo
    /// </summary>
    public class xmlDataTwo
    {
        #region xmldataTwo
        /// <summary>
        /// Filled by GetTwo from matching item children; Iid also selects the typeDict key for the
        /// whole list.
        /// </summary>
        private string tIid;
        private string tIconname;
        private string tIcontitle;
        private string tIconpath;
        private string tIcontype;
        private string tIconclass;
        private string tIconshow;
        private string iid;

        public string TIid
        {
            get
            {
                return tIid;
            }

            set
            {
                tIid = value;
            }
        }

        public string TIconname
        {
            get
            {
                return tIconname;
            }

            set
            {
                tIconname = value;
            }
        }

        public string TIcontitle
        {
            get
            {
                return tIcontitle;
            }

            set
            {
                tIcontitle = value;
            }
        }

        public string TIconpath
        {
            get
            {
                return tIconpath;
            }

            set
            {
                tIconpath = value;
            }
        }

        public string TIcontype
        {
            get
            {
                return tIcontype;
            }

            set
            {
                tIcontype = value;
            }
        }

        public string TIconclass
        {
            get
            {
                return tIconclass;
            }

            set
            {
                tIconclass = value;
            }
        }

        public string TIconshow
        {
            get
            {
                return tIconshow;
            }

            set
            {
                tIconshow = value;
            }
        }

        public string Iid
        {
            get
            {
                return iid;
            }

            set
            {
                iid = value;
            }
        }
        #endregion
    }

}
