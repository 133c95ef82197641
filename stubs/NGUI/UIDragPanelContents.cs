// stand-in for NGUI 2.x UIDragPanelContents: passes presses on a list item to its UIDraggablePanel
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start ()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress (bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}
}
