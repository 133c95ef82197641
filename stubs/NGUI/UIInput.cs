// stand-in for NGUI 2.x UIInput (with the later 2.x defaultText): an input field keeping its text, shown in its label
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool useLabelTextAtStart;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	string mText = "";
	string mDefaultText;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateLabel(); }
	}

	// 没有输入时标签显示的提示文字
	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	void Awake ()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label == null) return;
		if (mDefaultText == null) mDefaultText = label.text;
		if (useLabelTextAtStart) mText = label.text;
		UpdateLabel();
	}

	void OnSelect (bool isSelected) { UpdateLabel(); }

	// 选中时按回车：把文字交给 eventReceiver 的 functionName
	void Update ()
	{
		// Only Return is handled; typed characters never reach mText here, whereas NGUI appends
		// Input.inputString while the field is selected.
		if (selected && Input.GetKeyDown(KeyCode.Return))
			(eventReceiver ?? gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}

	void UpdateLabel ()
	{
		if (label == null) return;
		label.text = (mText.Length == 0 && !selected && mDefaultText != null) ? mDefaultText : mText;
	}
}
