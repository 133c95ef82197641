/*
 * Caches the sliced sprites of two light transforms at start; clicking does nothing.
 */
using UnityEngine;

public class TaskBtnUpdate : MonoBehaviour
{


	public Transform myLight;
	public Transform otherLight;

	UISlicedSprite mine;
	UISlicedSprite other;

	void Start(){

		mine = myLight.GetComponent<UISlicedSprite>();
		other = otherLight.GetComponent<UISlicedSprite>();
	}

	void OnClick(){
	}
}
