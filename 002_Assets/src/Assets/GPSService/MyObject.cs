/*
 * Unity component whose Start, Update and Main methods do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MyObject : MonoBehaviour
{
	public void Start ()	{ }
	public void Update ()	{ }
	public void Main ()		{ }

}
