/*
 * Shows and expires the floating combat text of a battle: damage and heal numbers, result words
 * for dodge, parry, block and counterattack, and the critical-hit number with a short camera
 * shake. The static entry points LoadHurtText, AttackEffect and BaojiEffect create the UI objects
 * and append records to static lists. The Update of a live instance of this component then
 * animates their scale, destroys each one a second after it was made, and runs the shake that
 * SetbaojiEffect starts. Because the lists and the shake state are static, records made from
 * anywhere are handled by whichever instance is updating.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightEffectUpdate : MonoBehaviour 
{
	/// <summary>
	/// Values match the attackresult codes passed to AttackEffect: 1 loads sprite duoshan, 2
	/// zhaojia, 3 gedang and 5 fanji.
	/// </summary>
	private enum AttackResult 
	{
		hit = 0,
		dodge = 1,
		parry = 2,
		blocking = 3,
		critical = 4,
		strikeback = 5
	}
	
	/// <summary>
	/// One result word; strikeback marks a parry that should be followed by a counterattack word.
	/// </summary>
	private struct EffectTextStru
	{
		public EffectTextStru(int id) 
		{
			strikeback = false;
			type = 0;
			textobj = null;
			starttime = 0f;
		}
		public int type;
		public bool strikeback;
		public GameObject textobj;
		public float starttime;
	}
	
	/// <summary>
	/// pos is the key passed to NewFightManager.DestoryHurtTable when the number expires.
	/// </summary>
	private struct HurtTextStru
	{
		public HurtTextStru(int id) 
		{
			textobj = null;
			starttime = 0f;
			pos = 0;
		}
		public int pos;
		public GameObject textobj;
		public float starttime;
	}
	
	
	private static List<EffectTextStru> mEffectTextList = new List<EffectTextStru>();
	private static List<HurtTextStru> mHurrtTextList = new List<HurtTextStru>();
	private static List<GameObject> mEffectObjList = new List<GameObject>();
	/// <summary>
	/// Both lifetimes are 1 second; because they are ints, mShowEffTexttime - 0.7f gives a 0.3
	/// second mark.
	/// </summary>
	private const int mShowEffTexttime = 1;
	private const int mShowHurttime = 1;
	private bool mbShaking;
	/// <summary>
	/// Position of the last parry, where the delayed counterattack word appears.
	/// </summary>
	private static Vector3 mZhaojiaPos = Vector3.zero;
	private static bool mBoji = false;
	private static Camera mCurrcamera = null;
	private static float mStarttime = 0.0f;
	private static Vector3 mCameraSrcPos = Vector3.zero;
	void Update()
	{
		this.EffectTextUpdate();
		HurtTextUpdate();
		BaojiCameraEffect();
	}
	
	/// <summary>
	/// For 0.3 seconds after SetbaojiEffect the camera moves 0.02 in x and y each frame, chosen by
	/// framenum % 9: frames 1-2 go down-left, 3-4 up-left, 5-6 down-right, 7-8 up-right, and 0
	/// stays still, so each full nine-frame cycle returns to the start. When the time runs out, the
	/// saved local position is restored with y forced to 0, and framenum restarts at 1.
	/// </summary>
	private void BaojiCameraEffect()
	{
		if (mBoji)
		{
			float extraAngle = 0.02f;
			float extraAngle2 = 0.02f;
			if (Time.time - mStarttime < 0.3f)
			{
				if (framenum % 9 == 1) mCurrcamera.transform.Translate(-extraAngle, -extraAngle2, 0);	
				if (framenum % 9 == 2) mCurrcamera.transform.Translate(-extraAngle, -extraAngle2, 0);
				else if (framenum % 9 == 3) mCurrcamera.transform.Translate(-extraAngle, extraAngle2, 0);
				else if (framenum % 9 == 4) mCurrcamera.transform.Translate(-extraAngle, extraAngle2, 0);
				else if (framenum % 9 == 5) mCurrcamera.transform.Translate(extraAngle, -extraAngle2, 0);
				else if (framenum % 9 == 6) mCurrcamera.transform.Translate(extraAngle, -extraAngle2, 0);
				else if (framenum % 9 == 7) mCurrcamera.transform.Translate(extraAngle, extraAngle2, 0);
				else if (framenum % 9 == 8) mCurrcamera.transform.Translate(extraAngle, extraAngle2, 0);
				
				framenum++;
			}
			else
			{
				mCameraSrcPos.y = 0;
				mCurrcamera.transform.localPosition = mCameraSrcPos;
				framenum = 1;
				mBoji = false;
			}
		}
	}
	private float scalespeed = 0.2f;
	private int framenum = 1;
	private void EffectTextUpdate()
	{
		if (mEffectTextList.Count == 0) return;
		for(int i = 0; i<mEffectTextList.Count;i++)
		{
			// List entries are structs, so itemdata is a copy; changes must be written back
			// through the indexer, as the strikeback branch does.
			EffectTextStru itemdata = mEffectTextList[i];
			if(itemdata.textobj!=null)
			{
				//开始缩放效果
				if(itemdata.type==(int)AttackResult.dodge)
				{
					// Dodge and parry text shrink by 0.2 per frame while wider than 1, and z also
					// drops by 1 each frame. A parry loaded at scale 3 reaches 1 after about ten
					// frames, while dodge loads at scale 1 and never shrinks.
					if(itemdata.textobj.transform.localScale.x>1f)
					{
						itemdata.textobj.transform.localScale-= new Vector3(scalespeed,scalespeed,1f);	
					}
				}
				else if(itemdata.type == (int)AttackResult.parry)
				{
					if(itemdata.textobj.transform.localScale.x>1f)
					{
						itemdata.textobj.transform.localScale-= new Vector3(scalespeed,scalespeed,1f);	
					}
				}
				else if(itemdata.type == (int)AttackResult.strikeback)
				{
					// The counterattack word loads at 0.3 and grows by 0.2 per frame until x
					// reaches 1.2: 0.3, 0.5, 0.7, 0.9, 1.1, 1.3, which is five steps.
					if(itemdata.textobj.transform.localScale.x<1.2f)
					{
						itemdata.textobj.transform.localScale+= new Vector3(scalespeed,scalespeed,1f);	
					}
				}
			}
			//消除效果时间
			if(Time.time-itemdata.starttime>=mShowEffTexttime)
			{
				Destroy(itemdata.textobj);
				mEffectTextList.Remove(itemdata);
			}
			else if(Time.time-itemdata.starttime>=mShowEffTexttime - 0.7f && itemdata.strikeback)
			{
				AttackEffect(5, mZhaojiaPos);
				itemdata.strikeback = false;
				mEffectTextList[i] = itemdata;	
			}
		}
	}
	
	private void HurtTextUpdate()
	{
		if (mHurrtTextList.Count == 0) return;
		string text = string.Empty;
		for(int i = 0; i<mHurrtTextList.Count;i++)
		{
			HurtTextStru itemdata = mHurrtTextList[i];
			// Each expiry also tells NewFightManager to drop the entry for this record's key.
			if(Time.time-itemdata.starttime>=mShowHurttime)
			{
				Destroy(itemdata.textobj);
				mHurrtTextList.Remove(itemdata);
				NewFightManager.getInstance().DestoryHurtTable(itemdata.pos);
			}
		}
	}
	/// <summary>
	/// Spawns the Effect_Attack resource at pos. The object goes into mEffectObjList, not into the
	/// timed lists.
	/// </summary>
	public static void LoadHurtEffect(int hurt, Vector3 pos)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("Effect_Attack"),Vector3.zero,Quaternion.identity);
		obj.transform.localScale = new Vector3(1,1,-14);
		obj.transform.position = pos;
		mEffectObjList.Add(obj);
	}
	
	public static GameObject LoadHurtText(int hurt, Vector3 pos, int type = 0, int leftOrRight = 0, int battackpos = 0)
	{
		// A zero value shows nothing and returns null.
		if (hurt == 0) return null;
		GameObject tempobj = UIManager.AddUIPrefabObj("Anchor_Center", "AdText_Hurt");
		if(tempobj)
		{
			Transform temptext = tempobj.transform.FindChild("Label");
			string text = string.Empty;
			// Positive values get a plus sign and font zdsz1; negative values keep their own minus
			// sign and use zdsz2. Both give UINumAnim the direction leftOrRight.
			if (hurt > 0)
			{
				text = "+" + hurt;
				UIManager.ChangeLabelFont(temptext.GetComponent<UILabel>(), "zdsz1");
				UINumAnim uiAnim = temptext.gameObject.AddComponent<UINumAnim>();
				uiAnim.setDirection(leftOrRight);
			}
			else
			{
				text = string.Empty + hurt;
				UIManager.ChangeLabelFont(temptext.GetComponent<UILabel>(), "zdsz2");
				UINumAnim uiAnim = temptext.gameObject.AddComponent<UINumAnim>();
				uiAnim.setDirection(leftOrRight);
			}
			temptext.GetComponent<UILabel>().text = text;

			pos.y += 0.2f;
			// Type 0 forces z to -30; other types keep the caller's z.
			if (type == 0) pos.z = -30;
			tempobj.transform.position = pos;


			if(type == 1)
			{
				// Type 1 records use slot 999, so with leftOrRight 1 the key is 1 * 10 + 999 =
				// 1009. Otherwise, for example, leftOrRight 1 and battackpos 3 give 13.
				battackpos = 999;
			}

			HurtTextStru itemdata;
			itemdata.starttime = Time.time;
			itemdata.textobj = tempobj;

			itemdata.pos = leftOrRight * 10 + battackpos;//左右，选择方，
			mHurrtTextList.Add(itemdata);
		}
		return tempobj;
	}
	/// <summary>
	/// Destroys all pending words and numbers at once and empties both lists; the camera shake
	/// state is left as it is.
	/// </summary>
	public static void  DestroyFightEffect()
	{
		for(int i = 0; i<mEffectTextList.Count;i++)
		{
			EffectTextStru itemdata = mEffectTextList[i];
			Destroy(itemdata.textobj);
		}
		mEffectTextList.Clear();
		for(int i = 0; i<mHurrtTextList.Count;i++)
		{
			HurtTextStru itemdata = mHurrtTextList[i];
			GameObject obj = itemdata.textobj;
			Destroy(obj);
		}
		mHurrtTextList.Clear();
	}
	
	/// <summary>
	/// The crit number is timed like the other result words, but its type, critical, gets no scale
	/// animation in EffectTextUpdate. It also starts the camera shake.
	/// </summary>
	public static void BaojiEffect(int hurt1, Vector3 attackpos, bool fanji=false, int leftOrRight=0)
	{
		GameObject tempobj = null;
		EffectTextStru effectdata = new EffectTextStru();
		
		tempobj = LoadEffectText("baoji", attackpos, 1, hurt1);
		UINumAnim uiAnim = tempobj.gameObject.AddComponent<UINumAnim>();
		uiAnim.setEffectType(1);
		uiAnim.setDirection(leftOrRight);

		
		effectdata.starttime = Time.time;
		effectdata.textobj = tempobj;
		effectdata.type = (int)AttackResult.critical;
		mEffectTextList.Add(effectdata);
		
		SetbaojiEffect();//调用暴击后的摄像机效果
	}
	public static void AttackEffect(int attackresult, Vector3 attackpos, bool fanji = false)
	{
		GameObject tempobj = null;
		EffectTextStru effectdata = new EffectTextStru();
		// Codes 0 and 4 load no object but still add a record that expires after 1 second. Code 2
		// with fanji set loads nothing now and relies on the strikeback record.
		switch(attackresult)
		{
		
		case 0:
			break;
		case 1:
			
			tempobj = LoadEffectText("duoshan", attackpos, 1);
			break;
		case 2:
			if(!fanji) tempobj = LoadEffectText("zhaojia", attackpos, 2);
			mZhaojiaPos = attackpos;
			effectdata.strikeback = fanji;
			
			break;
		case 3:
			
			tempobj = LoadEffectText("gedang", attackpos, 1);
			break;
		case 4:
			
			break;
		case 5:
			
			tempobj = LoadEffectText("fanji", attackpos ,3);
			break;
		}
		effectdata.starttime = Time.time;
		effectdata.textobj = tempobj;
		effectdata.type = attackresult;
		mEffectTextList.Add(effectdata);
	}
	
	private static GameObject LoadEffectText(string spritename,Vector3 spritepos,int type,int hurt = 0)
	{
		// Crit path: positive hurt is shown with a minus sign in font bjz2, anything else as it is
		// in bjz1, raised 0.3 and placed at z -18.
		if (spritename == "baoji")
		{
			GameObject baojiTextObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BaojiText");
			spritepos += Vector3.up * 0.3f;
			spritepos.z = -18;
			baojiTextObj.transform.position = spritepos;
			UILabel label = baojiTextObj.transform.FindChild("Label").GetComponent<UILabel>();
			string text = string.Empty;
			if (hurt > 0)
			{
				text = "-" + hurt;
				UIManager.ChangeLabelFont(label, "bjz2");
			}
			else
			{
				text = string.Empty + hurt;
				UIManager.ChangeLabelFont(label, "bjz1");
			}
			label.text = text;
			return baojiTextObj;
		}
		GameObject tempobj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_AttackText");
		if(tempobj)
		{
			Transform tempBackground = tempobj.transform.FindChild("EffectBackground");
			if (tempBackground != null)
			{
				UIAtlas temp = tempBackground.GetComponent<UISlicedSprite>().atlas;
				tempBackground.GetComponent<UISlicedSprite>().spriteName = spritename;
			}
	
			// Type sets the starting scale used by EffectTextUpdate: 1 gives 1, 2 gives 3, 3 gives
			// 0.3, and any other value keeps the prefab scale.
			if(type==1)
			{
				tempobj.transform.localScale = new Vector3(1,1,1);
			}
			else if(type == 2)
			{
				tempobj.transform.localScale = new Vector3(3,3,1);
			}
			else if (type == 3)
			{
				tempobj.transform.localScale = new Vector3(0.3f, 0.3f, 1);
			}
			spritepos.y+=0.3f;
			spritepos.z = -18;
			tempobj.transform.position = spritepos;
		}
		return tempobj;
	}
	
	
	public static void SetbaojiEffect() 
	{
		
		// Looks up the object named Camera on each call and saves its local position for the
		// restore in BaojiCameraEffect. Calling again restarts the 0.3 second window.
		GameObject camera =  GameObject.Find("Camera");
		mCurrcamera = camera.GetComponent<Camera>().camera;
		mStarttime = Time.time;
		mCameraSrcPos = mCurrcamera.transform.localPosition;
		
		mBoji = true;

	}
}
