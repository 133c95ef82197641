/*
 * Pulses the UISlicedSprite on this object from alpha 1 down toward 0.1 and back. After lifetime
 * seconds it removes currid from BufferManager's icon table and destroys itself.
 */
using UnityEngine;


public class Bufferitem : MonoBehaviour 
{
    public int currid;
    public float lifetime = 5.0f;

    private float starttime;
    private UISlicedSprite bufferSprite;
    private float bufferalpha = 1;

	// Use this for initialization
	void Start () 
    {
        bufferSprite = this.gameObject.GetComponent<UISlicedSprite>();
        starttime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (bufferSprite)
        {
            bufferSprite.alpha = bufferalpha;
            bufferalpha -= 0.02f;
            if (bufferalpha <= 0.1)
            {
                bufferalpha = 1;
            }
        }

        if (Time.time - starttime >= lifetime)
        {
            // This call only drops the table entry; the Destroy that follows frees the object.
            BufferManager.getInstance().DestroyBufferItem(currid);
            Destroy(this.gameObject);
        }
	}
}
