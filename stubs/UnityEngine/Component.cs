// Stand-in for Unity 4's UnityEngine: Component and Behaviour (forwarding to the GameObject).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGo;
		public GameObject gameObject { get { return mGo; } }
		public Transform transform { get { return mGo == null ? null : mGo.transform; } }
		public override string name { get { return mGo == null ? base.name : mGo.name; } set { if (mGo == null) base.name = value; else mGo.name = value; } }
		public string tag { get { return mGo.tag; } set { mGo.tag = value; } }

		public Camera camera { get { return mGo.camera; } }
		public Collider collider { get { return mGo.collider; } }
		public Renderer renderer { get { return mGo.renderer; } }
		public GUIText guiText { get { return mGo.guiText; } }

		public Component GetComponent(Type t) { return mGo.GetComponent(t); }
		public T GetComponent<T>() { return mGo.GetComponent<T>(); }
		public Component GetComponent(string type) { return mGo.GetComponent(type); }
		public Component GetComponentInChildren(Type t) { return mGo.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return mGo.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGo.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGo.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { mGo.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mGo.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { mGo.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mGo.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set { if (mEnabled == value) return; mEnabled = value; Engine.Refresh(this); }
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type[] types;
		/// <summary>
		/// Any number of types is accepted; Unity's attribute has constructors for one, two or
		/// three types.
		/// </summary>
		public RequireComponent(params Type[] types) { this.types = types; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
