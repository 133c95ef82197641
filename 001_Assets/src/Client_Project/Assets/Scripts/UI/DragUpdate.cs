/*
 * Bagua bag slot: a click shows its tips, a drag stores it in the static DragObj, and a drop on an
 * open slot of the other type sends the move to the server with both positions.
 */
using UnityEngine;

//八卦背包格子(type 8背包 9装备): 点击看卦象tips, 拖到另一边装备或卸下
public class DragUpdate : MonoBehaviour
{
	public static DragUpdate DragObj = null;		//正在拖的格子
	private int mType;
	private int mBgid;
	private int mPos;
	private bool mOpen;

	public void SetIconTypeId(int type, int bgid, int pos)
	{
		mType = type;
		mBgid = bgid;
		mPos = pos;
	}

	public void ChangePosOpen(bool open)
	{
		mOpen = open;
	}

	void OnClick()
	{
		if (mBgid == 0)
		{
			return;
		}
		Transform wndtrans = transform.parent.parent;
		Transform oldtips = wndtrans.FindChild("AdTips_Gxbb");
		if (oldtips != null)
		{
			Destroy(oldtips.gameObject);
		}
		GameObject tipsobj = UIManager.AddSinglePrefabObj(wndtrans, "AdTips_Gxbb");
		tipsobj.transform.localPosition = new Vector3(0, 0, -100);
		tipsobj.GetComponent<AdTipsGxbbUpdate>().set(mType, mBgid, mPos, mType == 9);
	}

	void OnDrag(Vector2 delta)
	{
		// Empty slots never start a drag, and repeated OnDrag calls during one drag do nothing.
		if (mBgid == 0 || DragObj == this)
		{
			return;
		}
		DragObj = this;
		UIGuaXCursor.Set(transform, mBgid);
	}

	void OnDrop(GameObject dropobj)
	{
		DragUpdate src = DragObj;
		// Cleared before the checks so a rejected drop leaves no stale source.
		DragObj = null;
		if (src == null || src.mType == mType)
		{
			return;
		}
		if (!mOpen)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("该位置未开启!", 4);
			return;
		}
		SocketSend.SendDataToServer("d%d%d%d%d", 1539, src.mType, BaGBagManager.getInstance().currLookupId, src.mPos, mPos);
	}
}
