// stand-in for NGUI 2.x UICamera: the event camera; Click and Type are the host's entries for a click / typing as NGUI delivers them
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
		public GameObject pressed;
	}

	public static UICamera current;
	public static RaycastHit lastHit;
	public static MouseOrTouch currentTouch;
	public static List<UICamera> list = new List<UICamera>();
	static GameObject mSel;

	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			if (mSel != null) mSel.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			mSel = value;
			if (mSel != null) mSel.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake () { list.Add(this); }

	void OnDestroy () { list.Remove(this); }

	public static void Click (GameObject go)
	{
		Collider col = go.collider;
		if (col == null) col = go.AddComponent<BoxCollider>();
		RaycastHit hit = new RaycastHit();
		hit.collider = col;
		hit.point = go.transform.position;
		lastHit = hit;
		current = list.Count > 0 ? list[0] : null;
		currentTouch = new MouseOrTouch();
		currentTouch.current = go;
		currentTouch.pressed = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		selectedObject = go;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
		current = null;
	}

	// 游戏没有 OnSubmit 的接收者, 所以只写入文字
	public static void Type (GameObject go, string text)
	{
		UIInput input = go.GetComponent<UIInput>();
		input.selected = true;
		input.text = text;
	}
}
