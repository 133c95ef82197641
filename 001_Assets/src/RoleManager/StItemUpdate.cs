/*
 * A draggable skill slot in the role window. SetInfo fills its slot data; the local player's own
 * slots holding a skill can be dragged, which shows the icon as the cursor, and dropping on
 * another slot sends CS_PYBLE_ROLE_EH messages to equip or clear skills. A click shows a shared
 * tips window, and SetShine pulses the LabelDown sprite while a guide points at the slot.
 */
using UnityEngine;

public class StItemUpdate : DragBaseUpdate
{
    /// <summary>
    /// Slot number; messages and tips use sort - 7 as the slot index, so sort 8 becomes 1.
    /// </summary>
    private int sort = 1;
    private bool canDrop = true;

    private bool isLearn=false;
    private int type;
    private int skillId;
    private int roleId;
    private int partnerId;

    private string IconName = string.Empty;

    /// <summary>
    /// One tips object shared by all slots, created on first use.
    /// </summary>
    private static GameObject StTipsObj = null;
    private bool bshine = false;
    private Transform shinetrans;
    private float shinealpha = 1.0f;

    void Awake()
    {
        shinetrans = transform.FindChild("LabelDown");
    }

    /// <summary>
    /// The alpha falls 0.01 per frame from 1 and resets once at or below 0.01, about a 99-frame
    /// cycle that depends on frame rate.
    /// </summary>
    void Update()
    {
        if (bshine)
        {
            shinetrans.GetComponent<UISprite>().alpha = shinealpha;
            shinealpha -= 0.01f;
            if (shinealpha <= 0.01f)
            {
                shinealpha = 1.0f;
            }
        }
    }

    /// <summary>
    /// 脚本原声丢
    /// </summary>
    void OnDrop(GameObject frameobj)
    {
        // This is the slot dropped on and frameobj the dragged one; only the local player's own
        // role accepts drops, and during a guide only the guided slot does. Both branches can run
        // on one drop: a type 1 target equips the dragged skill into its own index, and a type 1
        // source is cleared by sending skill id 0 for its index.
        if (AdUI_RoleUpdate.getCurrRoleId() != GlobalObject.gMySelfId)
        {
            return;
        }

        StItemUpdate frameitem = frameobj.GetComponent<StItemUpdate>();
        if (frameitem == null)
        {
            return;
        }

        bool ifguideobj = NewHandManager.getInstance().JudgeifGuideObj(transform);
        bool controldrop = NewHandManager.mCurrGuideId!=0?true:false;

        if (!ifguideobj && controldrop)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("鏀剧疆閿欒?!", 4);
            return;
        }

        if (type == 1)      //自己或是其他，都不移动Icon,同技能点击ICON
        {
            //验证是否可放置
            if (frameobj.transform.FindChild("condition").GetComponent<UISprite>().spriteName == "B_title_wlw")
            {
                return;
            }

            //与自己，隔壁交换自己的，都上已装备  8 9
            int partid = frameitem.partnerId == frameitem.roleId ? 999 : frameitem.partnerId;
            // Partner id 999 is sent when the dragged slot's partner equals its role.
            int xiabiaopos = sort - 7;
            int skillid = frameitem.skillId;
            SocketSend.SendDataToServer("d%d%d%d", (int)GameMessage.CS_PYBLE_ROLE_EH, partid, xiabiaopos, skillid);
            AdUIStManager.getInstance().SetLeftInfo(roleId, partid, skillid);

            if (ifguideobj)
            {
                NewHandManager.getInstance().NextGuideControl();
                NewHandManager.getInstance().DestoryGuideObjlist(transform);
            }
        }


        if (frameitem.type == 1)    //我方  被点击方  写它方  否是说走了技能又跳回去
        {
            //与自己 隔壁交换 别人的，都下已装备  7 8
            int partid = frameitem.partnerId == frameitem.roleId ? 999 : frameitem.partnerId;
            int xiabiaopos = frameitem.sort - 7;
            int skillid = 0;
            SocketSend.SendDataToServer("d%d%d%d", (int)GameMessage.CS_PYBLE_ROLE_EH, partid, xiabiaopos, skillid);
        }
    }

    /// <summary>
    /// Dragging needs the own role, canDrop and a skill; the icon name is read once and cached.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (AdUI_RoleUpdate.getCurrRoleId() != GlobalObject.gMySelfId)
        {
            return;
        }
        if (!canDrop)
        {
            return;
        }
        if (skillId == 0)
        {
            return;
        }
        if (IconName == string.Empty)
        {
            IconName = transform.FindChild("Icon").GetComponent<UISprite>().spriteName;
        }
        UpdateCursor();
    }

    void UpdateCursor()
    {
        if (IconName != string.Empty)
        {
            UIImageCursor.Set(IconName, new Vector3(40, 40, 0));
        }
        else
        {
            UIImageCursor.Clear();
        }
    }

    /// <summary>
    /// 数据初始化
    /// </summary>

    public void SetInfo(int type, int skillId, int roleId, int partnerId, int sort, bool canDrop,bool isLearn)
    {
        // canDrop comes from whether roleId is the local player's id.
        this.isLearn = isLearn;
        this.type = type;
        this.skillId = skillId;
        this.roleId = roleId;
        this.partnerId = partnerId;
        this.sort = sort;
        this.canDrop = roleId == GlobalObject.gMySelfId;
    }
    public void showStInfo()
    {
        if (gameObject.name == "ST7")
        {
            AdUIStManager.getInstance().SetLeftInfo(roleId, partnerId, skillId);
        }
    }


    /// <summary>
    /// 技能点 碰撞事件
    /// </summary>
    private void StItemEvent()
    {
        // Empty slots ignore clicks; ST7 shows its skill in the left panel and the tips as
        // equipped, while other slots show tips as not equipped and advance a guide aimed at them.
        if (skillId ==0)
        {
            return;
        }
        if (gameObject.name == "ST7")
        {
            if (skillId == 0)
            {
                return;
            }
            AdUIStManager.getInstance().SetLeftInfo(roleId, partnerId, skillId);
            showStTips(true, isLearn);
        }
        else
        {
            showStTips(false, isLearn);
            bool ifguideobj = NewHandManager.getInstance().JudgeifGuideObj(transform);
            if (ifguideobj)
            {
                NewHandManager.getInstance().NextGuideControl();
                NewHandManager.getInstance().DestoryGuideObjlist(transform);
            }
        }
    }

    void showStTips(bool isEquip, bool isLearn)
    {
        if (!StTipsObj)
        {
            StTipsObj = UIManager.AddSinglePrefabObj("AdItem_ST", "AdTips_ST");
        }
        // Each call moves the tips 8000 further along negative Z from where it already is.
        StTipsObj.transform.localPosition += new Vector3 (0, 0, -8000);
        int type = sort - 7;
        StTipsObj.GetComponent<StTipsUpdate>().setInfo(skillId, partnerId, type, isEquip);
        // The equip button shows only for the local player's role and a learned skill.
        StTipsObj.transform.FindChild("Button_ZB").gameObject.SetActive(AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId && isLearn);

    }

    /// <summary>
    /// 方便引导设置闪动
    /// </summary>
    /// <param name="shine"></param>
    public void SetShine(bool shine)
    {
        // Turns the pulse and LabelDown visibility on or off together.
        bshine = shine;
        shinetrans.gameObject.SetActive(shine);
    }
}
