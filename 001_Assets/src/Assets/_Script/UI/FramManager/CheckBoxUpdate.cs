/*
 * Copies a checkbox's state, optionally inverted, onto a target component's enabled flag. It uses
 * UICheckbox's onStateChange when one is present and the OnActivate message otherwise, never both.
 */
using UnityEngine;

public class CheckBoxUpdate : MonoBehaviour
{
	public MonoBehaviour target;

	public bool inverse = false;
	bool mUsingDelegates = false;

	void Start ()
	{
		UICheckbox cb = GetComponent<UICheckbox>();
		
		if (cb != null)
		{
			mUsingDelegates = true;
			cb.onStateChange += OnActivateDelegate;
		}
	}

	void OnActivateDelegate (bool isActive)
	{
		if (enabled && target != null)
			target.enabled = (inverse ? !isActive : isActive);
	}

	void OnActivate (bool isActive)
	{
		if (!mUsingDelegates)
			OnActivateDelegate(isActive);
	}
}
