/*
 * On click, destroys any open AdTips_Gxdh under the grandparent window and opens a new one at z
 * -100, passing it this entry's id and required count.
 */
using UnityEngine;

//吉卦兑换列表项: 点击打开兑换tips
public class ItemJGUpdate : MonoBehaviour
{
	public int jgid;
	public int needlynum;		//需要灵爻

	void OnClick()
	{
		Transform wndtrans = transform.parent.parent;
		Transform oldtips = wndtrans.FindChild("AdTips_Gxdh");
		if (oldtips != null)
		{
			Destroy(oldtips.gameObject);
		}
		GameObject tipsobj = UIManager.AddSinglePrefabObj(wndtrans, "AdTips_Gxdh");
		tipsobj.transform.localPosition = new Vector3(0, 0, -100);
		tipsobj.GetComponent<AdTipsGxdhUpdate>().setValue(jgid, needlynum);
	}
}
