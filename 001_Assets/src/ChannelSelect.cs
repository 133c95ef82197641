/*
 * On click, moves the target transform just above this object.
 */
using UnityEngine;

public class ChannelSelect : MonoBehaviour
{


	public Transform trans;
	void OnClick(){

		trans.localPosition = transform.localPosition + new Vector3(0,0.729f,0);
	}
}
