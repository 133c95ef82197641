/*
 * Unity component whose constructor and Main method do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class AndroidActivity : MonoBehaviour
{
	public AndroidActivity ()	{ }
	public void Main ()			{ }

}
