/*
 * Both confirm and cancel close the window through the inherited DestroyWndClick.
 */
using UnityEngine;

public class XyChangeLineUpdate : AllWndEvent {
	public int gkbh;

	void SureEvent()
	{
		LoadZdWnd();
	}

	void CancelEvent()
	{
		LoadZdWnd();
	}

	void LoadZdWnd()
	{
		DestroyWndClick();
	}
}
