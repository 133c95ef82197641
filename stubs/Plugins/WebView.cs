// stand-in for the Kogarasi WebView plugin's WebViewBehavior: prints the page it would show
using UnityEngine;

public class WebViewBehavior : MonoBehaviour
{
	int[] mMargins = new int[4];
	bool mVisible;

	public void LoadURL (string url) { System.Console.WriteLine("[webview] " + url); }

	public void SetMargins (int left, int top, int right, int bottom)
	{
		mMargins = new int[] { left, top, right, bottom };
	}

	public void SetVisibility (bool visibility) { mVisible = visibility; }
}
