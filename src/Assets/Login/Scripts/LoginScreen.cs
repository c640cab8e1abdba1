/*
 * Drives the login backdrop. Awake sizes the game window from the primary monitor, collects 27
 * background images and starts endless animation loops. Start waits for GetAssetBundle's isBo flag
 * before opening the project window. Each of the five objects has its own coroutine that tweens it
 * to a random nearby offset and back, and a separate loop keeps spawning stars over random
 * background images. Every loop restarts itself with StartCoroutine, so calling get again stacks
 * extra copies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoginScreen : MonoBehaviour
{
    public List<Image> imageList;
    public all_project allproject;
    public Camera cam;
    public Image ima1, ima2, ima3, ima4, ima5;
    public GameObject go1, go2, go3, go4, go5;
    

    private Transform ve3;
    
    private void Awake()
    {
        // Width-to-height factor for the window: the height is 80% of the base length, and the
        // width is that height times this factor.
        float aspect = 1.4222223f;
        // Reads the primary monitor's pixel bounds through Windows Forms. A screen whose height is
        // more than twice its width uses its width as the base length, and every other screen uses
        // its height, so 1920x1080 gives a windowed 1228x864.
        if ((float)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height/ System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 2)
        {
            UnityEngine.Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * aspect*0.8f),(int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width*0.8f), false);
        }
        else if ((float)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height > 2)
        {
            UnityEngine.Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * aspect*0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height*0.8f), false);
        }
        else
        {
            UnityEngine.Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * aspect*0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height*0.8f), false);
        }
        // Looks up the children BackImage/Image (1) through Image (27). If one is missing, Find
        // returns null, GetComponent throws, and get never runs.
        for (int i = 0; i < 27; i++)
        {
            imageList.Add(transform.Find("BackImage/Image ("+(i+1)+")").GetComponent<Image>());
        }
        get();
    }
    
    
    // Use this for initialization
    void Start ()
    {
        StartCoroutine(GetObjUI());
    }

    public void get()
    {
        // Only go1's parent is switched on here, so the other four objects are visible only if
        // they sit under it or are already active.
        go1.transform.parent.gameObject.SetActive(true);
        StartCoroutine(GetTween1(go1,go1.transform));
        StartCoroutine(GetTween2(go2,go2.transform));
        StartCoroutine(GetTween3(go3,go3.transform));
        StartCoroutine(GetTween4(go4,go4.transform));
        StartCoroutine(GetTween5(go5,go5.transform));
        // The integer Random.Range excludes its maximum, so the index runs from 0 to
        // imageList.Count - 1.
        StartCoroutine(GetParticleSystem(Random.Range(0,imageList.Count)));
        
    }

    IEnumerator GetObjUI()
    {
        // Polls every half second, and the steps below run only once GetAssetBundle has set isBo.
        yield return new WaitForSeconds(0.5f);
        while (!GetAssetBundle.Instance.isBo)
        {
            yield return new WaitForSeconds(0.5f);
        }
        test_global._a("cyderel.Select_project_window_Bg_op","active",null);
        // GameObject.Find returns only active objects, so this window must be active at this point
        // or the GetComponent call throws.
        allproject = GameObject.Find("Select_project_window_Bg").GetComponent<all_project>();
        allproject.SetUrl();
    }

    IEnumerator GetParticleSystem(int value)
    {
        GameObject star = Instantiate(Resources.Load<GameObject>("Particles/Galaxy_star"));
            star.transform.position =
        cam.ViewportToScreenPoint(
            imageList[value].transform.position);
        // The star ends up at the chosen image's world position, moved 10 units along negative z.
        star.transform.position = new Vector3(imageList[value].transform.position.x, imageList[value].transform.position.y, imageList[value].transform.position.z-10);
        star.transform.SetParent(gameObject.transform);
        // A random wait of 0 to 2.5 seconds, then a new pass for another random image, so stars
        // appear at irregular intervals.
        yield return new WaitForSeconds(Random.Range(0, 2.5f));
        StartCoroutine(GetParticleSystem(Random.Range(0, imageList.Count)));
    }

    /// <summary>
    /// ve3 is the object's own transform, so each cycle's offset is measured from wherever the
    /// object is now, not from a fixed home point.
    /// </summary>
    IEnumerator GetTween1(GameObject go,Transform ve3)
    {
        // Integer overload, giving 0 to 7 whole seconds, which serve as both the tween delay and
        // part of the wait below.
        float time1 = Random.Range(0, 8);
        // Moves up to 2 units on x and y over 7 seconds, and the second Yoyo loop brings it back
        // over another 7.
        go.transform.DOMove(new Vector3(ve3.position.x + Random.Range(-2f, 2f), ve3.position.y + Random.Range(-2f, 2f), ve3.position.z), 7f).SetDelay(time1)
            .SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutBack);
        go.transform.DORotate(new Vector3(ve3.rotation.x + Random.Range(-180, 180), ve3.rotation.y + Random.Range(-180, 180), ve3.rotation.z + Random.Range(-180, 180)), 7f)
            .SetDelay(time1).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutBack);
        
        // With time1 = 3, the move starts at 3 s, reaches its target at 10 s and is back at 17 s,
        // while the next cycle starts at 16 s with its own fresh delay.
        yield return new WaitForSeconds(time1+13f);
        StartCoroutine(GetTween1(go,ve3));
    }    
    

    IEnumerator GetTween2(GameObject go,Transform ve3)
    {
        float time1 = Random.Range(0, 8);
        // Same cycle as GetTween1, but the offset reaches up to 3 units on x and y.
        go.transform.DOMove(new Vector3(ve3.position.x+Random.Range(-3f,3f),ve3.position.y+Random.Range(-3f,3f),ve3.position.z),7f).SetDelay(time1).SetLoops(2,LoopType.Yoyo).SetEase(Ease.InOutBack);
        go.transform.DORotate(new Vector3(ve3.rotation.x+Random.Range(-180,180),ve3.rotation.y+Random.Range(-180,180),ve3.rotation.z+Random.Range(-180,180)),7f).SetDelay(time1).SetLoops(1,LoopType.Yoyo).SetEase(Ease.InOutBack);

        yield return new WaitForSeconds(time1+13f);
        StartCoroutine(GetTween2(go,ve3));
    }    
    
    IEnumerator GetTween3(GameObject go,Transform ve3)
    {
        float time1 = Random.Range(0, 8);
        go.transform.DOMove(new Vector3(ve3.position.x+Random.Range(-3f,3f),ve3.position.y+Random.Range(-3f,3f),ve3.position.z),7f).SetDelay(time1).SetLoops(2,LoopType.Yoyo).SetEase(Ease.InOutBack);
        go.transform.DORotate(new Vector3(ve3.rotation.x+Random.Range(-180,180),ve3.rotation.y+Random.Range(-180,180),ve3.rotation.z+Random.Range(-180,180)),7f).SetDelay(time1).SetLoops(1,LoopType.Yoyo).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(time1+13f);
        StartCoroutine(GetTween3(go,ve3));
    }    
    
    IEnumerator GetTween4(GameObject go,Transform ve3)
    {
        float time1 = Random.Range(0, 8);
        go.transform.DOMove(new Vector3(ve3.position.x+Random.Range(-3f,3f),ve3.position.y+Random.Range(-3f,3f),ve3.position.z),7f).SetDelay(time1).SetLoops(2,LoopType.Yoyo).SetEase(Ease.InOutBack);
        go.transform.DORotate(new Vector3(ve3.rotation.x+Random.Range(-180,180),ve3.rotation.y+Random.Range(-180,180),ve3.rotation.z+Random.Range(-180,180)),7f).SetDelay(time1).SetLoops(1,LoopType.Yoyo).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(time1+13f);
        StartCoroutine(GetTween4(go,ve3));
    }    
    
    IEnumerator GetTween5(GameObject go,Transform ve3)
    {
        float time1 = Random.Range(0, 8);
        go.transform.DOMove(new Vector3(ve3.position.x+Random.Range(-2f,2f),ve3.position.y+Random.Range(-2f,2f),ve3.position.z),7f).SetDelay(time1).SetLoops(2,LoopType.Yoyo).SetEase(Ease.InOutBack);
        go.transform.DORotate(new Vector3(ve3.rotation.x+Random.Range(-180,180),ve3.rotation.y+Random.Range(-180,180),ve3.rotation.z+Random.Range(-180,180)),7f).SetDelay(time1).SetLoops(1,LoopType.Yoyo).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(time1+13f);
        StartCoroutine(GetTween5(go,ve3));
    }
    
    
    // Update is called once per frame
    void Update () {
		
	}
}
