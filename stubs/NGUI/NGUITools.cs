// stand-in for NGUI 2.x NGUITools: helpers for children, cameras, sound and destruction
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	// 没有声音设备
	public static AudioSource PlaySound (AudioClip clip) { return null; }

	public static Camera FindCameraForLayer (int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
			if (uc.enabled && (uc.camera.cullingMask & mask) != 0) return uc.camera;
		return null;
	}

	public static GameObject AddChild (GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	static GameObject Attach (GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			// Unlike NGUI's AddChild, this stub leaves localRotation as it was instead of
			// resetting it to identity.
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void Destroy (Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		// Always Object.Destroy in this stub; NGUI uses DestroyImmediate when the application is
		// not playing.
		Object.Destroy(obj);
	}

	public static T FindInParents<T> (GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// UIGrid/UITable 排列的子物体: 可隐去未激活的, 可按名字排序
	internal static List<Transform> Children (Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name));
		return list;
	}
}
