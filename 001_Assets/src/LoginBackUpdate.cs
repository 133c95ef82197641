/*
 * Scrolls the login background sideways and leapfrogs its two strips, Sort1 and Sort2, ahead of
 * each other so the scroll can continue. It also fetches one effect bundle and places a copy on
 * each strip. Movement runs in OnGUI, which Unity may call several times per frame, so speed
 * follows the number of GUI events.
 */
using UnityEngine;
using System.Collections;

public class LoginBackUpdate : MonoBehaviour {
    Transform backTrans1;
    Transform backTrans2;
    GameObject effObj;
    float movespeed = -0.002f;
    int placePosLen = 1842;
    int movePosLen = -1800;
    int sort = 1;
    string pathname = string.Empty;
	void Start () {
        backTrans1 = transform.FindChild("Sort1");
        backTrans2 = transform.FindChild("Sort2");
        pathname = LoadingManager.getInstance().GetWebResPath(); 

        // The effect file comes from the web resource path unless LoadingManager already holds it.
        StartCoroutine(DownLoadBundle("9000024.unity3d"));

	}
	void OnGUI () {
        BackMove();
	}
    IEnumerator DownLoadBundle(string filename)
    {
        if (!LoadingManager.getInstance().JudgeifExist(filename))
        {

            string fullfilename = pathname + filename;
            WWW www = new WWW(fullfilename);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                LoadingManager.getInstance().SaveDownLoaddata(0, filename, www);
            }

        }
        // Also reached after a failed download; then GetResObj can return null and no effect is
        // attached.
        object loadobj = LoadingManager.getInstance().GetResObj(filename);
        if (loadobj != null)
        {
            effObj = (GameObject)loadobj;
            LoadBackEff(backTrans1);
            LoadBackEff(backTrans2);
           
        }
    }
    public void BackMove()
    {
        transform.Translate(movespeed, 0, 0);
        int currlenx = (int)transform.localPosition.x;
        
        // Each threshold lies 1800 further left: sort 1 triggers at x ≤ -2880 and moves Sort1 to
        // 4664 (2822 + 1842); sort 2 triggers at -4680 and moves Sort2 to 6506.
        if (sort > 0 && currlenx <= -1080+movePosLen*sort)
        {            
            int movelen = 2822 + placePosLen * sort;
            Transform nextobj = GetNextObj();
            if (nextobj != null)
            {
                nextobj.localPosition = new Vector3(movelen, 0, 0);
                sort++;
                
            }           
        }
    }
    Transform GetNextObj()
    {
        // An odd sort picks Sort1 and an even one picks Sort2, so the strips alternate.
        Transform nobj=sort%2==0?backTrans2:backTrans1;
        return nobj;
    }
    void LoadBackEff(Transform ptrans)
    {
        if (effObj == null)
        {
            return;
        }   
        GameObject obj = (GameObject)Instantiate(effObj);
        obj.transform.parent = ptrans;
        obj.transform.localPosition = new Vector3(-735,0,-1);
        obj.transform.localScale = new Vector3(250, 250, 1);
        
       
            
        
    }
}
