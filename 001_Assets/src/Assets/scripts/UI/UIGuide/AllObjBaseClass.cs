/*
 * Static helpers that place UI over scene objects and lay out battle slots. The Create methods add
 * a prefab under Anchor_Center and lift it above the role by MySpriteManager's sprite height.
 * GetEnemyPosByPoint and GetOwnSidePosByPoint map slots 0 to 8 to offsets from a centre point on a
 * three by three grid, mirrored between the two sides. CreateParterIns fills one entry of a
 * partner list window, and GetRolePosZ turns a height into a depth.
 */
using UnityEngine;

/// <summary>
/// All obj base class.id头像、血条的公共机制
/// </summary>
public class AllObjBaseClass : MonoBehaviour {
	struct RoleInfoStruct
	{ 
		public int			ID;							
		public string		Name;
		public int			Sex;
		public int			School;
		public int			VIPGrade; 
		public int			Grade;
		public int			Exp;
		public int			UpGradeExp;
		public int			Power;
		public int			Spiritforce;
		public int			Method;
		public int			Constitution;
		public int			Life;
		public int			MapId;
		public int			PosX;
		public int			PosY;
	}

	/// <summary>
	/// Horizontal distance between slot columns.
	/// </summary>
	private static float mxPosOffset = 0.45f;
	/// <summary>
	/// Vertical distance between the upper or lower slot and the middle one.
	/// </summary>
	private static float myPosOffset =0.3f;
	
	/// <summary>
	/// Gets the U Ipos by main camera.
	/// </summary>
	/// <returns>The U Ipos by main camera.</returns>
	/// <param name="rolepos">Rolepos.</param>
	public static Vector3 GetUIPosByMainCamera(Vector3 rolepos)
	{
		
			return new Vector3(0,0,0);
	}
	
	/// <summary>
	/// Projects the world point to the screen with the camera on the object named Camera, then
	/// casts a ray through the same screen point and returns the first collider hit. With no hit,
	/// the zero vector comes back.
	/// </summary>
	public static Vector3 GetUIPosByUICamera(Vector3 rolepos)
	{
		RaycastHit hit;
		GameObject obj1 =GameObject.Find("Camera");
		Vector3 ver1=obj1.camera.WorldToScreenPoint(rolepos);
		UICamera cam1 =obj1.GetComponent<UICamera>();
		Ray ray1= cam1.camera.ScreenPointToRay(ver1);
		if (Physics.Raycast(ray1, out hit))
		{
			Vector3 ver=hit.point;
			return new Vector3(ver.x,ver.y,ver.z);
		}
		
		
		return new Vector3(0,0,0);
	}
	
    /// <summary>
    /// 创建称号头像
    /// </summary>
    public static GameObject CreateSTNameIcon(int stid, int roleid, Vector3 currpos)
    {

        GameObject obj = UIManager.AddSinglePrefabObj("Anchor_Center", "AdIcon_StName");
        if (obj)
        {
            // The title sprite is named from stid; for example, stid 5 gives B_title_5.
            obj.GetComponentInChildren<UISprite>().spriteName = "B_title_" + stid;
            float objheight = MySpriteManager.getInstance().GetSpriteHeight(roleid);
            Vector3 updatepos = currpos;
            updatepos.y += objheight;
            obj.transform.position = updatepos;
        }
        return obj;
    }
	
    /// <summary>
    /// 创建人物名字
    /// </summary>
    public static GameObject CreateSceneRoleName(string name, Vector3 currpos, int roleid)
    {
        GameObject obj = UIManager.AddSinglePrefabObj("Anchor_Center", "Ad_RoleName");
        if (obj)
        {
		    obj.name="name";
            UILabel mylabel = obj.GetComponentInChildren<UILabel>();
            mylabel.text = name;
            float objheight = MySpriteManager.getInstance().GetSpriteHeight(roleid);
            Vector3 updatepos = currpos;
            updatepos.y += objheight;
			// On Android the label sits another 0.1 higher.
			if(ControlPlatform.Plat_Android)
			{
				updatepos.y+=0.1f;
			}
            obj.transform.position = updatepos;
            // Only the player's own name is recoloured white; other labels keep the prefab colour.
            if (roleid == GlobalObject.gMySelfId)
            {
                obj.transform.GetComponentInChildren<UILabel>().color = Color.white;
            }
        }
        return obj;
    }

    public static GameObject CreateSceneIcon(string iconname, Vector3 currpos)
    {
        GameObject obj = UIManager.AddSinglePrefabObj("Anchor_Center", "AdIcon_Npctalk");
        if (obj)
        {
            obj.GetComponentInChildren<UISprite>().spriteName = iconname;
            Vector3 updatepos = currpos;
            // Uses a fixed lift of 0.9 instead of the sprite height used by the other Create
            // methods.
            updatepos.y += 0.9f;
            obj.transform.position = updatepos;
        }
        return obj;
    }
	
	/// <summary>
	/// Slots 0–2 form the left column, 3–5 the centre and 6–8 the right. In each column the first
	/// slot is 0.3 up and 0.08 left and the last is 0.3 down and 0.08 right, so the columns lean.
	/// Example: point 0 around (0,0) gives x = -0.45 - 0.08 = -0.53 and y = 0.3. Any other point
	/// returns the centre unchanged.
	/// </summary>
	public static Vector3 GetEnemyPosByPoint(Vector3 centerpos,int point)
	{
		float xoffset = 0.08f;
		Vector3 updatepos = centerpos;
		
		switch(point)
		{
		case 0:
			updatepos.x-=mxPosOffset; 
            updatepos.x -= xoffset; 
            updatepos.y += myPosOffset;
			break;
		case 1:
			updatepos.x-=mxPosOffset; 
			break;
		case 2:
			updatepos.x-=mxPosOffset; 
            updatepos.x += xoffset;
			updatepos.y -= myPosOffset;
			break;
		case 3:
            updatepos.x -= xoffset; 
			updatepos.y += myPosOffset;
			break;
		case 4:
			break;
		case 5:
            updatepos.x += xoffset;
			updatepos.y -= myPosOffset;
			break;
		case 6:
			updatepos.x += mxPosOffset;
            updatepos.x -= xoffset;
			updatepos.y += myPosOffset;
			break;
		case 7:
			updatepos.x += mxPosOffset;
			break;
		case 8:
			updatepos.x += mxPosOffset;
            updatepos.x += xoffset;
			updatepos.y -= myPosOffset;
			break;
		}
		return updatepos;
	}
	
	/// <summary>
	/// Mirrors GetEnemyPosByPoint: slots 6–8 are the left column, 0–2 the right, and the 0.08 lean
	/// is reversed. Example: point 0 around (0,0) gives x = 0.53, y = 0.3; point 6 gives x = -0.37,
	/// y = 0.3.
	/// </summary>
	public static Vector3 GetOwnSidePosByPoint(Vector3 centerpos,int point)
	{
		float xoffset = 0.08f;
		Vector3 updatepos = centerpos;
		switch(point)
		{
		case 6:
			updatepos.x-=mxPosOffset; 
            updatepos.x += xoffset; 
            updatepos.y += myPosOffset;
			break;
		case 7:
			updatepos.x-=mxPosOffset;
			break;
		case 8:
			updatepos.x-=mxPosOffset;
            updatepos.x -= xoffset; 
			updatepos.y -= myPosOffset;
			break;
		case 3:
            updatepos.x += xoffset;
			updatepos.y += myPosOffset;
			break;
		case 4:
			break;
		case 5:
			updatepos.y -= myPosOffset;
            updatepos.x -= xoffset;
			break;
		case 0:
			updatepos.x += mxPosOffset;
            updatepos.x += xoffset; 
            updatepos.y += myPosOffset;
			break;
		case 1:
			updatepos.x += mxPosOffset;
			break;
		case 2:
			updatepos.x += mxPosOffset;
            updatepos.x -= xoffset; 
			updatepos.y -= myPosOffset;
			break;
		}
		return updatepos;
	}
	
	/// <summary>
	/// pwndobj is dereferenced at once, so a window object must be passed even though the parameter
	/// defaults to null. Partner id 999 stands for the role roleid itself; other ids are its
	/// partners.
	/// </summary>
	public static void CreateParterIns(int roleid,int partnerid,string name,string grade,int index,GameObject pwndobj = null)
	{
		Transform PartnerList=pwndobj.transform.FindChild("PartnerButtonWnd/PartnerList");
        GameObject set = UIManager.AddSinglePrefabObj(PartnerList, "Ad_Item_RoleChose");
        set.name="Ad_Item_RoleChose"+index;
        if (set)
        {
            set = set.transform.FindChild("Member").gameObject;
            set.transform.parent.GetComponent<LeftNameUpdate>().nameid = partnerid;
            set.transform.parent.GetComponent<LeftNameUpdate>().namepos = index;
            // The labels are renamed with the index on first fill. Finding Partnername plus the
            // index therefore means this entry was already filled, and the label step is skipped.
            Transform textron = set.transform.FindChild("Partnername" + index);
            if (textron == false)
            {
                textron = set.transform.FindChild("Name");
                // The name passes through DataManager.GetStrbyByte with 6, 6 and 1 before display.
                textron.GetComponent<UILabel>().text = DataManager.getInstance().GetStrbyByte(name, 6, 6, 1);
                textron.name = "Partnername" + System.Convert.ToString(index);
                string schoolname = string.Empty;
                if (partnerid == 999)
                {
					int school=RoleManager.getInstance().GetOtherRoleSchool(roleid);
                    schoolname = FamilyManager.getInstance().GetFamilyName(school);
                    int partnersex = 0;
                    // The player's own sex comes from the main role; other roles are looked up by
                    // id.
                    if (roleid == GlobalObject.gMySelfId)
                    {
                        partnersex = RoleManager.getInstance().GetMainRoleSex();
                    }
                    else
                    {
                        partnersex = RoleManager.getInstance().GetOtherRoleSex(roleid);
                    }
					set.transform.parent.FindChild("Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetRole70Icon(school, partnersex, 0);	
                }
                else
                {
					
                    int famid = PartnerManager.GetPartnerFamilyid(partnerid);
                    schoolname = FamilyManager.getInstance().GetFamilyName(famid);
					
					// Partner icons are chosen by partner id, with school and sex passed as 0.
					set.transform.parent.FindChild("Icon").GetComponent<UISprite>().spriteName= IconManager.getInstance().GetRole70Icon(0,

                                                                                                   0, partnerid);
                    
                }
                textron = set.transform.FindChild("Level");
                textron.name = "Partnergrade" + System.Convert.ToString(index);
                // The level label shows the grade text, a space, then the school name.
                textron.GetComponent<UILabel>().text = grade + " " + schoolname;
            }
            string spritename = "Null";
            // The background shows I_other_sz for partners in the lineup and the Null sprite
            // otherwise.
            if (LineupManager.isLineup(partnerid))
            {
                spritename = "I_other_sz";
            }
            set.transform.FindChild("Background").GetComponent<UISprite>().spriteName =spritename ;
            textron = set.transform;
            // The RoleWndPartner on the Member object's parent is told which role, partner and
            // slot it shows.
            textron.parent.GetComponent<RoleWndPartner>().SetRolePartnerId(roleid, partnerid, index);

            // Flags the grid to lay out its children again.
            PartnerList.GetComponent<UIGrid>().repositionNow = true;
        }
	}
	
	/// <summary>
	/// Depth falls twice as fast below zero: y = 1 gives -1, y = 0 gives -2, and y = -1 gives -4.
	/// </summary>
	public static float  GetRolePosZ(float posy)
	{
		float posz = 0;
		if(posy>=0)
		{
			posz = posy - 2;
		}
		else
		{
			posz = posy*2 - 2;
		}
		return posz;
	}
}
