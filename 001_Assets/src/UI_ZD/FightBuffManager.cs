/*
 * Tracks the buff visuals shown on fighters during a battle: a particle effect and a small icon
 * for each buff, each kept in its own two-level Hashtable keyed first by side and slot (10 *
 * attack + pos) and then by buff id. PlayBuffEffect loads the effect and then calls AddBufferIcon,
 * and both replace any earlier object for the same buff on that fighter. The removal methods
 * destroy the GameObjects and drop the entries, either one buff at a time or a whole slot at once.
 * Icons are parented to the fighter and spread sideways by how many icons that fighter already
 * carries.
 */
using UnityEngine;
using System.Collections;

public class FightBuffManager : MonoBehaviour 
{
	/** 一个角色最多展示的BUFF数 */
	private const int maxShowNum = 5;
	/// <summary>
	/// getInstance returns this one static object, so every caller works on the same two tables.
	/// </summary>
	private static FightBuffManager buffMgr = new FightBuffManager();

	/** 战斗中角色身上BUFF对象(HashTable<"按照攻守方位置编号"+位置(0~4),HashTable>1,HashTable<当前BUFFid,BuffStru>2)*/
	Hashtable mBufferEffectTable = new Hashtable();  
	/// <summary>
	/// Same layout as mBufferEffectTable, but the stored BuffStru holds the icon GameObject and the
	/// icon id from the buff data instead of the buff id.
	/// </summary>
	Hashtable mBufferIconTable = new Hashtable();

	public static FightBuffManager getInstance()
	{
		return buffMgr;
	}
	
	public void UpdateBuffIcon()
	{
		if(!GlobalObject.gbStartFight) return;
	}
	
	/// <summary>
	/// Nothing happens if the fighter object is missing. When it exists, the icon is added even if
	/// the buff has no effect id or the effect fails to load.
	/// </summary>
	public void PlayBuffEffect(int attack, int pos, int buffid)
	{
		GameObject attackobj = NewFightManager.getInstance().GetFightObj(attack, pos);
		if (attackobj)
		{
			int effId = 0;
			int bouttype = 0;
			BufferManager.getInstance().GetBuffEffectId(buffid, ref effId, ref bouttype);
			if (effId != 0)
			{
				GameObject tempEff = FightSkillManager.getInstance().LoadEffectRes((effId + string.Empty), attackobj.transform.localPosition, 1);
				if (tempEff != null)
				{
					//~下面一行是把特效，设置为对象的子物体
					tempEff.transform.parent = attackobj.transform;
					BuffStru buff;
					buff.stateobj = attackobj;
					buff.iconobj = tempEff;
					buff.attack = attack;
					buff.pos = pos;
					buff.iconid = buffid;
					// Slot key, for example attack 1 and pos 3 give 13; keys stay distinct while
					// pos is below 10.
					int BuffEffId = 10 * attack + pos;
					//~Hashtable
					Hashtable bufflist = new Hashtable();
					if (mBufferEffectTable[BuffEffId] != null)
					{
						bufflist = (Hashtable)mBufferEffectTable[BuffEffId];
						// A second effect for the same buff on the same fighter destroys the old
						// object before the entry is overwritten, so only one copy is kept.
						if (bufflist[buffid] != null)
						{
							Destroy(((BuffStru)bufflist[buffid]).iconobj);
						}
					}
					bufflist[buffid] = buff;
					// Writing the inner table back also creates the slot entry the first time this
					// fighter gets a buff.
					mBufferEffectTable[BuffEffId] = bufflist;
				}
			}
			AddBufferIcon(attack, pos, attackobj, buffid);
		}
	}
	
	public void DestoryBuffEffect(int attack, int pos, int buffid)
	{
		DestoryBuffer(attack, pos, buffid);
		DestroyIcon(attack, pos, buffid);
	}
	
	private void AddBufferIcon(int attack, int pos, GameObject attackobj, int buffid = 0)
	{	
		//~根据buffid，得到buff的icon数据
		int iconid = BufferManager.getInstance().GetBuffDataStru(buffid).iconid;
		// A buff whose data has icon id 0 gets no icon at all.
		if (iconid == 0) return;

		GameObject bufficon = UIManager.AddSinglePrefabObj("Anchor_Center", "AdBuff_Icon");	
		if (bufficon != null)
		{
			string spritestr = IconManager.getInstance().GetBuff40YuanIcon(iconid);

			bufficon.GetComponentInChildren<UISprite>().spriteName = spritestr;
			bufficon.name = "buff_" + buffid;		
			// The vertical offset comes from the sprite of whoever stands in the slot: the own
			// side (attack 0) reads the player's partner lineup, team type 3 reads the lineup of
			// fight object 1, and anything else looks up the monster for this team type and slot.
			int type = NewFightManager.getInstance().GetCurrTeamType();
			int petid = 0;
			if (attack == 0)
			{
				int lineid = PartnerManager.GetLineupPosid(pos, GlobalObject.gMySelfId);

				//~第几位的伙伴的iconid
				petid = PartnerManager.GetPartnerIconId(lineid);
			}
			else if (type == 3)
			{
				int tempLineObjid = NewFightManager.getInstance().GetFightObjId(1);
				int tempPartnerObjid = PartnerManager.GetLineupPosid(pos, tempLineObjid);
				petid = PartnerManager.GetPartnerIconId(tempPartnerObjid);
			}
			else
			{
				petid = MonsterManager.getInstatce().GetMoserIDByPos(type, pos);
			}
			
			// This is called before the new entry is stored, so the spread uses the count of icons
			// already on this fighter.
			bufficon.transform.position = GetIconPos(attack, pos, attackobj.transform.position, petid);
			
			BuffStru buff;
			int BuffIconId = 10 * attack + pos;
			Hashtable bufflist = new Hashtable();
			if (mBufferIconTable[BuffIconId] != null)
			{
				bufflist = (Hashtable)mBufferIconTable[BuffIconId];
				
				// Replacing an icon for the same buff destroys the old object, but the count used
				// above still included it.
				if (bufflist[buffid] != null)
				{
					buff = (BuffStru)bufflist[buffid];
					Destroy(buff.iconobj);
				}
			}

			//设置父亲
			bufficon.transform.parent = attackobj.transform;

			buff.stateobj = attackobj;
			buff.iconobj = bufficon;
			buff.attack = attack;
			buff.pos = pos;
			// Unlike the effect table, iconid here is the icon id from the buff data.
			buff.iconid = iconid;

			bufflist[buffid] = buff;
			mBufferIconTable[BuffIconId] = bufflist;
		}
	}
	
	/// <summary>
	/// Gets the icon position.
	/// </summary>
	/// <returns>The icon position.</returns>
	/// <param name="attack">Attack.攻守方</param>
	/// <param name="pos">Position.选择的目标</param>
	/// <param name="srcpos">Srcpos.攻守方的世界坐标</param>
	private Vector3 GetIconPos(int attack, int pos, Vector3 srcpos, int iconid)
	{
		// Lifts the icon 0.17 above the sprite height, then shifts x by icon count: 0 stays
		// centred, 1 goes 0.18 left, 2 goes 0.18 right, 3 goes 0.36 left, 4 goes 0.36 right, and
		// any other count stays centred.
		float height = MySpriteManager.getInstance().GetSpriteHeight(iconid);
		srcpos.y += (height + 0.17f);
		int num = GetIconNum(attack, pos);
		switch (num)
		{
			case 1: srcpos.x -= 0.18f; break;
			case 2: srcpos.x += 0.18f; break;
			case 3: srcpos.x -= 0.36f; break;
			case 4: srcpos.x += 0.36f; break;
		}
		return srcpos;
	}
	
	/// <summary>
	/// Icon数量
	/// </summary>
	/// <returns>The icon number.</returns>
	/// <param name="attack">Attack. 选择的目标，指的是（用来放技能的攻击火守）</param>
	/// <param name="pos">Position.区分是哪个角色，被选中的位置</param>
	private int GetIconNum(int attack, int pos)
	{
		int num = 0;

		// 编号是10位，表示buff选择目标，个位表示角色位置
		int BuffIconId = 10 * attack + pos;
		// A slot that has never had an icon returns 0.
		if (mBufferIconTable[BuffIconId] != null)
		{
			Hashtable bufflist = (Hashtable)(mBufferIconTable[BuffIconId]);
			num = bufflist.Count;
		}
		return num;
	}
	
	/// <summary>
	/// The key looked up in the inner table is the buff id that AddBufferIcon stored under, which
	/// is what DestoryBuffEffect passes.
	/// </summary>
	public void DestroyIcon(int attack, int pos, int iconid) 
	{
		int BuffIconId = 10 * attack + pos;
		if (mBufferIconTable[BuffIconId] != null)
		{
			Hashtable bufflist = (Hashtable)mBufferIconTable[BuffIconId];
			if (bufflist[iconid] != null)
			{
				Destroy(((BuffStru)bufflist[iconid]).iconobj);
				bufflist.Remove(iconid);
				mBufferIconTable[BuffIconId] = bufflist;
			}
		}
	}

	//~摧毁buffer
	public void DestoryBuffer(int attack, int pos, int buffid)
	{
		// When the slot or buff is absent the table is left alone, but the asset unload and
		// collection below still run.
		int BuffEffId = 10 * attack + pos;
		if (mBufferEffectTable[BuffEffId] != null)
		{
			Hashtable bufflist = (Hashtable)mBufferEffectTable[BuffEffId];
			if (bufflist[buffid] != null)
			{
				Destroy(((BuffStru)bufflist[buffid]).iconobj);
				bufflist.Remove(buffid);
				mBufferEffectTable[BuffEffId] = bufflist;
			}
		}
		//因为加了buff之后，每一步内存都有少許上升
		Resources.UnloadUnusedAssets();

		System.GC.Collect();
	}

	//~回收图标对象
	public void DestroyIconBypos(int attack, int pos)
	{
		// Drops every icon on one fighter along with the whole slot entry, then unloads assets and
		// collects, as DestoryBuffer does.
		int BuffIconId = 10 * attack + pos;
		if (mBufferIconTable[BuffIconId] != null)
		{
			Hashtable bufflist = (Hashtable)mBufferIconTable[BuffIconId];
			foreach (DictionaryEntry b in bufflist)
			{
				BuffStru buff = (BuffStru)b.Value;
				Destroy(buff.iconobj);
			}
			mBufferIconTable.Remove(BuffIconId);
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	//~回收技能特效
	public void DestroyBufferBypos(int attack, int pos)
	{
		// Same as DestroyIconBypos, but for the effect table.
		int BuffEffId = 10 * attack + pos;
		if (mBufferEffectTable[BuffEffId] != null)
		{
			Hashtable bufflist = (Hashtable)mBufferEffectTable[BuffEffId];
			foreach (DictionaryEntry b in bufflist)
			{
				BuffStru buff = (BuffStru)b.Value;
				Destroy(buff.iconobj);
			}
			mBufferEffectTable.Remove(BuffEffId);
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void ClearAllBuffIcon()
	{
		// Only the icon table is emptied here; effects stay in mBufferEffectTable until
		// DestoryBuffer or DestroyBufferBypos removes them.
		foreach (DictionaryEntry e in mBufferIconTable)
		{
			Hashtable bufflist = (Hashtable)e.Value;
			foreach (DictionaryEntry b in bufflist)
			{
				BuffStru buff = (BuffStru)b.Value;
				Destroy(buff.iconobj);
			}
		}
		mBufferIconTable.Clear();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// One tracked visual. The same struct serves both tables, with iconobj holding the effect in
	/// one table and the icon in the other.
	/// </summary>
	private struct BuffStru
	{
		public int attack; // 攻守，攻守区分
		public int pos; //多值，具体哪一个角色
		public int iconid; // icon编号
		public GameObject stateobj; // 带有buff的角色对象
		public GameObject iconobj; // 图标或特效对象
	}
}
