/*
 * Static controller for the meditation panel, called from Button_Meditation and
 * MeditationButState. StartMeditation does nothing during a fight; state 0 starts the panel's hide
 * animation, while a nonzero state either creates the panel for the given duration or, once it
 * exists, updates the accumulated experience label and floats the gain since the last update above
 * the role. Since Unity treats a destroyed object as null, GetIfMeditation turns false once the
 * panel has slid out and destroyed itself.
 */
using System;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public class MeditationManager : MonoBehaviour {
	private static GameObject mShowObj = null;
	/// <summary>
	/// Experience total at the last shown update, used to compute the floating gain.
	/// </summary>
	private static int mTotalexp = 0;
	public static void StartMeditation(int state,int time = 0,int exp = 0)
	{
		if(GlobalObject.gbStartFight==true)return;
		if(mShowObj)
		{
			if(state!=0)
			{
				UILabel[] mlabel = mShowObj.GetComponentsInChildren<UILabel>();	
				for(var i=0; i<mlabel.Length; i++){
					if(mlabel[i])
					{
						if(mlabel[i].name == "Meditationexp")
						{
							mlabel[i].text = "累计获得   " + Convert.ToString(exp) + "经验";
						}
					}
				}
				// exp is cumulative: 100 then 120 floats 20; mTotalexp moves only when the main
				// role exists, so a skipped gain is folded into the next one.
				if(exp!=0)
				{
					var roleobj = RoleManager.getInstance().GetMainRoleObj();
					if(roleobj)
					{
						var rolepos = RoleManager.getInstance().GetMainRoleObj().transform.localPosition;
						rolepos.z = 0;
						FightEffectUpdate.LoadHurtText(exp-mTotalexp,rolepos,1,0,0);
						mTotalexp = exp;
					}
				}
			}
			else
			{
				// State 0 only starts the hide animation; mShowObj stays set until the panel
				// destroys itself.
				mShowObj.GetComponent<MeditationUpdate>().CloseMeditationUI();
			}
		}
		else if(state!=0)
		{
			LoadMeditationUI(time);
		}
	}
	
	private static void LoadMeditationUI(int time)
	{
		mShowObj = UIManager.AddUIPrefabObj("Anchor_BottomRight","AdUI_NewMeditation");
		if(mShowObj)
		{
            // Android uses a different offset from the bottom-right anchor.
            if (ControlPlatform.Plat_Android)
            {
                mShowObj.transform.localPosition = new Vector3(130, -165, GlobalObject.gJJCUIPos);
            }
            else
            {
			    mShowObj.transform.localPosition = new Vector3(260,-260,GlobalObject.gJJCUIPos);
            }
            UILabel[] mlabel = mShowObj.GetComponentsInChildren<UILabel>();
            for (var i = 0; i < mlabel.Length; i++)
            {
                if (mlabel[i])
                {
                    if (mlabel[i].name == "Meditationexp")
                    {
                        // Initial label texts; MeditationUpdate overwrites the time label every
                        // frame.
                        mlabel[i].text = "累计获得   0经验";
                    }
                    else if (mlabel[i].name == "Meditationtime")
                    {
                        mlabel[i].text = "练功剩余时间 6:00:00";
                    }
                }
            }
            // Points the stop button's message target at "Button_Mediation"; when the button is
            // absent it is left unwired.
            GameObject Go = GameObject.Find("Button_MeditionClose");
            if (Go)
            {
                //设置停止练功按钮事件
                Go.GetComponent<UIButtonMessage>().target = GameObject.Find("Button_Mediation");
            }
			mShowObj.GetComponent<MeditationUpdate>().sumtime = time;
			// The total restarts at 0 so the first experience update floats its full amount.
			mTotalexp = 0;
		}
	}
	
	public static void CloseMeditationState()
	{
		if(mShowObj==null)return;
		mShowObj.GetComponent<MeditationUpdate>().CloseMeditationUI();
	}
	
	public static bool GetIfMeditation()
	{
		return (mShowObj!=null)?true:false;
	}
	
	public static void MeditationButState()
	{
		// Unlike Button_Meditation, this looks for "AdUI_NewMeditation" and, when starting, stops
		// the role instead of refusing while it moves.
		if(GameObject.Find("AdUI_NewMeditation"))
		{
			StartMeditation(0);
			SocketSend.SendDataToServer("d%d",(int)Protocol.C2S_MeditationRespond,0);
			RoleManager.getInstance().ChangeMainRoleAin("wait");
		}
		else
		{
			GameObject tmproleobj = RoleManager.getInstance().GetMainRoleObj();
			tmproleobj.GetComponent<RoleUpdate>().StopRoleMove();
			SocketSend.SendDataToServer("d%d",(int)Protocol.C2S_MeditationRespond,1);
		}
	}
}
