/*
 * One row of the medicine list. It sizes its highlight, icon and back sprites, and shows SelectObj
 * while hovered. On ButtonEvent it loads the LD window for itemid and keeps the highlight on
 * itself alone among the rows under the same parent.
 */
using UnityEngine;

public class ScItemUpdate : MonoBehaviour
{

    /// <summary>
    /// Medicine id, set by AdUI_SCJNUpdate.LoadDyList when the row is built.
    /// </summary>
    public int itemid;
    public GameObject SelectObj;
    GameObject Gaoliang;
    GameObject Icon;
    GameObject back;
    public bool usestate = true;

    void Start()
    {
        Gaoliang = transform.FindChild("gaoliang").gameObject;
        Gaoliang.transform.localScale = new Vector3(88, 88, 1);
        Gaoliang.SetActive(false);
        Icon = transform.FindChild("Icon").gameObject;
        Icon.transform.localScale = new Vector3(74, 74, 1);

        back = transform.FindChild("Back").gameObject;
        back.transform.localScale = new Vector3(88, 88, 1);
    }
    void OnHover(bool show)
    {
        if(SelectObj!=null)
        {
            if (show)
            {
                SelectObj.SetActive(true);
            }
            else
            {
                SelectObj.SetActive(false);
            }
        }
    }

    //左侧列表按钮
    public void ButtonEvent()
    {
        LDManager.getInstance().LoadLdWnd(itemid);

        

        // GetComponentsInChildren on the parent includes this row, so one pass clears every other
        // row and lights this one.
        ScItemUpdate[] scitems = transform.parent.GetComponentsInChildren<ScItemUpdate>();
        foreach (ScItemUpdate item in scitems)
        {
            if (item != this)
            {
                item.setGaoLiang(false);
            }
            else
            {
                item.setGaoLiang(true);
            }
        }
    }

    public void setGaoLiang(bool show)
    {
        // The lookup is repeated here because LoadDyList calls ButtonEvent on a new row before
        // that row's Start has run.
        if (!Gaoliang)
        {
            Gaoliang = transform.FindChild("gaoliang").gameObject;
        }
        Gaoliang.SetActive(show);
    }

    void openLDView()
    {
        LDManager.getInstance().LoadLdWnd(itemid);
    }
}
