// stand-in for NGUI 2.x UICheckbox (with the game's upEvent): toggles on click and tells its listeners
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange (bool state);

	public static UICheckbox current;
	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;
	// 本地修改: 为 false 时改变状态不通知 (onStateChange / functionName)
	public bool upEvent = true;
	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	void Start ()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set (bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
		}
		else if (mChecked != state)
		{
			if (radioButtonRoot != null && state)
			{
				foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
					if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
			}
			mChecked = state;
			if (upEvent)
			{
				current = this;
				if (onStateChange != null) onStateChange(mChecked);
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
		// This stub sets the alpha at once; NGUI fades checkSprite with a short TweenAlpha unless
		// instantTween is set.
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}
}
