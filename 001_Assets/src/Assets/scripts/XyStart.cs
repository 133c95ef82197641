/*
 * Holds the selected friend id and FBID as statics that other scripts share. On click it sends a
 * packet built from the nine LineDragUpdate slots, then sends another request or loads scenes
 * depending on type and FBID.
 */
using UnityEngine;

public class XyStart : MonoBehaviour
{
    public static int FBID = 0;
    void Start()
    {

    }

    void Update()
    {

    }

    public static int friendId = 0;

    public int type = 1;

    /// <summary>
    /// Slots are IconBack1 to IconBack9 under the parent's IconBack child. The components
    /// themselves are rewritten: a type 3 slot becomes type 1 with id 999, and any other slot
    /// becomes type 0 and keeps its id.
    /// </summary>
    void click()
    {
        int[] data = new int[9];
        int[] data1 = new int[9];
        LineDragUpdate[] clist = new LineDragUpdate[data.Length];
        Transform iconback = transform.parent.FindChild("IconBack");
        for (int i = 1; i <= 9; i++)
        {
            clist[i - 1] = iconback.FindChild("IconBack" + i).GetComponent<LineDragUpdate>() as LineDragUpdate;
        }
        for (int i = 0; i < data.Length; i++)
        {
            if (clist[i].type == 3)
            {
                clist[i].type = 1;
                clist[i].id = 999;
            }
            else
            {
                clist[i].type = 0;
            }
        }
        SocketSend.SendDataToServer("d%d%d%d%d%d%d%d%d%d%d%d%d%d%d%d%d%d%d%d%d", new object[]{
                1286,1,friendId,clist[0].type,clist[0].id,clist[1].type,clist[1].id,clist[2].type,clist[2].id,clist[3].type,clist[3].id,
            clist[4].type,clist[4].id,clist[5].type,clist[5].id,clist[6].type,clist[6].id,clist[7].type,clist[7].id,clist[8].type,clist[8].id});
        // Type 1 sends a request with XyCgManager's XyCgId. Otherwise FBID 0 loads battle scenes
        // through DevilTrialManager, and a nonzero FBID is sent in its own packet.
        if (type == 1)
        {
            SocketSend.SendDataToServer("d%d%d", new object[] { 1299, 1, XyCgManager.getInstance().XyCgId });
        }
        else if (FBID == 0)
        {
            DevilTrialManager.getInstance().LoadBattleScenes();
        }
        else
        {
            SocketSend.SendDataToServer("d%d%d%d",
                new object[] { 515, FBID, -10, -4 });
        }
        GameObject obj = GameObject.Find("AdUI_BZ");
        if (obj != null)
        {
            Destroy(obj);
        }
    }
}
