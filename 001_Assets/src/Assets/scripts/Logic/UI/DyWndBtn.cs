/*
 * Marks this object's LabelChangeBg as selected when LoadRoleLabel is called.
 */
using UnityEngine;

public class DyWndBtn : MonoBehaviour
{
    void LoadRoleLabel()
    {
        transform.GetComponent<LabelChangeBg>().setSelect(true);
    }
}
