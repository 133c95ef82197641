/*
 * When the component starts, it walks a fixed source directory tree. It then writes an update
 * manifest to a fixed output path, listing each file's bare name and last write time under a fixed
 * version string. Start sets the output path and creates the shared dirs list, then WriteTxt asks
 * FileName for all file paths. FileName goes through GetAllFileName, which puts the root into
 * dirs, adds every subdirectory through the recursive GetDirs, and then gathers the files of each
 * directory.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadWriteTxt : MonoBehaviour
{

    //定义一个List集合存储所有文件目录  
    private ArrayList dirs;

    /// <summary>
    /// Root that is scanned; the paths returned by Directory.GetFiles begin with this prefix.
    /// </summary>
    private string dirp = "f:/Work/ShenQiApp/v0.952_Srcres/";

    

    private static string txtpath = string.Empty;


    void Start()
    {
        txtpath = "F:/Work/ShenQiApp/v0.952_Srcres/updatefile.bytes";

        //实例化集合  
        dirs = new ArrayList();

        // dirs must exist before WriteTxt runs, because GetAllFileName adds directories to it.
        WriteTxt();
    }

    private void WriteTxt()
    {
        List<string> FileNameList = FileName(dirp);
        FileStream fs = new FileStream(txtpath, FileMode.Create);

        StreamWriter sw = new StreamWriter(fs);

        //开始写入
        sw.WriteLine("{");
        sw.WriteLine(("\"Ver\" : \"0.960\","));
        sw.WriteLine(("\"AssetList\" : ["));

        for (int i = 0; i < FileNameList.Count; i++)
        {
            string name = FileNameList[i];
            // Strips the directory part: for "root/ui/a.unity3d" the last separator comes right
            // before "a.unity3d", which alone is written. Paths with no separator are left out.
            int lastpos = name.LastIndexOfAny(new char[] { '/', '\\' });
            if (lastpos == -1)
                continue;

            // The date is read from the full path before name is cut down to the bare file name.
            string date = GetFileModifytime(name);
            name = name.Substring(lastpos + 1, name.Length - lastpos - 1);

            sw.WriteLine("{");
            sw.WriteLine(("\"Name\" : " + "\"" + name + "\","));
            sw.WriteLine(("\"Date\" : " + "\"" + date + "\""));
            // Every entry except the one at the last index is followed by a comma, so the array
            // closes without a trailing separator.
            if (i != (FileNameList.Count - 1))
                sw.WriteLine(("},"));
            else
                sw.WriteLine(("}"));
        }

        sw.WriteLine(("]"));
        sw.WriteLine(("}"));

        //清空缓冲区
        sw.Flush();

        //关闭流
        sw.Close();
        fs.Close();
    }

    private string GetFileModifytime(string filepath)
    {
        FileInfo info = new FileInfo(filepath);

        return info.LastWriteTime.ToString();
    }

    private ArrayList GetFileName(string dirPath)
    {
        ArrayList res = new ArrayList();
        if (Directory.Exists(dirPath))
        {
            res.AddRange(Directory.GetFiles(dirPath));
        }
        return res;
    }

    /// <summary>
    /// Depth-first: each subdirectory is added before its own children are visited, so parents
    /// always come before their descendants in dirs.
    /// </summary>
    private void GetDirs(string dirPath)
    {
        //判断该目录下是否有子目录  
        if (Directory.GetDirectories(dirPath).Length > 0)
        {
            //遍历所有子目录  
            foreach (string path in Directory.GetDirectories(dirPath))
            {
                //将子目录加入到集合中去  
                dirs.Add(path);
                //递归调用  
                GetDirs(path);
            }
        }
    }


    public ArrayList GetAllFileName(string rootPath)
    {
        // 首先把根目录加入到集合中去  
        dirs.Add(rootPath);
        // 首先获得根目录下的所有子级目录  
        GetDirs(rootPath);
        //遍历所有目录，获得所有目录下的文件信息  
        
        object[] paths = dirs.ToArray();

        ArrayList names = new ArrayList();
        foreach (object o in paths)
        {
            names.AddRange(GetFileName(o.ToString()));
        }

        return names;
    }


    public List<string> FileName(string rootPath)
    {
        ArrayList files = GetAllFileName(rootPath);  //返回获得的所有文件路径  
        object[] fullFiles = files.ToArray();

        List<string> Namelist = new List<string>();
        foreach (object o in fullFiles)
        {
            Namelist.Add(o.ToString());
        }

        return Namelist;
    }
}
