/*
 * Fills one gang member row and opens a post-dependent action menu when the row is clicked. Set
 * copies a MemberStru into the labels and the cached fields. Update checks every released left
 * click against UICamera.lastHit, so a row reacts only when it is the object that was hit. The
 * menu prefab is chosen by the viewer's post, which is stored only when the row belongs to the
 * viewer's own gang.
 */
using UnityEngine;

public class AdUI_BpItem : MonoBehaviour
{
	UILabel name;
	UILabel level;
	UILabel zw;
	UILabel jjcpm;
	UILabel jrgx;
	UILabel zgx;
	UILabel zxqk;

	int userId;
	int userGrade;
	/// <summary>
	/// The viewer's post. It is set only for rows of the viewer's own gang; otherwise it keeps its
	/// earlier value, 0 on a new row, which selects the ordinary member menu.
	/// </summary>
	int duty;
	string userName = string.Empty;
	int bhId;
	/// <summary>
	/// The member's own post, which is passed on to the menu.
	/// </summary>
	int userDuty;

	void Awake()
	{
		Transform obj	= transform.FindChild("Text");
		name			= obj.FindChild("name").GetComponent<UILabel>();
		level			= obj.FindChild("level").GetComponent<UILabel>();
		zw				= obj.FindChild("zw").GetComponent<UILabel>();
		jjcpm			= obj.FindChild("jjcpm").GetComponent<UILabel>();
		jrgx			= obj.FindChild("jrgx").GetComponent<UILabel>();
		zgx				= obj.FindChild("zgx").GetComponent<UILabel>();
		zxqk			= obj.FindChild("zxqk").GetComponent<UILabel>();
	}

    public void Set(BanghuiManager.MemberStru stru)
	{
		// Indexed by limits: 0, 4 and 5 have titles and 1 to 3 are empty. A limits value outside 0
		// to 5 throws IndexOutOfRangeException.
		var zwStr		= new string[] { "帮众", string.Empty, string.Empty, string.Empty, "副帮主", "帮主" };
		string botherNam = DataManager.getInstance().GetStrbyByte(stru.username, 6, 6, 1);
		name.text		= botherNam;
		level.text		= stru.grade + "级";
		var limits		= stru.limits;
		zw.text			= zwStr[limits];
		jjcpm.text		= stru.ranking + "名";
		jrgx.text		= stru.contribution.ToString();
		zgx.text		= stru.sumcon.ToString();
		zxqk.text		= 1 == stru.online ? "在线" : "离线";

		SetTextColor(name, stru.online);
		SetTextColor(level, stru.online);
		SetTextColor(zw, stru.online);
		SetTextColor(jjcpm, stru.online);
		SetTextColor(jrgx, stru.online);
		SetTextColor(zgx, stru.online);
		SetTextColor(zxqk, stru.online);

		bhId			= stru.bhid;
		userName		= stru.username;
		userId			= stru.userid;
		userGrade		= stru.grade;
		userDuty		= stru.limits;

		if (BanghuiManager.getInstance().getBhStru(true).bhid == bhId)
		{
			duty = BanghuiManager.getInstance().getBhStru(true).bhpost;
		}
	}

	void SetTextColor(UILabel label, int state)
	{
        // Online members get color (0.99, 1, 1, 1) and everyone else gets Color.white.
        if (state == 1)
        {
			label.color = new Color(0.99f, 1f, 1f, 1f);
        }
        else
        {
			label.color = Color.white;
        }
	}

	void Start()
	{
	}

	void Update()
	{
        if (Input.GetMouseButtonUp(0))
        {
            // Clicks on the player's own row are ignored.
            if (this.userId == GlobalObject.gMySelfId)
			{
				return;
			}

            var hit = UICamera.lastHit;
            if (hit.collider == this.collider)
            {
                GameObject menu;
                // Post 5 and post 4 each get their own menu prefab, and every other post gets the
                // member menu. The menu is added under the grid's parent.
                if (duty == 5)
                {
                    menu	= UIManager.AddSinglePrefabObj(transform.parent.parent, "AdMenu_BpBz");
                }
                else if (duty == 4)
                {
                    menu	= UIManager.AddSinglePrefabObj(transform.parent.parent, "AdMenu_BpFbz");
                }
                else
                {
                    menu	= UIManager.AddSinglePrefabObj(transform.parent.parent, "AdMenu_BpCy");
                }

				menu.transform.position 			= hit.point;
				Vector3 localPos					= menu.transform.localPosition;
                // The menu goes to the hit point, but its local y is kept at -70 or higher, so a y
                // of -120 becomes -70. It is also moved 10 units toward the camera.
                localPos.y							= localPos.y < -70 ? -70 : localPos.y;
                menu.transform.localPosition		= localPos;
                menu.transform.localPosition		+= new Vector3(0, 0, -10);
				
				var script							= menu.GetComponent<FriendsMenuUpdate>();

				// 164 is the cWndId of the gang list window.
				script.SetNameGrade(userName, userId, userDuty, userGrade, 164);
            }
        }
	}
}
