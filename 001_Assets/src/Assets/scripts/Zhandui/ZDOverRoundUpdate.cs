using UnityEngine;

public class ZDOverRoundUpdate : MonoBehaviour {

	public float speed=1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Degrees per frame about z: speed 1 at 60 fps turns 60 degrees a second.
		transform.Rotate(new Vector3(0,0,speed));
	}
}
