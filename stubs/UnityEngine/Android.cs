// Stand-in for Unity 4's UnityEngine: Android's Java bridge; each call is printed, the SDK answers through the host's UnitySendMessage.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected string mClass;
		protected AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { mClass = className; Print("<init>", args); }

		protected void Print(string member, object[] args)
		{
			Console.WriteLine("[android] " + mClass + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")"));
		}
		protected T Answer<T>(string member)
		{
			// Results other than AndroidJavaObject come back as default (0, false, null) in this
			// stub; Unity returns the Java method's or field's real value.
			if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
			return (T)(object)new AndroidJavaObject { mClass = member };
		}

		public void Call(string methodName, params object[] args) { Print(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Print(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { Print(fieldName, null); return Answer<T>(fieldName); }
		public void Set<T>(string fieldName, T val) { Print(fieldName + " = " + val, null); }
		public T GetStatic<T>(string fieldName) { Print(fieldName, null); return Answer<T>(fieldName); }
		public void SetStatic<T>(string fieldName, T val) { Print(fieldName + " = " + val, null); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { mClass = className; }
	}
}
