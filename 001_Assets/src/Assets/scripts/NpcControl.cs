/*
 * Holds the id of the NPC this object represents, set through SetNpcId.
 */
using UnityEngine;

public class NpcControl : MonoBehaviour {
	public int mNpcId;

	public void SetNpcId(int id){
		mNpcId = id;
	}
}
