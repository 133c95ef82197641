// Stand-in for Unity 4's UnityEngine: WWW (file:// and plain paths read from disk at once) and AssetBundle (a .unity3d file's text).
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		byte[] mBytes = new byte[0];
		AssetBundle mBundle;
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public byte[] bytes { get { return mBytes; } }
		public string text { get { return TextAsset.Decode(mBytes); } }

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (path.Contains("://")) error = "Cannot connect to destination host";
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else mBytes = File.ReadAllBytes(path);
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (mBundle == null && error == null && url.EndsWith(".unity3d"))
					mBundle = new AssetBundle { mainAsset = new TextAsset(mBytes) { name = Path.GetFileNameWithoutExtension(url) } };
				return mBundle;
			}
		}
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; internal set; }
		public Object Load(string name) { return mainAsset; }
		public Object Load(string name, Type type) { return mainAsset; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
