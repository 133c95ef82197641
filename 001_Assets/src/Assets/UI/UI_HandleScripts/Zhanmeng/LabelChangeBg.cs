/*
 * A two-state tab label. Selecting it shows LabelDown and hides LabelUp, and deselecting does the
 * reverse. Selecting one label deselects every other LabelChangeBg in LabelTrans, so the group
 * acts like radio buttons.
 */
using UnityEngine;

public class LabelChangeBg : MonoBehaviour 
{
    public Transform[] LabelTrans;
    Transform LabelUp;
    Transform LabelDown;
    public bool isDefault = false;

    void Awake()
    {    
        LabelUp = transform.FindChild("LabelUp");
        LabelDown = transform.FindChild("LabelDown");
        // The initial state is applied at Awake, after both child labels have been looked up.
        if (isDefault)
        {
            setSelect(true);
        }
        else
        {
            setSelect(false);
        }
    }


    public void OnClick()
    {
        // When UIManager.CheckPy("Label") returns true, the click is ignored and the selection
        // stays unchanged.
        if (UIManager.CheckPy("Label")) return;
        //首先显示
        setSelect(true);
     
    }

    public void setSelect(bool isSelect)
    {
        if (isSelect)
        {
            // Either child may be missing, so each is checked before it is toggled.
            if(LabelDown)
            LabelDown.gameObject.SetActive(true);
            if(LabelUp)
            LabelUp.gameObject.SetActive(false);
            //通知@Trans中需要关掉显示的对象
            foreach (Transform T in LabelTrans)
            {
                if (T == null) continue;
                if (T != transform && T!=null && T.GetComponent<LabelChangeBg>() != null)
                {
                    // Others are passed false. The deselect branch notifies no one, so the
                    // selection cannot recurse back through the group.
                    T.GetComponent<LabelChangeBg>().setSelect(!isSelect);
                }
            }
        }
        else
        {
            if(LabelUp)
            LabelUp.gameObject.SetActive(true);
            if(LabelDown)
            LabelDown.gameObject.SetActive(false);
        }
    }

}
