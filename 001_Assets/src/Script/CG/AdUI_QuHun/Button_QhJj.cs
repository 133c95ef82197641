using UnityEngine;

public class Button_QhJj : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Button click handler; opens the main QH window through the manager.
	/// </summary>
	void QhButtonClick()
    {
		QhJjManager.getInstance().LoadQhMainUI();
	
	}
}
