/*
 * Unity component whose Start, Update and setInfo methods do nothing.
 */
using UnityEngine;

public class AdZm_TipsUpdate : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
    public void setInfo(int pid)
    {
    }
}
