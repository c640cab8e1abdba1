/*
 * Loads asset bundles from StreamingAssets at startup and keeps their contents in dictionaries for
 * other scripts. GetTable runs as a single coroutine from Awake. It shows the LoginUI prefab as a
 * progress display, reads PrefabsTable.txt and TextureTable.txt, and launches one GetABIE or
 * GetTexture coroutine per listed entry. Bundles are cached by lower-case file name, prefabs by
 * asset name and textures by texture name. Callers such as LoginScreen poll isBo before calling
 * GetName, GetObjName or GetTexture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载AssetBundle  
/// 处理assetbundle文件，加载预设体
/// </summary>  

public class GetAssetBundle : MonoBehaviour
{

	private GameObject uiObj;   //定义一个预设体  
    public bool isBo = false;
	public static AssetBundle assetObj;
	public static GetAssetBundle Instance;
	public Dictionary<string, Object> assetBundleObjDic = new Dictionary<string, Object>();
	/// <summary>
	/// Static, keyed by lower-case bundle file name, and holds the first bundle stored under each
	/// key.
	/// </summary>
	public static Dictionary<string, AssetBundle> assetBundleDic = new Dictionary<string, AssetBundle>();
	public static Dictionary<string, Texture2D> assetBundleTextureDic = new Dictionary<string, Texture2D>();
	private string[] assetBundleStr = new string[]{};
	void Awake()
	{
		StartCoroutine(GetTable());
		Instance = this.GetComponent<GetAssetBundle>();
	}

    /// <summary>
    /// Throws KeyNotFoundException if name is not yet in assetBundleObjDic. Assigning parent
    /// directly keeps the clone's world position under Canvas.
    /// </summary>
    public GameObject GetName(string name)
    {
        uiObj = GameObject.Instantiate(assetBundleObjDic[name]) as GameObject;
        uiObj.name = name;
        uiObj.transform.parent = GameObject.Find("Canvas").transform;
        return uiObj;
    }

	public GameObject GetObjName(string name){
		uiObj =  GameObject.Instantiate(assetBundleObjDic[name]) as GameObject;
		uiObj.name = name;
		return uiObj;
	}

	public Texture2D GetTexture(string name){
		if (assetBundleTextureDic.ContainsKey(name)) {
			
			return assetBundleTextureDic[name];
		}
		// Unknown names get a new blank 10x10 texture, created again on every call.
		return new Texture2D(10,10);
	}

	// Update is called once per frame
	void Update ()
	{	
	}

	IEnumerator GetTable(){
		WWW wwwLoginTexture = new WWW("file://" + Application.streamingAssetsPath + "/logintexture_asset.unity3d");
		yield return wwwLoginTexture;
		assetObj = wwwLoginTexture.assetBundle;
		WWW wwwLoginUI = new WWW("file://" + Application.streamingAssetsPath + "/loginui_prefab.unity3d");
		yield return wwwLoginUI;

		uiObj = GameObject.Instantiate(wwwLoginUI.assetBundle.LoadAsset("LoginUI")) as GameObject;
		uiObj.name = "LoginUI";
		uiObj.transform.parent = GameObject.Find("Canvas").transform;
		uiObj.transform.localPosition = Vector3.zero;
		uiObj.transform.localScale = Vector3.one;
		yield return uiObj;

		// Waits frame by frame for the LoginUI component, since every progress update below calls
		// it.
		while (null==uiObj.GetComponent<LoginUI>())
		{
			yield return 1;
		}

		
        WWW www = new WWW("file://" + Application.streamingAssetsPath + "/TableText/PrefabsTable.txt");

		while (!www.isDone)
		{
			uiObj.GetComponent<LoginUI>().SetProgress(www.progress);
			yield return 1;
		}

		string strtext = www.text;
		// Rows become space-separated, so "Name\r\nA\r\nB\r\n" splits into Name, A, B and an empty
		// string. The loop starts at index 1 and stops before the last element, so it loads only A
		// and B.
		strtext = strtext.Replace("\r\n"," ");
		assetBundleStr = strtext.Split(' ');
		yield return assetBundleStr;

		for (int i = 1; i < assetBundleStr.Length-1; i++)
		{
			StartCoroutine(GetABIE(assetBundleStr[i]));
			yield return 1;
		}


		yield return new WaitForSeconds(0.2f);

		WWW wwwTextureTable = new WWW("file://" + Application.streamingAssetsPath + "/TableText/TextureTable.txt");

		while (!wwwTextureTable.isDone)
		{
			uiObj.GetComponent<LoginUI>().SetData(wwwTextureTable.progress);
			yield return 1;
		}

		strtext = wwwTextureTable.text;
		strtext = strtext.Replace("\r\n"," ");
		assetBundleStr = strtext.Split(' ');
		yield return assetBundleStr;

		string[] str = new string[]{};

		for (int i = 1; i < assetBundleStr.Length-1; i++)
		{
			// Each row holds a bundle file and a texture name separated by a tab; a row with no
			// tab makes str[1] throw.
			str = assetBundleStr[i].Split('\t');
			StartCoroutine(GetTexture(str[0],str[1]));
			yield return 1;
		}

		yield return new WaitForSeconds(0.5f);
		yield return 1;
		// Hides the progress UI and raises isBo half a second after the last loader was started.
		uiObj.SetActive(false);
	    isBo = true;
	}

	IEnumerator GetABIE(string name){
		
		
	    string bundleName;
		// Maps each prefab name to the bundle that holds it, and unlisted names are their own
		// bundle. For example, Move loads attributeui_prefab.unity3d.
		switch (name)
		{
		case "AnimatorObj":
		case "ForwardCamera":
		case "Terrain":
		case "transform":
		case "weather":
		case "xyplan":
		case "xzplan":
		case "yzplan":
			bundleName = "UIPrefabs";
			break;
		case "ar_publish":
		case "EditObj_Image":
		case "EditObj_Text":
			bundleName = "VRPrefabs";
			break;
		case "ARHelpUI":
		case "HelpUI":
			bundleName = "HelpPrefabs";
			break;
		case "Galaxy_star":
			bundleName = "Particles";
			break;
		case "AttributeUI":
		case "Move":
		case "Rotate":
		case "Zoom":
			bundleName = "AttributeUI";
			break;
		case "ColorUI":
		case "ColorWindow":
			bundleName = "ColorUI";
			break;
		case "Manager":
		case "MaterialsUI":
		case "ToggleUI":
		case "URL":
		case "VideoObject":
			bundleName = "PublicAttribute";
			break;
		case "ProgressBarUI":
		case "ProgressBarUI_ar":
		case "ProgressBarUI_file":
		case "ProgressBarUI_obj":
		case "ProgressBarUI_xml_loader":
			bundleName = "ProgressBarUI";
			break;
		case "Select_project_window_Bg":
		case "SignInUI":
			bundleName = "LoginTweenUI";
			break;
		default:
			bundleName = name;
			break;
	    }

	    WWW www;

	    // Names containing _asset are used as the full file name, and all others get the _prefab
	    // suffix.
	    if (bundleName.Contains("_asset"))
	    {
	        yield return null;
	        www = new WWW("file://" + Application.streamingAssetsPath + "/" + bundleName.ToLower() + ".unity3d");
	    }
	    else
	    {
	        www = new WWW("file://" + Application.streamingAssetsPath + "/" + bundleName.ToLower() + "_prefab.unity3d");
	    }


		while (!www.isDone)
		{
			uiObj.GetComponent<LoginUI>().SetData(www.progress);
			yield return 1;
		}

        // Several names share a bundle, so only the first finished download is stored, and later
        // names load from that cached bundle.
        if (!assetBundleDic.ContainsKey(bundleName.ToLower()))
		{
			assetBundleDic.Add(bundleName.ToLower(),www.assetBundle);
		}

		if (assetBundleObjDic.ContainsKey(name))
		{
			assetBundleObjDic[name] = assetBundleDic[bundleName.ToLower()].LoadAsset(name);
			
		}
		else
		{
			assetBundleObjDic.Add(name, assetBundleDic[bundleName.ToLower()].LoadAsset(name));
		}

        yield return null;
	}
    
	IEnumerator GetTexture(string fileName,string textureName){
		WWW www = new WWW("file://" + Application.streamingAssetsPath + "/"+fileName.ToLower()+".unity3d");

		while (!www.isDone)
		{
			uiObj.GetComponent<LoginUI>().SetData(www.progress);
			yield return 1;
		}

		if (!assetBundleDic.ContainsKey(fileName.ToLower()))
		{
			assetBundleDic.Add(fileName.ToLower(),www.assetBundle);
		}

		if (assetBundleTextureDic.ContainsKey(textureName))
		{
			assetBundleTextureDic[textureName] = assetBundleDic[fileName.ToLower()].LoadAsset(textureName) as Texture2D;

		}
		else
		{
			// The as cast stores null when the asset is missing or is not a Texture2D, and
			// GetTexture then returns that null.
			assetBundleTextureDic.Add(textureName, assetBundleDic[fileName.ToLower()].LoadAsset(textureName) as Texture2D);
		}

        yield return null;
	}

}
