/*
 * Handles world map input: plays a one-shot sound by id on Start, passes a clicked node to
 * WorldMapManager by the node's name, and closes the map.
 */
using UnityEngine;
using System;

public class WorldMapControl : MonoBehaviour
{
    void Start()
    {
        MusicEffectUpdate.PlayOneShotByID(1015);
    }

    void EnterCopySceneEvent()
    {
        GameObject mobj = UICamera.currentTouch.current;
        // The touched object's name must be a numeric map id, or Convert.ToInt32 throws; type 1
        // also clears the avatar's automatic NPC talk.
        int currMapId = Convert.ToInt32(mobj.name);
        WorldMapManager.getInstance().WorldMapButtonEvent(currMapId, 1);
    }


    //返回上一地图
    void BackMainScene()
    {
        WorldMapManager.getInstance().WorldMapBackScene();

        // After the map closes, a role that is meditating is put back into the sitdown animation.
        if (MeditationManager.GetIfMeditation())
        {
            RoleManager.getInstance().ChangeMainRoleAin("sitdown");
            return;
        }
    }
}
