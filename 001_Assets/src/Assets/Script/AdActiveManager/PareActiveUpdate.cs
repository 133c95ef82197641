/*
 * Keeps up to six user ids in fixed slots for the prepare window, where 0 marks a free slot. After
 * each add or remove it redraws one grid row per slot, creating missing rows on demand.
 */
using UnityEngine;

public class PareActiveUpdate : MonoBehaviour {
    public int roomid {
        get;
        set;
    }
    public int type
    {
        get;
        set;
    }
    /// <summary>
    /// Built in Start, so AddUserId and RemoveUserId must not run before Start.
    /// </summary>
    private int[] teamSortArray;
    void Start()
    {
        teamSortArray = new int[6] { 0, 0, 0, 0, 0, 0 };
    }

    void Update()
    {
    }
    /// <summary>
    /// Fills the first free slot. A seventh user is silently dropped, and a duplicate id takes a
    /// second slot.
    /// </summary>
    public void AddUserId(int userid)
    {
        for (int i = 0; i < teamSortArray.Length; i++)
        {
            if (teamSortArray[i] == 0)
            {
                teamSortArray[i] = userid;
                break;
            }
        }
        UpdateGrid();
    }
    public void RemoveUserId(int userid)
    {
        for (int i = 0; i < teamSortArray.Length; i++)
        {
            if (teamSortArray[i] == userid)
            {
                teamSortArray[i] = 0;
                break;
            }
        }
        UpdateGrid();
    }
    private void UpdateGrid()
    {
        Transform GridTrans = transform.FindChild("TeamGrid");
        for (int j = 0; j < teamSortArray.Length; j++)
        {
            int rolesex = 0;
            if (teamSortArray[j] == 0)
            {
                rolesex = 0;
            }
            else
            {
                rolesex = 1;
            }
            SetItemGridWnd(GridTrans, j, rolesex, teamSortArray[j]);
        }
        GridTrans.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// The sex argument is 1 for a filled slot and 0 for an empty one. Rows at index 3 and above
    /// have TransCover hidden.
    /// </summary>
    private void SetItemGridWnd(Transform ptrans, int sort, int sex, int userid)
    {
        GameObject iObj = null;
        Transform iTrans = ptrans.FindChild("Item_" + sort);
        if (iTrans == null)
        {
            iObj = UIManager.AddSinglePrefabObj(gameObject.transform.FindChild("TeamGrid"), "AdUI_HdTeamItem");
            iObj.name = "Item_" + sort;
            if (sort >= 3)
            {
                Transform coverTrans = iObj.transform.FindChild("TransCover");
                coverTrans.gameObject.SetActive(false);
            }
        }
        else
        {
            iObj = iTrans.gameObject;
        }
        iObj.GetComponent<PareItemUpdate>().Set(userid, sex);
    }
}
