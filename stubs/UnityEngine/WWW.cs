// Stand-in for Unity 4's UnityEngine: WWW (file://, Android's jar:file:// and plain paths read from disk at once) and AssetBundle (a .unity3d file's text; an empty one is blank art or sound).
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
			string path = url.StartsWith("jar:file://") ? url.Substring(11).Replace("!/", "/") : url.StartsWith("file://") ? url.Substring(7) : url;
			if (path.Contains("://")) error = "Cannot connect to destination host";
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else mBytes = File.ReadAllBytes(path);
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (mBundle == null && error == null && url.EndsWith(".unity3d"))
				{
					string name = Path.GetFileNameWithoutExtension(url);
					// an empty file is art (model, effect): a blank GameObject outside the scene, or a blank AudioClip if named as the game names sound (audio_ music, music_ effects);
					// a file that is a layout of itself, that object
					Object asset = mBytes.Length == 0 && (name.StartsWith("audio_") || name.StartsWith("music_")) ? new AudioClip { name = name }
						: mBytes.Length == 0 || text.StartsWith(name + " :") ? (Object)Engine.ParseLayout(mBytes.Length == 0 ? name : text)[0] : new TextAsset(mBytes) { name = name };
					mBundle = new AssetBundle { mainAsset = asset };
				}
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
