/*
 * Switches the window between two views, tracked by the static currWndType that other classes also
 * set. Each loader returns early if its view is already current. Otherwise it records the new type
 * and window id, then opens that view.
 */
using UnityEngine;

public class AdUI_BZUpdate : AllWndEvent {
    public static int currWndType = 0;
    public static GameObject currWndObj = null;
	// Use this for initialization
	void Start () 
    {
        cWndId= 159;
	}
    void LoadBz()
    {
        // Button_Lineup sets currWndType to 1 before firing Button_BZ, so this guard lets the
        // lineup build instead of returning.
        if(currWndType == 0) return;
        cWndId = 159;
        currWndType = 0;
        LineupManager.lineupWndObj = gameObject;
        LineupManager.pObj = gameObject;
        LineupManager.LoadUILineup(0,0);
    }
    void LoadZm()
    {
        if(currWndType == 1) return;
        currWndType = 1;
		cWndId = 106;
        ZMManager.getInstance().openZMView();
    }
    public enum OpenWndType { MianWnd = 0, XyWnd = 2 }   //currWndType: 0布阵 1招募(LoadZm) 2仙缘布阵
}
