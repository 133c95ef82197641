/*
 * Counts frames and, once each interval of real time passes, writes the average frame time and FPS
 * to a hidden GUIText that is built on first use and destroyed on disable.
 */
using System;
using System.Linq;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode()]
public class FpsDisplay : MonoBehaviour
{
	private GUIText gui;
	private float updateInterval = 1.0F;
	private double lastInterval;
	private int frames = 0;
	
	public void Start ()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	public void OnDisable ()
	{
		if (gui) {
			DestroyImmediate(gui.gameObject);
		}
	}
	
	public void Update ()
	{
		frames++;
		float time = Time.realtimeSinceStartup;
		if (time <= lastInterval + updateInterval) {
			return;
		}
		if (!gui) {
			GameObject go = new GameObject("FPS Display", new Type[]{typeof(GUIText)});
			// HideAndDontSave keeps this object out of the hierarchy and out of saved scenes, so
			// OnDisable has to destroy it.
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.position = new Vector3(0, 0, 0);
			gui = go.guiText;
			gui.pixelOffset = new Vector2(120, 55);
		}
		// For example, 60 frames over 1.2 s gives 50 FPS and 20.0 ms; Max keeps ms finite when fps
		// is 0.
		float fps = (float)(frames / (time - lastInterval));
		float ms = 1000.0F / Mathf.Max(fps, 0.00001F);
		gui.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ms.ToString("f1"), "ms "), fps.ToString("f2")), "FPS");
		frames = 0;
		lastInterval = time;
	}
	
	public void Main () {}
}
