/*
 * Keeps two tables: icon rows keyed by icon id, loaded one row at a time from header and value
 * arrays, and a cache of UIAtlas objects keyed by atlas name. SetAtlasIcon uses idtype to choose
 * which source fills in the atlas and sprite names for the requested size. It then fetches or
 * creates the named atlas through GetResAtlasObj and assigns both to the sprite.
 */
using UnityEngine;
using System.Collections;

//图集管理: 头像图集表(atlas.txt, 按图标id)和按名字取图集
public class AtlasManager
{
	/// <summary>
	/// One row per icon id, holding an atlas name and a sprite name for each of the four sizes 70,
	/// 80, 200 and 322.
	/// </summary>
	public struct AtlasStru
	{
		public int id;
		public string atlas_70;
		public string icon_70;
		public string atlas_80;
		public string icon_80;
		public string atlas_200;
		public string icon_200;
		public string atlas_322;
		public string icon_322;
	}
	private Hashtable mAtlasTable = new Hashtable();
	private Hashtable mResAtlasTable = new Hashtable();		//key:图集名 value:UIAtlas

	private static AtlasManager atlasMgr = new AtlasManager();
	public static AtlasManager getInstance()
	{
		return atlasMgr;
	}

	public void LoadAtlasDataFromtxt(string[] headstr, string[] itemstr)
	{
		AtlasStru stru = new AtlasStru();
		for (int i = 0; i < headstr.Length; i++)
		{
			// A row shorter than the header leaves its remaining fields at their defaults; columns
			// not listed here are ignored.
			if (i >= itemstr.Length)
				break;
			switch (headstr[i])
			{
				case "id": stru.id = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "atlas_70": stru.atlas_70 = itemstr[i]; break;
				case "icon_70": stru.icon_70 = itemstr[i]; break;
				case "atlas_80": stru.atlas_80 = itemstr[i]; break;
				case "icon_80": stru.icon_80 = itemstr[i]; break;
				case "atlas_200": stru.atlas_200 = itemstr[i]; break;
				case "icon_200": stru.icon_200 = itemstr[i]; break;
				case "atlas_322": stru.atlas_322 = itemstr[i]; break;
				case "icon_322": stru.icon_322 = itemstr[i]; break;
			}
		}
		// A later row with the same id replaces the earlier one.
		mAtlasTable[stru.id] = stru;
	}

	public AtlasStru GetAtlasStru(int id)
	{
		AtlasStru stru = new AtlasStru();
		// A missing id gives a default struct with id 0 and null names.
		if (mAtlasTable[id] != null)
		{
			stru = (AtlasStru)mAtlasTable[id];
		}
		return stru;
	}

	//type:1为70 2为80 3为200 4为322
	void GetAtlasName(int id, int type, ref string atlasname, ref string iconname)
	{
		AtlasStru stru = GetAtlasStru(id);
		// Any other type leaves both ref arguments unchanged, so the caller's defaults stand.
		switch (type)
		{
			case 1: atlasname = stru.atlas_70; iconname = stru.icon_70; break;
			case 2: atlasname = stru.atlas_80; iconname = stru.icon_80; break;
			case 3: atlasname = stru.atlas_200; iconname = stru.icon_200; break;
			case 4: atlasname = stru.atlas_322; iconname = stru.icon_322; break;
		}
	}

	//按名字取图集, 美术资源为空, 每个名字一个占位图集
	public UIAtlas GetResAtlasObj(string atlasname)
	{
		// Hashtable keys cannot be null, so a null name is mapped to the empty string before the
		// lookup and the insert.
		atlasname = atlasname ?? string.Empty;		//表里没填图集名
		UIAtlas atlas = (UIAtlas)mResAtlasTable[atlasname];
		if (atlas == null)
		{
			// Each distinct name gets one inactive GameObject that survives scene loads; later
			// calls return the cached atlas.
			GameObject atlasobj = new GameObject(atlasname);
			atlas = atlasobj.AddComponent<UIAtlas>();
			atlasobj.SetActive(false);
			GameObject.DontDestroyOnLoad(atlasobj);
			mResAtlasTable[atlasname] = atlas;
		}
		return atlas;
	}

	//设置头像 type:图集尺寸(同上)  idtype:0主角(职业*10+性别) 1图标id 2怪物 3伙伴
	public void SetAtlasIcon(Transform icontrans, int id, int type, int idtype = 0)
	{
		string atlasname = string.Empty;
		// These defaults remain when idtype matches none of the cases.
		string iconname = "Null";
		switch (idtype)
		{
			case 0: RoleManager.getInstance().GetAtlasName(id, type, ref atlasname, ref iconname); break;
			case 1: GetAtlasName(id, type, ref atlasname, ref iconname); break;
			case 2: MonsterManager.getInstatce().GetAtlasName(id, type, ref atlasname, ref iconname); break;
			case 3: PartnerManager.GetAtlasName(id, type, ref atlasname, ref iconname); break;
		}
		UISprite sprite = icontrans.GetComponent<UISprite>();
		sprite.atlas = GetResAtlasObj(atlasname);
		sprite.spriteName = iconname;
	}

	//装备格图标: 有装备显示装备图标, 没有显示底图bgicon
	public void ModifyZbIcon(Transform icontrans, int equipid, string bgicon)
	{
		// An equipid of 0 marks an empty slot, which shows bgicon instead.
		icontrans.GetComponent<UISprite>().spriteName = equipid != 0 ? IconManager.getInstance().GetbagIconName(equipid) : bgicon;
	}
}
