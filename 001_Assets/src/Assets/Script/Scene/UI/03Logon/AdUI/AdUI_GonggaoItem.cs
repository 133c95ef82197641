/*
 * An announcement button: Set stores the shared title and text labels and this entry's strings,
 * and LoadGonggao copies those strings into the shared labels, so the item that ran LoadGonggao
 * last decides what the panel shows.
 */
using UnityEngine;

public class AdUI_GonggaoItem : MonoBehaviour {

    UISprite btnText;

    UILabel title;

    UILabel text;

    int Sort;

    string ggTitle;
    string ggText;

    /// <summary>
    /// Needs Awake to have found btnText first.
    /// </summary>
    public void Set( string btnBg, UILabel title, UILabel text, string ggTitle, string ggText){
        btnText.spriteName = btnBg;
        this.title = title;
        this.text = text;
        this.Sort = Sort;
        this.ggTitle = ggTitle;
        this.ggText = ggText;
    }

	void Awake () 
    {
        btnText = this.transform.FindChild("Background").GetComponent<UISprite>();
	}

	  void Start () 
      {
	
	}
    void Update()
    {

    }

    void LoadGonggao()
    {
        title.text = ggTitle;
        text.text = ggText;
    }
}
