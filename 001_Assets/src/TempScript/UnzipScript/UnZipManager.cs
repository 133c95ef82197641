/*
 * Extracts a zip archive into the folder that holds it, then deletes the archive. UnZip reads
 * entries one by one from filepath plus filename, so filepath must end with a separator. Each file
 * entry is written under filepath, and its subfolders are created as needed. Directory-only
 * entries are skipped, and so are entries that IsInsideFolder finds resolve outside the folder.
 */
using UnityEngine;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;



public class UnZipManager {
	public UnZipManager() {}
    private static UnZipManager unzipMgr = new UnZipManager();
    public static UnZipManager getInstance(){
        return unzipMgr ;
    }
	
	public void UnZip(string filepath,string filename)
	{
		
		Debug.Log("解压文件路径"+filepath+filename);
		
        ZipInputStream s = new ZipInputStream(File.OpenRead(filepath+filename));
        ZipEntry theEntry;
        while ((theEntry = s.GetNextEntry()) != null)
        {
            string directoryName = Path.GetDirectoryName(filepath);
            string fileName = Path.GetFileName(theEntry.Name);
			Debug.Log("目录名"+directoryName+fileName);
            //生成解压目录
			Directory.CreateDirectory(directoryName);
            if (fileName != string.Empty)
            {
				string targetPath = filepath + theEntry.Name;
				// Example: filepath "/data/res/" gives root "/data/res/". Entry "a/b.txt" resolves
				// inside and is written; entry "../x.txt" resolves to "/data/x.txt" and is
				// skipped.
				if (!IsInsideFolder(directoryName, targetPath))
				{
					continue;
				}
                //解压文件到指定的目录
				Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
				FileStream streamWriter = File.Create(targetPath);
				Debug.Log("创建路径"+filepath+theEntry.Name);
                int size = 1024000;
                byte[] data = new byte[1024000];
                while (true)
                {
                    size = s.Read(data, 0, data.Length);
                    if (size > 0)
                    {
                        streamWriter.Write(data, 0, size);
                    }
                    else
                    {
                        break;
                    }
                }
                streamWriter.Close();
            }
        }
        s.Close();
		File.Delete(filepath+filename);
	}
	
	private static bool IsInsideFolder(string baseDir, string target)
	{
		// An empty base means the current directory. A separator is appended so that root
		// "/data/res" does not also match "/data/resx".
		string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		string full = Path.GetFullPath(target);
		return full.StartsWith(root, StringComparison.Ordinal);
	}
}
