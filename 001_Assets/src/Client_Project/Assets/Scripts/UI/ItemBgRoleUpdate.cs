/*
 * Partner list entry: a click selects it alone, fades its frame in and asks BaGBagManager to show
 * that partner's equipment.
 */
using UnityEngine;

//八卦背包伙伴列表项: 点击切换查看的伙伴
public class ItemBgRoleUpdate : MonoBehaviour
{
	public int roleid;
	private float mEffectAlpha = 1f;

	public void setSelect(bool select)
	{
		transform.FindChild("Select").gameObject.SetActive(select);
	}

	//选中框由暗变亮
	public void showEffect()
	{
		mEffectAlpha = 0f;
	}

	void Update()
	{
		if (mEffectAlpha >= 1f)
		{
			return;
		}
		// Alpha rises by 2 per second, so the fade from 0 takes half a second.
		mEffectAlpha = Mathf.Min(1f, mEffectAlpha + Time.deltaTime * 2f);
		transform.FindChild("Select").GetComponent<UISprite>().alpha = mEffectAlpha;
	}

	void OnClick()
	{
		if (roleid == BaGBagManager.getInstance().currLookupId)
		{
			return;
		}
		foreach (ItemBgRoleUpdate item in transform.parent.GetComponentsInChildren<ItemBgRoleUpdate>())
		{
			item.setSelect(item == this);
		}
		showEffect();
		BaGBagManager.getInstance().UpdatePartnerEquip(roleid);
	}
}
