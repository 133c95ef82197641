/*
 * An empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class Xy : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	

}
