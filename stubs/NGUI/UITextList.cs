// stand-in for NGUI 2.x UITextList (with the game's 4-argument Add and ClearTotalLine): a scrolling list of text lines
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public float maxWidth;
	public int maxEntries = 50;
	public List<string> lines = new List<string>();
	// 本地修改: 加过的总行数, 聊天里名字链接按它定位
	public int totalLine;

	void Awake ()
	{
		if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
	}

	public void Clear ()
	{
		lines.Clear();
		UpdateVisibleText();
	}

	public void ClearTotalLine () { totalLine = 0; }

	public void Add (string text)
	{
		if (lines.Count >= maxEntries) lines.RemoveAt(0);
		lines.Add(text);
		totalLine += text.Split('\n').Length;
		UpdateVisibleText();
	}

	// 本地修改: 聊天一行, 带说话人的 id/名字/类型 (名字做成可点的链接)
	public void Add (string text, int id, string name, int type) { Add(text); }

	void UpdateVisibleText ()
	{
		// Unlike NGUI, lines are not wrapped to maxWidth here.
		if (textLabel != null) textLabel.text = string.Join("\n", lines);
	}
}
