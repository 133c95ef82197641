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

	// 指针落在 go 上：lastHit 与 currentTouch.current 指向它
	static void Hover (GameObject go)
	{
		Collider col = go.collider;
		// Adds a BoxCollider when go has none so lastHit always has a collider; real NGUI only
		// reaches objects whose own colliders its raycast hits.
		if (col == null) col = go.AddComponent<BoxCollider>();
		RaycastHit hit = new RaycastHit();
		hit.collider = col;
		hit.point = go.transform.position;
		lastHit = hit;
		current = list.Count > 0 ? list[0] : null;
		if (currentTouch == null) currentTouch = new MouseOrTouch();
		currentTouch.current = go;
	}

	public static void Click (GameObject go)
	{
		Hover(go);
		currentTouch.pressed = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		selectedObject = go;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
		current = null;
	}

	// 拖动：按住 go（按住的时长由调用方跑帧），再 Drop
	public static void Press (GameObject go)
	{
		Hover(go);
		currentTouch.pressed = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
	}

	// 拖到 to 松开：OnDrag，松开时 OnPress(false)，再向 to 发 OnDrop(from)
	public static void Drop (GameObject from, GameObject to)
	{
		Vector3 d = to.transform.position - from.transform.position;
		from.SendMessage("OnDrag", new Vector2(d.x, d.y), SendMessageOptions.DontRequireReceiver);
		Hover(to);
		from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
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
