/*
 * Cycles the UISprite on this object through sprites named "1" up to maximage, switching once
 * every spacetime seconds and wrapping back to "1".
 */
using UnityEngine;

public class BackimageUpdate : MonoBehaviour {
    float updatetime;
    public float spacetime = 0.8f;
    public int maximage = 7;
    int currimage = 1;
    // Use this for initialization
    void Start()
    {
        updatetime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - updatetime < spacetime)
        {
            return;
        }
        // With the defaults 0.8 and 7, one full loop takes 5.6 seconds.
        updatetime = Time.time;
        transform.GetComponent<UISprite>().spriteName = "" + currimage;
        currimage++;
        if (currimage > maximage)
        {
            currimage = 1;
        }

    }
}
