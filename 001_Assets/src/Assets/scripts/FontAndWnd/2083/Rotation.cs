/*
 * Spins around Z at speed degrees per second; a dir of zero reverses direction.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	public float dir;
	public float speed = 10.0f;

	void Start ()
	{
	
	}

	void Update ()
	{
		if(dir!=0)
		transform.Rotate (0, 0,speed * Time.deltaTime);
		else
			transform.Rotate(0, 0, -1*speed * Time.deltaTime);
	}
}
