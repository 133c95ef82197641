using UnityEngine;

public class ScrollUpdate : MonoBehaviour {

    UIScrollBar scroll;
	// Use this for initialization
	void Start () {
        scroll = GetComponent<UIScrollBar>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnScroll(float val)
    {
        // Each scroll value is only logged; nothing else reacts to it.
        Debug.Log(val);
    }

}
