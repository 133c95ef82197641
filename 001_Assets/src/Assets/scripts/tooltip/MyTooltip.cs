/*
 * One shared tooltip: the static Show methods create the MyTooltip prefab on the first nonempty
 * text, and Awake records it as the instance. Empty text hides it; with follow set, Update keeps
 * it at the mouse.
 */
using UnityEngine;

//鼠标悬停提示: 挂在提示预设MyTooltip上, 第一次显示时加载; 文字为空则隐藏
public class MyTooltip : MonoBehaviour
{
	static MyTooltip mInstance = null;
	UILabel mTitle;
	UILabel mText;
	GameObject mIcon;
	bool mFollow = false;		//跟随鼠标

	void Awake()
	{
		mInstance = this;
		mTitle = transform.FindChild("Title").GetComponent<UILabel>();
		mText = transform.FindChild("Text").GetComponent<UILabel>();
		mIcon = transform.FindChild("Icon").gameObject;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	void Update()
	{
		if (mFollow)
		{
			SetMousePos();
		}
	}

	void SetMousePos()
	{
		Vector3 pos = Input.mousePosition;
		// Offset 20 right and 20 down from the cursor, measured from screen center; for example,
		// mouse (800, 600) on a 1280x720 screen gives (180, 220).
		transform.localPosition = new Vector3(pos.x - Screen.width * 0.5f + 20f, pos.y - Screen.height * 0.5f - 20f, -9000f);
	}

	static void Show(string text, string title, bool icon, bool follow)
	{
		bool show = !string.IsNullOrEmpty(text);
		if (mInstance == null)
		{
			if (!show)
			{
				return;
			}
			UIManager.AddSinglePrefabObj("Anchor_Center", "MyTooltip");
			// Still null when the prefab could not be placed, and then nothing is shown.
			if (mInstance == null)
			{
				return;
			}
		}
		mInstance.gameObject.SetActive(show);
		if (!show)
		{
			return;
		}
		mInstance.mTitle.text = title;
		// The title label is hidden when the title is empty.
		mInstance.mTitle.gameObject.SetActive(title != string.Empty);
		mInstance.mText.text = text;
		mInstance.mIcon.SetActive(icon);
		mInstance.mFollow = follow;
		mInstance.SetMousePos();
	}

	public static void ShowText(string text)
	{
		Show(text, string.Empty, false, false);
	}

	//带标题, 跟随鼠标
	public static void ShowDynamicText(string text, string title = "")
	{
		Show(text, title, false, true);
	}

	public static void ShowTextAndIcon(string text)
	{
		Show(text, string.Empty, true, false);
	}
}
