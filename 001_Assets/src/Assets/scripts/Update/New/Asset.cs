/*
 * Holds one entry of the update manifest: file name, source, modification date and load state,
 * with an optional nested list of assets. The constructor makes TYPE_GAMEOBJECT the default type.
 */
using System.Collections.Generic;

public class Asset
{
    public byte Type{get;set;}                          //文件类型

    public const byte TYPE_JSON = 1;
    public const byte TYPE_GAMEOBJECT = 2;
    public const byte TYPE_TEXTURE = 3;

    public string Name { get; set; }            //文件名称
    public string Source{ get; set; }           //文件的游戏源

    /// <summary>
    /// Compared as a plain string with the locally recorded date to decide whether the file is
    /// fetched again.
    /// </summary>
    public string Date { get; set;}             //文件的修改时间
    public bool isLoadFinished { get; set; }    //文件是否加载完毕
    public UnityEngine.WWW www { get; set; }           //加载的内容
    public UnityEngine.GameObject gameObject {get; set;}        //加载的游戏内容

    //对象组列表
    public List<Asset> AssetList { get; set; }

    public Asset()
    {
        Type = TYPE_GAMEOBJECT;
    }
}
