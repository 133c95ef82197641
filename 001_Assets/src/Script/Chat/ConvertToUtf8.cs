/*
 * Rewrites every file under the table folder of Application.dataPath, including subfolders, as
 * UTF-8 without a byte order mark when the component starts. ConvertFile reads each file's bytes
 * and decodes them as strict UTF-8, falling back to the system default encoding if that fails. It
 * then deletes the file and writes the re-encoded bytes in its place. GetAllFileName collects the
 * directories into the dirs field and lists their files.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;

//警告  强制修改默认编码再用UTF-8编码读取表格的程序
public class ConvertToUtf8 : MonoBehaviour {
	
	private ArrayList dirs;
	private string dirp=string.Empty;
	private int nBytes=8196000;
	// Use this for initialization
	void Start () {
		dirp=Application.dataPath+"/table/";
		dirs = new ArrayList();
		ConvertFile();
	}
	
	private void ConvertFile()
	{
		List<string> pathlist=FileName(dirp);
		for(int i=0;i<pathlist.Count;++i)
		{
			string filepath=pathlist[i];
			FileInfo fileInfo=new FileInfo(filepath);
			FileStream fileStream;
			fileStream = fileInfo.OpenRead();
			byte[] bt=System.IO.File.ReadAllBytes(filepath);
			int readbytelen=bt.Length;
			string rtnstr;
			// throwOnInvalidBytes makes malformed UTF-8 raise DecoderFallbackException, which is
			// what triggers the fallback to the default encoding.
			try { rtnstr=new UTF8Encoding(false,true).GetString(bt,0,readbytelen); }
			catch(DecoderFallbackException) { rtnstr=Encoding.Default.GetString(bt,0,readbytelen); }	//文件编码
			byte[] bt2=Encoding.UTF8.GetBytes(rtnstr);
			
			fileStream.Flush();
			fileStream.Close();
			System.IO.File.Delete(filepath);
			FileStream fs = new FileStream(filepath, FileMode.Create);
			fs.Write(bt2, 0, bt2.Length);
			fs.Flush();
			fs.Close();
		}		
	}
	
	private List<string>  FileName(string rootPath)
	{
		List<string> mylist = new List<string>();
		var pathstr = GetAllFileName(rootPath);
		foreach (object obj in pathstr.ToArray())
		{
			mylist.Add(obj.ToString());
		}
		return mylist;
	}
	
	public ArrayList GetAllFileName(string rootPath)
	{
		// dirs is a field and is not reset here, so each call appends to whatever earlier calls
		// collected.
		dirs.Add(rootPath);
		GetDirs(rootPath);
		object[] dirary = dirs.ToArray();
		ArrayList temparr = new ArrayList();
		foreach (var dir in dirary)
		{
			temparr.AddRange(GetFileName(dir.ToString()));
		}
		return temparr;		//返回总路径
	}
	
	private void GetDirs(string dirPath)
	{
		if (Directory.GetDirectories(dirPath).Length > 0) 
		{
			foreach (string p in Directory.GetDirectories(dirPath))
			{
				dirs.Add(p);
				GetDirs(p);
			}
		}
		else return;
	}
	
	private ArrayList GetFileName(string dirPath)
	{   
		ArrayList filelist = new ArrayList();
		if(Directory.Exists(dirPath))
		{
			filelist.AddRange(Directory.GetFiles(dirPath));
		}
		return filelist;
	}
	
}
