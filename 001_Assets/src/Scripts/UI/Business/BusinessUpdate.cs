/*
 * An empty component; Start and Update do nothing.
 */
using UnityEngine;

public class BusinessUpdate : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
}
