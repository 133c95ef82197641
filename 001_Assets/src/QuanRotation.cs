using UnityEngine;

public class QuanRotation : MonoBehaviour {
    Transform quantrans;

	void Start () {
        quantrans = transform.FindChild("quanquan");
	}
    
    //Update is called once per frame
    void Update () {
        // Turns 10 degrees clockwise about z per frame, so the speed follows the frame rate.
        quantrans.Rotate(Vector3.forward * -10);
	}
}
