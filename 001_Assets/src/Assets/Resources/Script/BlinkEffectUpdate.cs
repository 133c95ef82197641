/*
 * Pulses the alpha of the UIPanel on this object while setBlink(true) is in effect, fading it by
 * 0.02 each frame and then jumping back to full.
 */
using UnityEngine;

public class BlinkEffectUpdate : MonoBehaviour
{    
    private UIPanel currpanel;

    private bool startBlink = false;
    private float objalpha = 1;

	// Use this for initialization
	void Start () {

        currpanel = this.gameObject.GetComponent<UIPanel>();
    }

    void Update()
    {
        if (startBlink && currpanel)
        {
            currpanel.alpha = objalpha;
            objalpha -= 0.02f;
            // A cycle takes about 45 frames, since 1 - 45 × 0.02 reaches 0.1, so the lowest alpha
            // the panel shows is about 0.12.
            if (objalpha <= 0.1)
            {
                objalpha = 1;
            }
        }

    }

    public void setBlink(bool blink)
    {
        startBlink = blink;
    }

}
