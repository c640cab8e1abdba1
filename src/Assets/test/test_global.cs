/*
 * Invokes public static methods by class and method name through reflection, and records each
 * class name in a shared static list unless an "active" call repeats a listed class.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using NAudio.Wave;
using System.Windows.Forms;
using System.Reflection;


public class test_global : MonoBehaviour
{
	 public static List<string> strList = new List<string>();

	static bool is_state = false;
	void Start () {
		_a("sd.global_Singleton","bb",new object[]{"22323"});
		_a("sd.global_Singleton","bbs",null);
	}

    public static void _a(string classname,string methed,object[] obj = null)
    {
        is_state = false;

        foreach(string classA in strList)
        {
            if(classA==classname && methed=="active")
            {
                is_state = true;
            }
        }

        // Every call adds the name except an "active" call on an already listed class, so
        // duplicate names accumulate.
        if (is_state == false)
        {
            strList.Add(classname);
        }

        //命名空间名称.类名
        Type type = Assembly.GetExecutingAssembly().GetType(classname);
        //方法名
        MethodInfo method = type.GetMethod(methed);
        // The null target means the method must be static; obj holds its arguments, or null for
        // none.
        method.Invoke(null, obj);
    }



    // Update is called once per frame
    void Update () {
	
	}
}
