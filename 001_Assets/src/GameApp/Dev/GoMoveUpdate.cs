/*
 * On click, moves the main role, if present, to the monster team position via its RoleUpdate.
 */
using UnityEngine;

public class GoMoveUpdate : MonoBehaviour {

	void OnClick () 
    {
        GameObject mainrole = RoleManager.getInstance().GetMainRoleObj();
        if (mainrole != null)
        {
            Vector3 movePos = MonsterManager.getInstatce().GetMonsterTeamPos();
            mainrole.GetComponent<RoleUpdate>().MoveRole(movePos, 1, false, 0);
        }
	}
}
