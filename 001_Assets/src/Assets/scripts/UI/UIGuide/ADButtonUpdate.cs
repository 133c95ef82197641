/*
 * Drives an NGUI button that forwards a click as a named message and, as a multi-choice button,
 * also marks itself selected among its siblings. NGUI calls OnPress, OnHover, OnClick and
 * OnTooltip. The press, hover and click handlers first consult the new-hand guide through
 * JudgeGuide and the activeState flag, so input is blocked while a guide step targets another
 * object. The LabelUp child and the tint of the hui sprite together show the button state;
 * SetDownState sets them, and sibling buttons also call it on each other.
 */
using UnityEngine;

/// <summary>
/// Ad button update.按钮UPDATE
/// </summary>
public class AdButtonUpdate : MonoBehaviour
{
	/// <summary>
	/// Zero turns tooltips off; 1 to 5 pick fixed texts, and values above 20 are read as a level
	/// requirement in GetShowtext.
	/// </summary>
	public int tooltiptype;
    /// <summary>
    /// Passed to the equipment and bag lookups in GetShowtext; the value -1 makes OnClick ignore
    /// the click.
    /// </summary>
    public int bgid;
    public string FunctionName = string.Empty;
    public GameObject TargetObj;
    /// <summary>
    /// Type 9 also skips the guide check, both in OnClick and in JudgeGuide.
    /// </summary>
    public int type;	//type类型：0表示单选按钮，1表示多选按钮
    Transform LabelUp;
    Transform LabelDown;
	Transform hui;
	public bool isDefault=false;
	public bool activeState=true;
	/// <summary>
	/// The children must be found before setDefault runs, since it reads LabelUp and hui.
	/// </summary>
	void Awake()
	{
		LabelUp = transform.FindChild("LabelUp");
		LabelDown = transform.FindChild("LabelDown");
		hui=transform.FindChild("hui");
		setDefault();
	}
	
    /// <summary>
    /// Only multi-choice buttons (type 1) get an initial look: a default button shows LabelUp with
    /// a white hui tint, and the others hide it with the (0,1,1) tint.
    /// </summary>
    void setDefault()
    {
		if(type==1)
		{
			if(isDefault)
			{
				if(LabelUp)
				LabelUp.gameObject.SetActive(true);
				if(hui)
				hui.GetComponent<UISprite>().color=new Color(1, 1, 1);
			}
			else
			{
				if(LabelUp)
				LabelUp.gameObject.SetActive(false);
				if(hui)
				hui.GetComponent<UISprite>().color=new Color(0, 1, 1);
			}
		}
    }

    /// <summary>
    /// Gives pressed feedback for single-choice buttons only: pressing plays the button sound and
    /// shows the down look, and releasing restores the up look.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if(JudgeGuide())
            return ;
        if (type == 1)
            return;
		if(!activeState)
			return;
		if (isPressed)
		{
			MusicEffectUpdate.PlayBtn();
			SetDownState(true);
		}
		else
		{
			SetDownState(false);
		}
    }

    /// <summary>
    /// Leaving the button restores the up look, so a press dragged off the button does not stay
    /// down.
    /// </summary>
    void OnHover(bool isOver)
    {
        if(JudgeGuide())
            return ;
        if (type == 1)
            return;
		if(!activeState)
			return;
        if (!isOver)
        {
            SetDownState(false);
        }
       
    }

    void OnClick()
    {
		// The value -1 disables the click completely, before any guide handling.
		if(bgid==-1)
			return;
		if( type==9)
		{}
		else if(JudgeGuide()) 
			{
			return ;
		}
        if (!activeState)
			return;
		if (!InitButEvent())
            return;
        // Reached only after the message was sent. If this button is a guide object, its guide
        // markers are removed and the guide advances. The exceptions are Button_TizhiDan at guide
        // 24 and Ad_Item_RoleChose0 at guide 14, where the guide is not advanced here.
        bool ifGuideOBj = NewHandManager.getInstance().JudgeifGuideObj(this.transform);
        if (ifGuideOBj == true)
        {
            NewHandManager.getInstance().DestoryGuideObjlist(this.transform);
            if ((transform.name != "Button_TizhiDan" || NewHandManager.mCurrGuideId != 24) && (transform.name != "Ad_Item_RoleChose0" || NewHandManager.mCurrGuideId != 14))
                NewHandManager.getInstance().NextGuideControl();
        }     
    }
    /// <summary>
    /// 引导判断
    /// </summary>
    bool JudgeGuide()
    {
        // Returns true, meaning block, when a guide is running (mCurrGuideId is not 0), this
        // transform is not a guide object, and the button is not type 9.
        if (NewHandManager.getInstance().JudgeifGuideObj(this.transform) == false && NewHandManager.mCurrGuideId != 0 && type != 9)
        {
            return true;
        }
        return false;
    }
	
    /// <summary>
    /// Returns false without sending anything when FunctionName is empty. A missing TargetObj is
    /// replaced by this object for good, and the message carries this gameObject as its argument;
    /// DontRequireReceiver keeps a missing method from raising an error.
    /// </summary>
    public bool InitButEvent()
    {
        if (string.IsNullOrEmpty(FunctionName))
            return false;
        if (TargetObj == null)
            TargetObj = gameObject;
        TargetObj.SendMessage(FunctionName, gameObject, SendMessageOptions.DontRequireReceiver);
        if (type == 1)
        {
            SetMulChoice();
        }
        return true;
    }
    /// <summary>
    /// The clicked button takes the selected look (LabelUp shown), and every sibling that has this
    /// component takes the unselected look.
    /// </summary>
    public void SetMulChoice()
    {
        SetDownState(false);
        MultiChoiceState();
    }

    void MultiChoiceState()
    {
        Transform parenttf = transform.parent;
        // Walks the parent's children from last to first and skips children without an
        // AdButtonUpdate.
        for (int i = parenttf.GetChildCount() - 1; i >= 0; i--)
        {
            Transform childTF = parenttf.GetChild(i);
            if (childTF != transform)
            {
				if(childTF.GetComponent<AdButtonUpdate>())
                childTF.GetComponent<AdButtonUpdate>().SetDownState(true);
            }
        }
    }

    /// <summary>
    /// Passing true hides LabelUp and tints hui (0,1,1); passing false shows LabelUp and tints hui
    /// white. The hui tint changes only when LabelUp exists.
    /// </summary>
    public void SetDownState(bool isSelect)
    {
        if (isSelect)
        {
            if (LabelDown)
            {
            }
            if (LabelUp)
            {
				LabelUp.gameObject.SetActive( false);
                if (hui)
                {
                    hui.GetComponent<UISprite>().color = new Color(0, 1, 1);
                }
            }    
        }
        else
        {
            if (LabelUp)
            {
				LabelUp.gameObject.SetActive( true);
                if (hui)
                {
                    hui.GetComponent<UISprite>().color = new Color(1, 1, 1);
                }
            }
            if (LabelDown)
            {
            }
        }
    }
	
	
	/// <summary>
	/// Besides the tint, activeState gates OnPress, OnHover and OnClick, so an inactive button
	/// ignores input.
	/// </summary>
	public void SetActiveState(bool active)
	{
		if(!active)
		{
			SetColorValue(new Color(0f,1f,1f,1f));
		}
		else
		{
			SetColorValue(Color.white);
		}
		activeState=active;
	}
	
	/// <summary>
	/// Each child of LabelUp is expected to carry a UISprite, because the component is used without
	/// a check.
	/// </summary>
	void SetColorValue(Color bcolor)
	{
		Transform tf= transform.FindChild("Background");
		if(tf!=null)
		{
			tf.GetComponent<UISprite>().color=bcolor;
		}
		
		if(LabelUp)
		{
			for(int i=LabelUp.GetChildCount()-1;i>=0;i--)
			{
				Transform lTf=LabelUp.GetChild(i);
					lTf.GetComponent<UISprite>().color=bcolor;
			}
		}
		

	}
	
	void MulitiChoice()
	{
		for (int i = transform.parent.GetChildCount() - 1; i >= 0; i--)
		{
			Transform childTF = transform.parent.GetChild(i);
			if (childTF != transform)
			{
				childTF.GetComponent<AdButtonUpdate>().SetDownState(false);
			}
		}
	}


		
	public bool GetifActive()
	{
		return activeState;
	}


    void OnTooltip(bool show)
    {
        if (tooltiptype == 0)
        {
            return;
        }
        if (show)
        {
			string showtext= GetShowtext();			
            MyTooltip.ShowDynamicText(showtext,string.Empty);
        }
        else
        {
            // Hiding is done by showing empty text.
            MyTooltip.ShowDynamicText(string.Empty, string.Empty);
        }
    }

    string GetShowtext()
    {
        string sText = string.Empty;
        switch (tooltiptype)
        {           
            case 1:
                sText = "仙缘8级时可与异性玩家结为仙侣";
                break;        
            case 2:
                sText = "结义需仙缘7级";
                break;  
            case 3:
                sText = "解除仙缘关系";
                break;
            case 4:
				sText = "晋阶材料不够 ";				
                break;  
            case 5:				
				int ejjgrade=EquipManager.GetJJGradeNeed(bgid);			
				sText="晋阶需求等级为"+ejjgrade+"级";
				break;      
        }
        // Above 20 the type is a level. If it exceeds the main role grade, a level line is added;
        // the exchange cost for bgid is always appended. Example: tooltiptype 30 with grade 25
        // gives both lines, and with grade 35 only the cost line. Types 6 to 20 return an empty
        // string.
        if (tooltiptype >20)
        {
            if (tooltiptype > RoleManager.getInstance().GetMainRoleGrade())
                sText +=tooltiptype+ "级开启\n";
            sText+="兑换需要" + BaGManager.getInstance().GetExchangeLinY(bgid) + "灵爻";
        }
        return sText;
    }

	
	
	
	void openRandomShop()
	{
		RandomShopManager.getInstance().LoadRandomShopUI();
	}
	
	void openShop()
	{
		ShopManager.OpenShopView(204,0);
	}
	
}
