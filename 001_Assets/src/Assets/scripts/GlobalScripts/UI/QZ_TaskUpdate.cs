/*
 * Awake caches the child widgets, and setInfo must come after it to store the skill, partner and
 * equip state and fill the icon, name, description and anger text. BtnEvent sends message 585 for
 * that partner.
 */
using UnityEngine;

public class StTipsUpdate : AllWndEvent {
	private int pos;
	private int partnerid;
	private int stid;
	private bool isEquip;

	private UILabel info;
	private UILabel name;
	private UILabel nuqi;
	private UISprite icon;
	private UISprite btn;

	private void Awake() {
		// Each child path must exist under this object; otherwise the GetComponent call on a null
		// transform throws.
		btn = this.transform.FindChild("Button_ZB/Background").GetComponent<UISprite>();
		info = this.transform.FindChild("shuxing/prop").GetComponent<UILabel>();
		icon = this.transform.FindChild("Icon/IconBack").GetComponent<UISprite>();
		name = this.transform.FindChild("Name").GetComponent<UILabel>();
		nuqi = this.transform.FindChild("shuxing/shoujia").GetComponent<UILabel>();
	}

	public void setInfo(int stid, int partnerid, int pos, bool isEquip) {
		this.pos = pos;
		this.partnerid = partnerid;
		this.stid = stid;
		this.isEquip = isEquip;

		icon.spriteName = IconManager.getInstance().getStIconName(stid);
		info.text = FightSkillManager.getInstance().GetSkillDesc(stid);
		btn.spriteName = isEquip ? "B_title_xiex" : "B_title_zb";
		name.text = FightSkillManager.getInstance().GetSkillNmae(stid);
		nuqi.text = "需要怒气:" + FightSkillManager.getInstance().getStMinAnger(stid);
	}

	private void BtnEvent() {
		// The third value is always 0, and the last value is stid only when isEquip is false,
		// otherwise 0.
		SocketSend.SendDataToServer("d%d%d%d", 585, partnerid, 0, (isEquip ? 0 : stid));
	}
}
