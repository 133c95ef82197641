/*
 * Holds the skill-learning tables and builds the paged skill window. LoadSCDataFromtxt reads
 * text-table rows into mSctable by id. SaveScJnData replaces the player's learned flags wholesale,
 * and every learned check indexes those flags by an entry's bh minus one. LoadScJnWnd toggles the
 * window. ScJnUpdate then calls GetMaxPage and LoadCurrPage with currState at 1 for medicines or 2
 * for sets. getInstance returns a single static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 技能系统管理脚本
/// </summary>

public class ScJnManager : MonoBehaviour
{

    /// <summary>
    /// 技能系统界面
    /// </summary>
    GameObject ScJnWndObj;

    /// <summary>
    /// 当前界面状态[药品状态1，套装状态2]
    /// </summary>
    public int currState { get; set; }

    /// <summary>
    /// 技能系统界面的数据
    /// </summary>
    public struct ScJnStru
    {
        public int id;//全局
        public int bh;//技能编号
        public string name;
    }

    /// <summary>
    /// 玩家的套装学习数据
    /// 3-9：分别代表之前6套套装的学习情况
    /// 61-64：分别代表4种药品的学习情况
    /// </summary>
    List<int> mScStudylist = new List<int>();

    /// <summary>
    /// 技能数据：
    /// </summary>
    Hashtable mSctable = new Hashtable();

    /// <summary>
    /// 单例模式类
    /// </summary>
    static ScJnManager scMgr= new ScJnManager();

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns>技能系统管理实例</returns>
    public static ScJnManager getInstance()
    {
        return scMgr;
    }




    /// <summary>
    /// 从txt文件中读取技能系统数据,保存在mSctable
    /// </summary>
    /// <param name="headstr">头标</param>
    /// <param name="itemstr">段落值</param>
    public void LoadSCDataFromtxt(string[] headstr, string[] itemstr)
    {
        // Columns are matched by header name, so their order does not matter. Unknown headers are
        // ignored, and a row shorter than the header stops at its last value.
        ScJnStru methodname = new ScJnStru();
        for (int i = 0; i < headstr.Length; ++i)
        {
            if (i >= itemstr.Length) break;
            switch (headstr[i])
            {
                case "id":
                    methodname.id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;

                case "number":
                    methodname.bh = DataManager.getInstance().ConvertToInt(itemstr[i]); ;
                    break;

                case "name":
                    methodname.name = itemstr[i];
                    break;
            }
        }
        // Keyed by id, so a later row with the same id replaces the earlier one. A row without an
        // id column is stored under 0.
        mSctable[methodname.id] = methodname;
    }

    /// <summary>
    /// 根据id获取数据
    /// </summary>
    /// <param name="id">技能id</param>
    /// <returns>技能对象</returns>
    public ScJnStru GetScJnData(int id)
    {
        // An id with no entry yields a default struct whose id and bh are 0 and whose name is
        // null.
        ScJnStru scstru = new ScJnStru();
        if (mSctable[id] != null)
        {
            scstru = (ScJnStru)mSctable[id];
        }
        return scstru;
    }

    /// <summary>
    /// 加载技能系统界面
    /// </summary>
    public void LoadScJnWnd()
    {
        // currState is reset to 0 whether this call opens or closes the window.
        currState = 0;
        // Finding an existing window by name makes this a toggle: a second call closes the window
        // and clears the reference.
        ScJnWndObj = GameObject.Find("AdUI_SCJN");
        if (ScJnWndObj != null)
        {
            Destroy(ScJnWndObj);
            UIManager.DestroyCurrWnd(ScJnWndObj.name, true);
            ScJnWndObj = null;
            return;
        }
		
		
		ScJnWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_SCJN", "Button_Close" , true);
		// LoadWnd runs after the prefab is added, since it looks up the window's child transforms.
		ScJnWndObj.GetComponent<AdUI_SCJNUpdate>().LoadWnd();
    }

    /// <summary>
    /// 清除列表
    /// </summary>
    void ClearWndItem()
    {
        // Does nothing while no window is open.
        if (ScJnWndObj != null)
        {
            //清空药品列表
            Transform tran = ScJnWndObj.transform.FindChild("ItemWnd");
            // Goes from the last child down. Destroy is deferred to the end of the frame, so the
            // child count stays the same during the loop.
            for (int i = tran.GetChildCount() - 1; i >= 0; i--)
            {
                Transform childtran = tran.GetChild(i);
                Destroy(childtran.gameObject);
            }

            //清空标题
            tran = ScJnWndObj.transform.FindChild("headname");
            tran.GetComponent<UILabel>().text = string.Empty;

            //清空页码数
            tran = ScJnWndObj.transform.FindChild("pagenum");
			tran.GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// 加载第几页数据
    /// </summary>
    /// <param name="page"></param>
    public void LoadCurrPage(int maxpage,int page=1)
    {
        ClearWndItem();

        //确定当前页数
        ScJnWndObj.transform.GetComponent<ScJnUpdate>().ControlButtonstate(maxpage);

        //如果当前页数超过可是范围则不显示
        if (maxpage < page)return;

        // Two-column grid: item i goes to column i % 2 and row i / 2. So i = 0 sits at (-105, 82),
        // i = 1 at (35, 82), and i = 2 at (-105, 32).
        int originx = -105;
        int originy = 82;
        int deltax = 140;
        int deltay = 50;

        Transform tran = null;

        List<int> idlist;

        // Medicine page n lists medicine type n, while set pages are offset by one. Set page 1
        // lists set type 2 and takes its heading from GetSetName(2).
        if (currState == 1)//学习药品
        {
            idlist = MedicineManager.getInstance().GetidBytype(page);
        }
        else//学习套装
        {
            idlist = EquipManager.GetidByOuter(page+1);
        }

        for (int i = 0; i < idlist.Count; i++)
        {
            int id = idlist[i];

            GameObject go = UIManager.AddUIPrefabObj("ItemWnd", "Item_ScJn");
            int power = i % 2;
            int xxx = i / 2;
            int x = originx + power * deltax;
            int y = originy - xxx * deltay;
            go.transform.localPosition = new Vector3(x, y, -1);

            string name = string.Empty;
            if (currState == 1)
            {
                name = MedicineManager.getInstance().GetDyName(id);
            }
            else
            {
                name = EquipManager.GetEquipName(id);
            }

            //获取学习状态
            int bh = GetScJnData(id).bh;
            // Reads index bh - 1, so bh must be between 1 and the number of stored flags. Any
            // non-zero flag counts as learned.
            bool usestate = mScStudylist[bh - 1] != 0 ? true : false;

            tran = go.transform.FindChild("Name");
            tran.GetComponent<UILabel>().text = name;
            // Unlearned rows get white name and state text; learned rows keep the prefab's
            // colours.
            if (!usestate)
            {
                tran.GetComponent<UILabel>().color = Color.white;
            }

            //设置状态
            tran = go.transform.FindChild("State");
            if (!usestate)
            {
                tran.GetComponent<UILabel>().text = "未学习";
                tran.GetComponent<UILabel>().color = Color.white;
            }
            else
            {
                tran.GetComponent<UILabel>().text = "已学会";
            }


            tran = go.transform.FindChild("Backframe");

            //记录物品Id
            tran.GetComponent<ScItemUpdate>().itemid = id;
            tran.GetComponent<ScItemUpdate>().usestate = usestate;


            tran = go.transform.FindChild("Icon");
            string iconname = IconManager.getInstance().GetbagIconName(id);
            tran.GetComponent<UISlicedSprite>().spriteName = iconname;

        }

        //设置页码数和翻页后的数据
        tran = ScJnWndObj.transform.FindChild("headname");
        string name1 = string.Empty;
        if (currState == 1)//药品
        {
            name1 = GetDyName(page);
        }
        else//套装
        {
            name1 = GetSetName(page + 1);
        }
        tran.GetComponent<UILabel>().text = name1;

        tran = ScJnWndObj.transform.FindChild("pagenum");
        // Shown as page/maxpage, for example 2/4.
        tran.GetComponent<UILabel>().text = page + "/" + maxpage;
    }

    /// <summary>
    /// 获取学习状态
    /// </summary>
    /// <param name="id">药品或装备id</param>
    /// <returns>true:已学会,false:未学会</returns>
    public bool GetScJnStudy(int id)
    {
        bool state = false;
        // id 0 is reported as not learned without any lookup.
        if (id != 0)
        {
            int bh = GetScJnData(id).bh;
            state = mScStudylist[bh - 1] != 0 ? true : false;
        }
        return state;
    }

    /// <summary>
    /// 获取套装名
    /// </summary>
    /// <param name="settype">套装类型</param>
    /// <returns></returns>
    string GetSetName(int settype)
    {
        string name = string.Empty;
        // Any type outside 1 to 7 gives an empty name.
        switch (settype)
        {
            case 1:
                name = "碧波套系";
                break;
            case 2:
                name = "破天套系";
                break;
            case 3:
                name = "玄冥套系";
                break;
            case 4:
                name = "云凤套系";
                break;
            case 5:
                name = "逆鳞套系";
                break;
            case 6:
                name = "诛邪套系";
                break;
            case 7:
                name = "无量套系";
                break;
        }
        return name;
    }

    /// <summary>
    /// 获取药品名
    /// </summary>
    /// <param name="dytype">药品类型</param>
    /// <returns></returns>
    string GetDyName(int dytype)
    {
        string name = string.Empty;
        // Any type outside 1 to 4 gives an empty name.
        switch (dytype)
        {
            case 1:
                name = "力量丹";
                break;
            case 2:
                name = "灵力丹";
                break;
            case 3:
                name = "身法丹";
                break;
            case 4:
                name = "体质丹";
                break;
        }
        return name;
    }

    /// <summary>
    /// 保存玩家技能系统数据
    /// </summary>
    public void SaveScJnData(string datastring)
    {
        // The old list is emptied, then replaced by the list TypeSixToTwelve builds from
        // datastring. Indexes into it are slot numbers minus one.
        mScStudylist.Clear();
        mScStudylist = DataManager.getInstance().TypeSixToTwelve(datastring);
    }

    /// <summary>
    /// 获取的套装或药品当前最大页数(10件为一件套装,7个药品为一页)
    /// </summary>
    /// <returns></returns>
    public int GetMaxPage(int type)
    {
        // Flags are read in groups: medicines from slot 61 in groups of 7, any other type from
        // slot 1 in groups of 10. A group with at least one non-zero flag adds a page, and the
        // first all-zero group ends the count. A trailing group shorter than the group size is
        // never counted. For example, type 2 with 30 flags where only slots 4 and 15 are set:
        // groups 1-10 and 11-20 add pages and 21-30 stops the loop, giving 2.
        bool flag = false;
        int maxpage = 0;
        int startId = 1;
        int eachnum = 10;
        if(type == 1)
        {
            startId = 61;
            eachnum = 7;
        }
        for (int i = startId; i <= mScStudylist.Count; i++) 
		{
			if(mScStudylist[i-1] != 0)
			 {
				flag = true;
             } 

            // i - startId + 1 is the position within this type, so the check fires at the last
            // slot of each full group: i = 10, 20 for sets and i = 67, 74 for medicines.
            if ((i - startId + 1)%eachnum == 0) 
			{
			    if (flag)
                {
                    maxpage++;
                    flag = false;
                }
                else 
                {
 				    break;   
				}
			}
		}
						
		return maxpage;
    }

    /// <summary>
    /// 清除界面数据
    /// </summary>
    public void DestoryWndData()
    {
        // Destroys the window object directly, without the UIManager.DestroyCurrWnd call used on
        // the close path of LoadScJnWnd.
        Destroy(ScJnWndObj);
        ScJnWndObj = null;
    }

    public bool getDyIfUse(int bh)
    {
        // bh is a 1-based slot number, so slot bh is at index bh - 1.
        return mScStudylist[bh - 1] != 0 ? true : false;
    }
}
