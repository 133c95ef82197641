/*
 * Keeps the top-bar buttons in a table keyed by name and places them on a grid of up to four
 * columns, 70 units apart, stepping left and down from (-130, -10). LoadPos places and records an
 * object, and DestroyPos removes one and repacks the rest. ShowEffect adds or removes a child
 * named Effect, and ClearAllPos destroys everything. Callers share one instance through
 * getInstance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TopPosManager :MonoBehaviour
{
	
	private static TopPosManager topPosMgr = new TopPosManager();
	private Hashtable mTopPostable = new Hashtable();

	private int initposX = -130;
	private int initposY = -10;
	private int spaceposX = 70;
	private int spaceposY = 70;
	private int maxpos = 4;

	public static TopPosManager getInstance()
	{
		return topPosMgr;
	}

	//加载界面位置信息
	public void LoadPos(GameObject topObj)
	{
		int cout = mTopPostable.Count;

		if(cout >= 25)
		{
			return ;
		}
		// Example: slot 0 gives (-100, -10) because the first row is shifted right by 30, and slot
		// 5 gives (-200, -80). Once there are 25 entries, nothing more is placed.
		int cposx = initposX - (int)(cout%maxpos) * spaceposX + (cout < 4 ? 30 : 0);
		int cposy = initposY - (int)(cout/maxpos) * spaceposY;
		topObj.transform.localPosition = new Vector3(cposx, cposy, -1800);
		
		mTopPostable[topObj.name] = topObj;
	}

	//判断该界面对象是否存在
	public bool JudgeObjExist(string wndname)
	{
		// The table holds plain objects, so this is a reference check: an entry whose GameObject
		// was destroyed elsewhere still counts until it is removed.
		if(mTopPostable[wndname] != null)
		{
			return true;
		}
		return false;
	}

	//动态创建或销毁显示界面的特效
	public void ShowEffect(string wndname , bool show)
	{
		if(mTopPostable[wndname] != null)
		{		
			GameObject topWndObj = (GameObject)mTopPostable[wndname];
			if(topWndObj)
			{
				if(show == true)
				{
					Transform effTran = topWndObj.transform.FindChild("Effect");
					if(!effTran)
					{
						//闪烁效果
						GameObject effObj = FightSkillManager.getInstance().LoadEffectRes(""+9000014, topWndObj.transform.localPosition, 1);
						if(effObj != null)
						{
							effObj.transform.parent = topWndObj.transform;
							effObj.transform.position = topWndObj.transform.position;
							effObj.transform.localPosition = new Vector3(-440f , -120f , 210f);
							effObj.name = "Effect";
						}
					}
				}
				else
				{
					Transform effTran = topWndObj.transform.FindChild("Effect");
					if(effTran)
					{
						Destroy(effTran.gameObject);
					}
				}
			}
		}
	}

	//销毁界面位置信息
	public void DestroyPos(string wndname)
	{
		if(mTopPostable[wndname] != null)
		{
			//进行数据的删除
			GameObject destroyObj = (GameObject)mTopPostable[wndname];
			mTopPostable.Remove(wndname);
			Destroy(destroyObj);		
		}
		
		//重新进行排序
		int count = 0;
		// Slots are handed out again in Hashtable enumeration order, which need not match the
		// order the objects were added.
		foreach(DictionaryEntry items in mTopPostable)
		{
			GameObject rememberObj = (GameObject)items.Value;
			
			int cposx = initposX - ((int)(count) % maxpos) * spaceposX + (count < 4 ? 30 : 0);
			int cposy = initposY - (int) (count / maxpos) * spaceposY;
			(rememberObj).transform.localPosition = new Vector3(cposx, cposy, -1000);
			count++;
		}
	}
	
	public void ClearAllPos()
	{
		foreach(DictionaryEntry items in mTopPostable)
		{
			Destroy((GameObject)items.Value);
		}
		mTopPostable.Clear();
	}
}
