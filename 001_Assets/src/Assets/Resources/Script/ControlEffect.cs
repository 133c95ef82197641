/*
 * Shows a set of effect objects on a timer. Every object starts hidden, each is activated once its
 * stime delay has passed, and each is destroyed once its endtime has passed.
 */
using UnityEngine;

public class ControlEffect : MonoBehaviour {
    public GameObject[] currobj;
    public float[] stime;
    public float[] endtime;
    
    /// <summary>
    /// Indexed in step with currobj, so currobj must hold at most 100 entries, and stime and
    /// endtime must hold at least as many entries as currobj.
    /// </summary>
    private float[] starttime = new float[100];
    private int currsort = 0;

    private bool init = false;
	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < currobj.Length; i++)
        {
            starttime[i] = Time.time;
            if (currobj[i] != null)
            {
                currobj[i].active = false;
            }
            
        }

        init = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        CheckUpdate();
	}

    void CheckUpdate()
    {
        if (!init)
        {
            return;
        }

       

        for (int i = 0; i < currobj.Length; i++)
        {
            // Activation restarts starttime, so endtime counts from when the object appeared; e.g.
            // stime 1 and endtime 2 show it at about 1 s and destroy it about 2 s after that.
            if (Time.time - starttime[i] > endtime[i])
            {
                Destroy(currobj[i]);
            }
            else if (Time.time - starttime[i] > stime[i] && currobj[i] && !currobj[i].active)
            {
                starttime[i] = Time.time;
                currobj[i].active = true;  
            }
        }

        if (currobj.Length <= 0)
        {
            init = false;
            Destroy(this.gameObject);
        }
    }
}
