/*
 * Update dialog: Set supplies the ResUpdate whose download Download starts before destroying this
 * dialog, ShowGonggao loads a page into the attached web view and shows it, and Quit exits through
 * SdkLoad.
 */
using UnityEngine;

public class AdUI_DLGGUpdate : MonoBehaviour
{
    ResUpdate mmb;
    WebViewBehavior webView;

    public void Set(ResUpdate mmb)
    {
        this.mmb = mmb;
    }
    void Awake()
    {
        webView = this.GetComponent<WebViewBehavior>();
    }
	void Start () 
    {
        
	}

    void ShowGonggao()
    {
        webView.LoadURL("http://www.baidu.com");
         
        // Margins are fractions of the screen, e.g. on a 1000-pixel-wide screen right is 270 and
        // left 267.
        int right = (int) (Screen.width *0.270f);
        int left = (int) (Screen.width * 0.267f);
        int top = (int) (Screen.height * 0.0855f);
        int bottom = (int) ( Screen.height *0.2584);
        webView.SetMargins(right, top, left, bottom);
       
        webView.SetVisibility(true);
    }

    void Download()
    {
        mmb.StartDownload();
        Destroy(this.gameObject);
    }

    void Quit()
    {
        SdkLoad.exit();
    }
}
