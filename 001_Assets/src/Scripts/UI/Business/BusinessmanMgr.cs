/*
 * An empty component; Start and Update do nothing.
 */
using UnityEngine;

public class BusinessmanMgr : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
