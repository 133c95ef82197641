/*
 * Unpacks the given file into LoadingManager's resource save path, with a slash appended, through
 * the UnZipManager singleton.
 */
using UnityEngine;

/// <summary>
/// 更新包解压: ifUnPack为真时下载的是整包(zip), 下载完后逐个解压到资源存储路径
/// </summary>
public class ZipManager
{
    public bool ifUnPack = false;

    private static ZipManager zipMgr = new ZipManager();
    public static ZipManager getInstance()
    {
        return zipMgr;
    }

    public void UnPackZip(string filename)
    {
        UnZipManager.getInstance().UnZip(LoadingManager.getInstance().GetSaveResPath() + "/", filename);
    }
}
