/*
 * Start caches the "Button_Born" object as current. Once target is set and isMoving is raised, the
 * next Update moves this object by the target-minus-current offset and clears the flag.
 */
using UnityEngine;

public class playerScript : MonoBehaviour {

    public GameObject current;
    public GameObject target;
    public bool isMoving = false;
	// Use this for initialization
	void Start () 
	{
        current = GameObject.Find("Button_Born");     
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isMoving)
        {
            float x = target.transform.position.x - current.transform.position.x;//得到x轴的偏移量
            float y = target.transform.position.y - current.transform.position.y;//得到y轴的偏移量
            float z = target.transform.position.z - current.transform.position.z;
            // Translate defaults to Space.Self, so the offset is applied along this object's local
            // axes.
            this.transform.Translate(x, y, z);
            isMoving = false;
        }
	}
}
