using UnityEngine;

/// <summary>
/// Every method here has an empty body, so attaching this component changes nothing at runtime.
/// </summary>
public class TrialCopiesUpdate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}

	void Update () {
	
	}
	void Check()
	{
		
	}
}
