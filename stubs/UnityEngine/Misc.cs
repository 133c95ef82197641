// Stand-in for Unity 4's UnityEngine: camera, colliders, physics ray, renderer, material, audio, GUI (blank placeholders with plain values).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public bool orthographic = true;
		public int cullingMask = -1;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public static Camera main
		{
			get
			{
				// Returns the first camera found, whatever its tag or enabled state; Unity returns
				// the first enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.Scene()) { Camera c = go.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}

		// screen pixels map onto an orthographic box of half height orthographicSize around the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Rotation and the orthographic flag are ignored here; Unity applies both.
			float u = orthographicSize / (Screen.height / 2f);
			return transform.position + new Vector3((p.x - Screen.width / 2f) * u, (p.y - Screen.height / 2f) * u, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float u = orthographicSize / (Screen.height / 2f);
			Vector3 d = p - transform.position;
			return new Vector3(d.x / u + Screen.width / 2f, d.y / u + Screen.height / 2f, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		internal static Collider sHit;
		internal static int sHitUntil = -1;
		// the host's Engine.Touch decides what the ray hits: the touched collider, on the press and the release frame
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			// The ray's direction, distance and layerMask are ignored, normal stays zero, and
			// point is the collider's position; Unity reports the surface hit along the ray.
			if (sHit == null || Time.frameCount > sHitUntil || !sHit.gameObject.activeInHierarchy || !sHit.enabled) return false;
			hitInfo.collider = sHit;
			hitInfo.point = sHit.transform.position;
			hitInfo.distance = Vector3.Distance(ray.origin, hitInfo.point);
			return true;
		}
	}

	public class Renderer : Behaviour
	{
		Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material((Shader)null)); } set { mMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Only _Color is kept; Unity sets any named color property.
		/// </summary>
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; }
	}

	public class AudioClip : Object
	{
		public float length;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		double mEnd = -1;
		// a blank clip plays for its length (0 unless set), a looping one until stopped
		public bool isPlaying { get { return clip != null && (loop ? mEnd >= 0 : Time.sTime < mEnd); } }
		public void Play() { mEnd = Time.sTime + (clip == null ? 0 : clip.length); }
		public void Pause() { mEnd = -1; }
		public void Stop() { mEnd = -1; }
	}
	public class AudioListener : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text;
		public Vector2 pixelOffset;
	}
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
	}
}
