/*
 * Rows of a group friend selection window. setInfo fills a row from a YjzyInfo. Selecting or
 * clearing a row writes the member id or 0 into YJZYManager's YjzyIDList at the row's pos, so that
 * list holds the current choice. When every entry is 0, the Checkbox beside the rows is unchecked.
 */
using UnityEngine;

/// <summary>
/// Plain data for one row; an id of 0 means an empty slot.
/// </summary>
public class YjzyInfo : MonoBehaviour
{
    public int id;
    public string mingz=string.Empty;
	public int sex;
	public int level;
	public int school;
	
	public YjzyInfo(string name,int id,int sex,int level,int school)
	{
		mingz=name;		
		this.id=id;
		this.sex=sex;
		this.level=level;
		this.school=school;
	}
}

/// <summary>
/// Yjzy item update.易结宗友队伍
/// </summary>
public class YjzyItemUpdate:MonoBehaviour
{    
    YjzyInfo mYjzyInfo;
    public int pos;
    bool SelectValue;
    /// <summary>
    /// Setting the value also shows or hides the Back2 child, which marks the row as selected.
    /// </summary>
    bool isSelect
    {
        set
        {
            transform.FindChild("Back2").gameObject.SetActive(value);
            SelectValue=value;
        }
        get
        {
            return SelectValue;
        }
    }
	
	void Start () {
        isSelect = false;
	}
    /// <summary>
    /// 设置信息以及刷新界面
    /// </summary>
	public void setInfo(YjzyInfo mYjzyInfo,int pos)
	{
        this.pos = pos;
        this.mYjzyInfo = mYjzyInfo;
        Transform tf = transform.FindChild("IconBack");
        // An empty slot clears all texts and uses the Null sprite.
        if (mYjzyInfo.id == 0)
        {
            tf.FindChild("name").GetComponent<UILabel>().text = string.Empty;
            tf.FindChild("zhiye").GetComponent<UILabel>().text= string.Empty; ;
            tf.FindChild("level").GetComponent<UILabel>().text = string.Empty; ;
            tf.FindChild("Icon").GetComponent<UISprite>().spriteName = "Null"; ;
        }
        else
        {
            tf.FindChild("name").GetComponent<UILabel>().text = mYjzyInfo.mingz;
            tf.FindChild("zhiye").GetComponent<UILabel>().text = FamilyManager.getInstance().GetFamilyName(mYjzyInfo.school);
            tf.FindChild("level").GetComponent<UILabel>().text = mYjzyInfo.level + "级";
            // The icon id comes from school and sex; for example, school 3 and sex 1 give 31.
            int iocnID = mYjzyInfo.school * 10 + mYjzyInfo.sex;
            AtlasManager.getInstance().SetAtlasIcon(tf.FindChild("Icon"), iocnID, 2);
        }
               
	}
    /// <summary>
    /// Toggles this row, then unchecks the checkbox if nothing is left selected.
    /// </summary>
    void Click()
    {
        Click(!isSelect);
        CheckNull();
    }

    void CheckNull()
    {
        foreach (int id in YJZYManager.getInstance().YjzyIDList)
        {
            if (id != 0)
            {
                return;
            }
        }
        transform.parent.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked=false;
    }

    /// <summary>
    /// Clearing always writes 0 at pos. Selecting an empty slot is ignored and leaves the row
    /// unselected. pos must be a valid index into YjzyIDList.
    /// </summary>
    public void Click(bool isSelect)
    {
        if (!isSelect)
        {            
            YJZYManager.getInstance().YjzyIDList[pos] = 0;
            this.isSelect=isSelect;
        }
        else
        {
            if (mYjzyInfo.id == 0)
                return;
            YJZYManager.getInstance().YjzyIDList[pos] = mYjzyInfo.id;
            this.isSelect=isSelect; 
        }
    }
}

/// <summary>
/// Yjzy update.易结宗友UPDATE
/// </summary>
public class YjzyUpdate : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void openYJZY()
    {
        YJZYManager.getInstance().loadYJZYUI();
    }
}
