/*
 * Destroys this object and its children once playnum × playtime seconds have passed since Start or
 * since the last Resettime call; e.g. 3 plays of 1.0 s end after 3 s.
 */
using UnityEngine;

public class EffectTimeUpdate : MonoBehaviour {
    public float playtime = 1.0f;        // 播放时间
    public int playnum = 1;       // 播放次数

    private float currtime = 1;

    private bool init = false;

	// Use this for initialization
	void Start () {

        currtime = Time.time;
        init = true;
	}

    
	// Update is called once per frame
	void Update () {

        if (init)
        {
            if (Time.time - currtime > playnum * playtime)
            {
                DestoryObj();
            }
        }
	
	}

    void DestoryObj()
    {
        //destory child
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        Destroy(this.gameObject);
    }

    //更改
    public void Resettime(int pnum = 1, float ptime = 100.0f)
    {
        // Restarts the countdown; with the default arguments the object lives 100 more seconds. A
        // call made before Start is overridden when Start resets currtime.
        currtime = Time.time;
        playnum = pnum;
        playtime = ptime;
    }
}
