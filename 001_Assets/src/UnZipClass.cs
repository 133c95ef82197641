/*
 * Extracts the zip file named by args[0] into the folder given by args[1]. It uses the same entry
 * loop and containment check as UnZipManager but leaves the archive in place.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace DeCompression
{	
	public class UnZipClass
	{
		public UnZipClass()
		{
		 		  
		}
		
		public void UnZip(string[] args)
		{
			ZipInputStream s = new ZipInputStream(File.OpenRead(args[0]));
			ZipEntry theEntry;
			while ((theEntry = s.GetNextEntry()) != null)
			{
				string directoryName = Path.GetDirectoryName(args[1]);
				string fileName      = Path.GetFileName(theEntry.Name);
				//生成解压目录
				Directory.CreateDirectory(directoryName);
				if(fileName!=String.Empty)
				{
					// Targets are args[1] plus the entry name, so args[1] needs a trailing
					// separator; for example "/out/" with "a.txt" gives "/out/a.txt".
					string targetPath = args[1] + theEntry.Name;
					if(!IsInsideFolder(directoryName, targetPath))
					{
						continue;
					}
					//解压文件到指定的目录
					Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
					FileStream streamWriter = File.Create(targetPath);
					int size = 1024000;
					byte[] data = new byte[1024000];
					while (true)
					{
						// Copies the current entry in chunks of up to 1,024,000 bytes until Read
						// returns 0 at the end of the entry.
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
		}
		
		private static bool IsInsideFolder(string baseDir, string target)
		{
			string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
			if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(target);
			return full.StartsWith(root, StringComparison.Ordinal);
		}
		
	}
}
