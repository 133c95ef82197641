/*
 * A guidance icon that, once clicked, flies toward a screen corner and then hands control back to
 * the guide flow. OnClick hides the guide arrow and talk bubble beside it, picks the corner from
 * movedirect, swaps the highlight effect for another and sets ifmove. Android uses corners nearer
 * the centre. Update then calls IconMove each frame until the icon arrives. On arrival the
 * matching function button is created, and NewHandManager records the function as open and moves
 * to the next guide step.
 */
using UnityEngine;

public class BlackIconUpdate : MonoBehaviour
{
    public int iconId;
    /// <summary>
    /// Chooses the corner in OnClick. A value that matches none of the four cases leaves aimPos at
    /// Vector3.zero, so the icon flies to the parent's origin.
    /// </summary>
    public int movedirect = (int)GlobalValue.IconMoveType.LowRight;
    Vector3 leftTopPos = new Vector3(-600, 300, -10);
    Vector3 rightTopPos = new Vector3(600, 300, -10);
    Vector3 leftBottomPos = new Vector3(-600, -300, -10);
    Vector3 rightBottomPos = new Vector3(600, -300, -10);

    Vector3 leftTopPos_And = new Vector3(-380, 200, -10);
    Vector3 rightTopPos_And = new Vector3(380, 200, -10);
    Vector3 leftBottomPos_And = new Vector3(-380, -200, -10);
    Vector3 rightBottomPos_And = new Vector3(380, -200, -10);

    float scaleSize=1.2f;
    Vector3 aimPos;
    bool ifmove = false;
    float moveSpeed=15f;
    bool ifshine=true;
    float scalex = 1; float scaley = 1;

    /// <summary>
    /// The starting scale is cached so IconShine pulses relative to it rather than to 1.
    /// </summary>
    void Start()
    {
        scalex = gameObject.transform.localScale.x;
        scaley = gameObject.transform.localScale.y;
    }
    void Update()
    {
        //进行动作区
        if (ifmove)
        {
            IconMove();
        }
    }

    void OnClick()
    {
        //引导点击坐标位置
        gameObject.transform.parent.FindChild("AdUI_XsRightDirect").gameObject.SetActive(false);
        gameObject.transform.parent.FindChild("talk").gameObject.SetActive(false);
        switch (movedirect)
        {
            case (int)GlobalValue.IconMoveType.UpleftLeft:
                {
                    if (ControlPlatform.Plat_Android)
                        aimPos = leftTopPos_And;
                    else
                        aimPos = leftTopPos;
                }
                break;
            case (int)GlobalValue.IconMoveType.UpRightRight:
                {
                    if (ControlPlatform.Plat_Android)
                        aimPos = rightTopPos_And;
                    else
                        aimPos = rightTopPos;
                }
                break;
            case (int)GlobalValue.IconMoveType.LowLeft:
                {
                    if (ControlPlatform.Plat_Android)
                        aimPos = leftBottomPos_And;
                    else
                        aimPos = leftBottomPos;
                }
                break;
            case (int)GlobalValue.IconMoveType.LowRight:
                {
                    if (ControlPlatform.Plat_Android)
                        aimPos = rightBottomPos_And;
                    else
                        aimPos = rightBottomPos;
                }
                break;
        }
        NewHandManager.getInstance().DestoryDirctObj();

        //引导点击动作区
        Transform tileEffect = transform.FindChild("9000023");
        if (tileEffect)
            Destroy(tileEffect.gameObject);
        GameObject obj = FightSkillManager.getInstance().LoadEffectRes("9000005", Vector3.zero, 1, 0);
        if (obj)
        {
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
        }
        ifmove=true;
        ifshine=false;


    }

    /// <summary>
    /// Shrinks by 0.01 per call from 1.2 down to 0.8 and then jumps back to 1.2, so one pulse takes
    /// about 40 calls.
    /// </summary>
    void IconShine()
    {
        scaleSize-=0.01f;
        transform.localScale = new Vector3(scalex * scaleSize, scaley * scaleSize, 1);
        if (scaleSize <= 0.8f)
        {
            scaleSize = 1.2f;
        }
    }

    /// <summary>
    /// Once the icon is within 10 units of aimPos, this finishes the guidance step; until then each
    /// call moves the icon a step closer.
    /// </summary>
    void IconMove()
    {
        //核对距离
        if (Vector3.Distance(transform.localPosition, aimPos) < 10f)
        {

            // These functions belong to the top-right icon bar and are loaded there. Meditation
            // gets its own button, set to a fixed local position here because FunctionButtonMgr
            // gives it no slide target.
            if (iconId == (int)GlobalValue.FunctionType.Ft_EliteCopy || iconId == (int)GlobalValue.FunctionType.Ft_Jjc ||
                iconId == (int)GlobalValue.FunctionType.Ft_WaBao || iconId == (int)GlobalValue.FunctionType.Ft_DianJin || (int)GlobalValue.FunctionType.Ft_Boss == iconId || iconId == (int)GlobalValue.FunctionType.Ft_TouTao)
            {
                FunctionButtonMgr.getInstance().LoadTopFunBut(iconId);
            }
            else if (iconId == (int)GlobalValue.FunctionType.Ft_Mediation)
            {
                GameObject tempobj = FunctionButtonMgr.getInstance().LoadFunBut((int)GlobalValue.FunctionType.Ft_Mediation);
                if (tempobj != null)
                {
                    tempobj.transform.localPosition = new Vector3(0, 50, -900);
                }
            }

            //引导动作结束

            NewHandManager.getInstance().SetOpenFunlist((int)iconId);
            NewHandManager.getInstance().NextGuideControl();
            //销毁引导克隆体
            NewHandManager.getInstance().DestroyIconObj();
        }
        else
        {
            // MoveTowards does not overshoot, so at 15 local units per frame a 600-unit trip takes
            // 40 frames, however long each frame lasts.
            Vector3 tPos = Vector3.MoveTowards(transform.localPosition,aimPos,moveSpeed);
            transform.localPosition = tPos;
        }
    }
}
