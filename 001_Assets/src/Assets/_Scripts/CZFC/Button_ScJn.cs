/*
 * Button handler that toggles the skill window open or shut through ScJnManager.
 */
using UnityEngine;

public class Button_ScJn : MonoBehaviour {

    void ButtonWndEvent() 
    {
        ScJnManager.getInstance().LoadScJnWnd();
    }
}
