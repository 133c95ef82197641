/*
 * Single-choice marker: SelectMe hides the "Select" child of every SelectUpdate under the same
 * parent, including this one, and then shows this one's. An object without a "Select" child
 * ignores both calls.
 */
using UnityEngine;

public class SelectUpdate:MonoBehaviour
{
	GameObject selectobj=null;
	
	void Start()
	{
		Transform tran=transform.FindChild("Select");
		if(tran!=null)
		{
			selectobj=tran.gameObject;
		}
	}
	
	void Update()
	{
	}
	
	public void SelectMe()
	{
		SelectUpdate[] supts=transform.parent.GetComponentsInChildren<SelectUpdate>();
		foreach(SelectUpdate supt in supts)
		{
			if(supt)
			{
			    supt.setSelect(false);
			}
		}
		
		if(selectobj)
		{
			selectobj.SetActive(true);
		}
	}
	
	public void setSelect(bool isSelect)
	{
		if(selectobj)
		{
			selectobj.SetActive(isSelect);
		}
	}
}
