/*
 * Holds one category record: two ids, a name, an integer start/end pair, a label string and a list
 * of nested label objects, each with its own id and name. Values come in through the full
 * constructor or the properties, and GetData writes the scalar fields to the Unity console.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
public class MaterialData {
    public class Lable
    {
        private long labelId;
        private string labelName;
        /// <summary>
        /// Because this constructor is private, code outside Lable, including MaterialData, cannot
        /// create instances with new.
        /// </summary>
        private Lable()
        {

        }
        public long LabelId
        {
            get
            {
                return labelId;
            }

            set
            {
                labelId = value;
            }
        }

        public string LabelName
        {
            get
            {
                return labelName;
            }

            set
            {
                labelName = value;
            }
        }
    }
    private long categoryId;
    private long parentId;
    private string categoryName;
    private int start;
    private int end;
    /// <summary>
    /// The string and lableList are set separately; nothing here builds one from the other.
    /// </summary>
    private string lables;
    private List<Lable> lableList;
    public List<Lable> LableList
    {
        get
        {
            return lableList;
        }

        set
        {
            lableList = value;
        }
    }

    public long CategoryId
    {
        get
        {
            return categoryId;
        }

        set
        {
            categoryId = value;
        }
    }

    public long ParentId
    {
        get
        {
            return parentId;
        }

        set
        {
            parentId = value;
        }
    }

    public string CategoryName
    {
        get
        {
            return categoryName;
        }

        set
        {
            categoryName = value;
        }
    }

    public int Start
    {
        get
        {
            return start;
        }

        set
        {
            start = value;
        }
    }

    public int End
    {
        get
        {
            return end;
        }

        set
        {
            end = value;
        }
    }

    public string Lables
    {
        get
        {
            return lables;
        }

        set
        {
            lables = value;
        }
    }

    public MaterialData()
    {
        
    }
    /// <summary>
    /// _categoryId is an int widened into the long field, so ids beyond the int range can only be
    /// set through CategoryId. The list reference is stored as given, so later changes the caller
    /// makes to that list show here.
    /// </summary>
    public MaterialData(int _categoryId, long _parentId, string _categoryName, int _start, int _end, string _lables,List<Lable> _lableList)
    {
        categoryId = _categoryId;
        parentId = _parentId;
        categoryName = _categoryName;
        start = _start;
        end = _end;
        lables = _lables;
        lableList = _lableList;
    }
    /// <summary>
    /// Logs six lines and returns nothing; LableList is not logged, and a null string field prints
    /// as empty after the label text.
    /// </summary>
    public void GetData()
    {
        Debug.Log("CategoryId = " + CategoryId);
        Debug.Log("ParentId = " + ParentId);
        Debug.Log("CategoryName = " + CategoryName);
        Debug.Log("Start = " + Start);
        Debug.Log("End = " + End);
        Debug.Log("Lables = " + Lables);
    }

    
}
