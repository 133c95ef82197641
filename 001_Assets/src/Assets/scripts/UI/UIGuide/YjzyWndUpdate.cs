using UnityEngine;

/// <summary>
/// Yjzy wnd update.易结宗友窗口UPDATE
/// </summary>
public class YjzyWndUpdate : AllWndEvent {

	// Use this for initialization
	void Start () {
        cWndId = 109;	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void AddFriend()
    {
        YJZYManager.getInstance().AddFriend();
        transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = false;
    }

    void OnActivate(bool isActive)
    {
        // Applies the checkbox state to TeamBack1 through TeamBack10; each must exist and carry
        // YjzyItemUpdate.
        for (int i = 1; i < 11;i++ )
        {
            Transform tf = transform.FindChild("TeamBack" +i);
            tf.GetComponent<YjzyItemUpdate>().Click(isActive);
        }
    }

}
