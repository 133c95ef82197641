/*
 * A bag slot whose observed item is the PropItem type 1 entry at its index.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIPropSlot : UIItem{
	
	PropItem prop;
	public int index = 0;

	protected override BagItem observedItem{get{ return PropItem.GetItem(1,index);}}
}
