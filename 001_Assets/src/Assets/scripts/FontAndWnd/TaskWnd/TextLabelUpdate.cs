/*
 * Gives ButtonTaskEvent a receiver that takes no action.
 */
using UnityEngine;

public class TextLabelUpdate : MonoBehaviour 
{
	void ButtonTaskEvent()
	{
	}
}
