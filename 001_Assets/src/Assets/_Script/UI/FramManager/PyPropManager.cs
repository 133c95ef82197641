/*
 * Drives the py attribute window for the main role and partners with two tables keyed by role id.
 * pyTable holds signed deltas from UpdatePyProp, and pYProptable holds committed values from
 * SavePropdata. LoadPyWnd reuses or creates the AdItem_PY window, stores it as RoleManager's
 * cWndObj, then calls LoadPropdata. LoadPropdata shows the deltas from pyTable, draws value bars
 * from pYProptable and sets the cost label. The isSave flag decides whether pycheck asks for
 * confirmation before a window closes; closePyWnd and pySaveAndClose reset it by closing.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class PyPropManager:MonoBehaviour{

	#region PrivateValue
    static PyPropManager pyPropMgr = new PyPropManager();
	/// <summary>
	/// Role id to the last propStru of deltas; ClearTable writes null, which getPyValue then treats
	/// the same as a missing key.
	/// </summary>
	Hashtable pyTable = new Hashtable();
	#endregion

	public struct propStru{
		public int lil;
		public int linl;
		public int shenf;
		public int tiz;
	}

	/// <summary>
	/// Role id to committed attribute values; LoadPropdata draws bars and sets BtnPY only for roles
	/// that have an entry here.
	/// </summary>
	Hashtable pYProptable = new Hashtable();
	GameObject pYWndObj;
	public GameObject CloseObj;

	/// <summary>
	/// Static index choosing which cost button LoadPropdata initialises: 0, 1 or 2, with any other
	/// value falling back to Button_TQCZ.
	/// </summary>
	public static int currBtn;
	/// <summary>
	/// Starts true; pycheck only shows the discard prompt while this is false.
	/// </summary>
	bool isSave = true;

    /// <summary>
    /// Full bar width in local-scale units; the first SetProp scales bars against it and clamps to
    /// 190.
    /// </summary>
    int maxPropValue = 190;

	public static PyPropManager getInstance(){
		return pyPropMgr;
	}

	#region PublicFunc

	/// <summary>
	/// Resetting isSave to true means a later pycheck won't prompt until something sets it false
	/// again.
	/// </summary>
	public void closePyWnd()
	{
		if(CloseObj != null)
		{
			isSave = true;
			
			GameObject.Destroy(CloseObj);
			UIManager.DestroyCurrWnd (CloseObj.name, true);
			UIImageCursor.Clear ();
			UIManager.SetWndUpdate (true);
			UIManager.DestroyChatListObj (CloseObj);
			CloseObj = null;
		}	
	}
	/// <summary>
	/// Lets PyPropUpdate run its confirm action before closing, and does nothing when no py window
	/// is loaded.
	/// </summary>
	public void pySaveAndClose(){
		if(pYWndObj != null){
			pYWndObj.GetComponent<PyPropUpdate>().PySureEvent();
			closePyWnd();
		}
	}
	public GameObject getPyWndObj(){
		return pYWndObj;
	}
	public void setIsSave(bool isSave){
		this.isSave = isSave;
	}
	public bool getIsSave(){
		return isSave;
	}
	public void LoadPyWnd(int currid){
	     pYWndObj = RoleManager.getInstance().cWndObj;
		if(pYWndObj == null){
		  	GameObject.Destroy(pYWndObj);
		  	pYWndObj = UIManager.AddSinglePrefabObj("AdUI_Role","AdItem_PY");
		}
		// Only a current window already named AdItem_PY is reused; anything else is replaced with
		// a fresh AdItem_PY from AdUI_Role and written back to cWndObj.
		if(pYWndObj.name != "AdItem_PY"){
		  	GameObject.Destroy(pYWndObj);
		  	pYWndObj = UIManager.AddSinglePrefabObj("AdUI_Role","AdItem_PY");
		}
        RoleManager.getInstance().cWndObj = pYWndObj;
		LoadPropdata(currid);
	}
	#endregion

	#region
	/// <summary>
	/// Reloads only when a window exists; the result is true either way.
	/// </summary>
	public bool UpdatePyProp(int roleid) {
		if (pYWndObj == null) {
			return true;
		}
		 Transform ptrans = pYWndObj.transform.FindChild ("Item_New_Culture");
		LoadPropdata(roleid);
		return true;
	}

	#endregion

	public void LoadPropdata(int roleid){
		if(pYWndObj == null)
			return;

		string cIndexbtnName = "Button_TQCZ";
		switch (currBtn) {
			case 0:
			cIndexbtnName = "Button_TQCZ";
			break;
			case 1:
			cIndexbtnName = "Button_KSCZ";
			break;
			case 2:
			cIndexbtnName = "Button_YHCZ";
			break;
		}
		if (pYWndObj) {
			Transform ptrans = pYWndObj.transform.FindChild ("Buttons/"+cIndexbtnName);
			ptrans.GetComponent<AdButtonUpdate> ().InitButEvent ();
		}

		string name = "";
		int getLangu= 0;
		if(roleid == 999)//如果是用户
		{
			propStru tempPropStru = new propStru();
			if(getPyValue(roleid,ref tempPropStru))//查找改用户培养的属性，如果能查到  则更新 
			{
				UpdatePyProp(roleid, tempPropStru);
			}
			else if(pYWndObj)//如果找不到  
				pYWndObj.GetComponent<PyPropUpdate>().ControlPyButtonShow(true);
			name =  RoleManager.getInstance().GetMainRoleName();
			getLangu = RoleManager.getInstance().GetMainRoleGrade();
		}
	   else{
			name = PartnerManager.GetPartnerName(roleid);
			getLangu =  PartnerManager.getPartnerLevel(roleid);
			propStru tempPropStru = new propStru();
			if(getPyValue(roleid,ref tempPropStru))
			{
				UpdatePyProp(roleid, tempPropStru);
			}
			else if(pYWndObj)
				pYWndObj.GetComponent<PyPropUpdate>().ControlPyButtonShow(true);
		}
		
		
		// For example, grade 10 gives a cap of 60, and 60/60/60/60 deactivates BtnPY while any
		// lower value keeps it active.
		if (pYProptable [roleid] != null) {
			propStru rolePro = (propStru)pYProptable [roleid];
			int getMaxPro = GetPropMaxValue (getLangu);
			Transform ptrans = pYWndObj.transform.FindChild ("ShuxingBar");
			SetProp (ptrans, "liliang3", "liliang2", rolePro.lil, getMaxPro);
			SetProp (ptrans, "lingli3", "lingli2", rolePro.linl, getMaxPro);
			SetProp (ptrans, "shenfa3", "shenfa2", rolePro.shenf, getMaxPro);
			SetProp (ptrans, "tizhi3", "tizhi2", rolePro.tiz, getMaxPro);
			if (rolePro.lil == rolePro.linl && rolePro.linl == rolePro.shenf && rolePro.shenf == rolePro.tiz && rolePro.tiz == getMaxPro) {
				pYWndObj.transform.FindChild ("BtnPY").GetComponent<AdButtonUpdate> ().SetActiveState (false);
			} else {
				pYWndObj.transform.FindChild ("BtnPY").GetComponent<AdButtonUpdate> ().SetActiveState (true);	
			}
			pYWndObj.transform.FindChild ("BtnPY/LabelUp").gameObject.SetActive (true);
		}
		// The cost label is always read from Button_TQCZ, whichever button currBtn selected.
		Transform ptrans1 = pYWndObj.transform.FindChild("Buttons/Button_TQCZ");
		ptrans1 = ptrans1.FindChild ("tongqian");
		ptrans1.GetComponentInChildren<UILabel> ().text = "("+GetPyTongQianNum(roleid)+"铜钱)";
	}
	public int GetPyTongQianNum(int roleid)
	{
		int glevel = 0;
		if(roleid == 999)//如果是用户
			glevel = RoleManager.getInstance().GetMainRoleGrade();
		else
			glevel = PartnerManager.getPartnerLevel(roleid);
		int getLangu = glevel;
		int cinDaoPiont ;				
		// Tiers use strict greater-than, so grade 100 costs 20000, 101 costs 50000, and 40 or
		// below costs 400.
		if(getLangu  > 100)
			cinDaoPiont = 50000;
		else if(getLangu > 85)
			cinDaoPiont = 20000;
		else if(getLangu > 70)
			cinDaoPiont = 10000;
		else if(getLangu > 55)
			cinDaoPiont = 2000;
		else if(getLangu > 40)
			cinDaoPiont = 1000;
		else 
			cinDaoPiont = 400;
		return cinDaoPiont;
	}
	void SetProp(Transform ptrans , string cwndname, string progressname, int currprop, int maxprop){
		
		Transform wtrans = ptrans.FindChild(cwndname);
		
		wtrans.GetComponent<UILabel>().text = currprop + "/" +maxprop;
		wtrans = ptrans.FindChild(progressname);
		// The integer product and division run before conversion to float, so widths truncate:
		// 190*30/60 = 95, 190*1/60 = 3. Zero or negative results become 0.001.
		float xscale = maxPropValue*currprop/maxprop;
		if(xscale <= 0) xscale = 0.001F;
		if(xscale >190.0f ) xscale = 190;
		
		Vector3 oldscal = wtrans.transform.localScale;
		wtrans.transform.localScale = new Vector3(xscale, oldscal.y,oldscal.z);
	}
	/// <summary>
	/// Overwrites the committed entry for partnerid and redraws at once through LoadPropdata.
	/// </summary>
	public void SavePropdata(int userid, int partnerid, int lil, int linl, int shenf, int tiz)
	{	
		propStru pStru;
		pStru.lil = lil;
		pStru.linl = linl;
		pStru.shenf = shenf;
		pStru.tiz = tiz;
		pYProptable [partnerid] = pStru;
		LoadPropdata(partnerid);
	}
	/// <summary>
	/// Grade 10 gives 10*4+20 = 60.
	/// </summary>
	private int GetPropMaxValue(int grade){
		return grade*4+20;	
	}

	/// <summary>
	/// Passes GlobalObject.gMySelfId as the user, so the user check in the next overload always
	/// passes.
	/// </summary>
	public void UpdatePyProp(int partnerId, propStru pStru) {
		UpdatePyProp(GlobalObject.gMySelfId, partnerId, pStru.lil, pStru.linl, pStru.shenf, pStru.tiz);
	}
	/// <summary>
	/// Updates for other users are ignored; otherwise the deltas are stored even with no window
	/// open, so a later LoadPropdata can still show them.
	/// </summary>
	public void UpdatePyProp(int userid, int partnerid, int lil, int linl, int shenf, int tiz) {
		if (userid != GlobalObject.gMySelfId) {
			return;
		}
		propStru pStru = new propStru();
		pStru.lil = lil;
		pStru.linl = linl;
		pStru.shenf = shenf;
		pStru.tiz = tiz;
		savePyValue(partnerid, pStru);
		if (pYWndObj == null) {
			return;
		}
		// Hides the py buttons once deltas exist; LoadPropdata shows them again when a role has no
		// stored deltas.
		pYWndObj.GetComponent<PyPropUpdate>().ControlPyButtonShow(false);
		Transform ptrans = pYWndObj.transform.FindChild ("Item_New_Culture");
		SetProp (ptrans, "liliang", lil);
		SetProp (ptrans, "lingli", linl);
		SetProp (ptrans, "shenfa", shenf);
		SetProp (ptrans, "tizhi", tiz);
	}

	/// <summary>
	/// Ignores the passed transform and looks up the label under RoleManager's cWndObj. Zero or
	/// positive values show green with a plus, e.g. 5 gives "+5"; negatives show red, e.g. "-3".
	/// </summary>
	private void SetProp(Transform ptrans , string propwndname, int propvalue){
		string sign = "";
		ptrans = RoleManager.getInstance().cWndObj.transform;
		Transform wtrans = ptrans.FindChild("Item_New_Culture/ShuxingNew/" +propwndname + "3");
		if(propvalue >= 0){
			sign = "+" + propvalue;
			wtrans.GetComponent<UILabel>().color = new Color(0,1,0,1);
		}
		else{
			sign = ""+propvalue;
			wtrans.GetComponent<UILabel>().color = new Color(1,0,0,1);
		}
		wtrans.GetComponent<UILabel>().text = sign;
	}
	
	/// <summary>
	/// With a py window open and isSave false, stores this object in CloseObj only if none is
	/// stored yet, then shows a warning dialog. Otherwise destroys this window at once with the
	/// same UI cleanup as closePyWnd.
	/// </summary>
	public void pycheck(){
		if(PyPropManager.getInstance().getPyWndObj() != null && !(PyPropManager.getInstance().getIsSave())){
			
			if(PyPropManager.getInstance().CloseObj ==null)			
				PyPropManager.getInstance().CloseObj = this.gameObject;
			WarnInfoManager.getInstance().ShowWarnFram5("有未保存的培养属性值, 确定放弃?",20,"提示",0,0,"",0);
		}else{
			GameObject.Destroy(this.gameObject);
			UIManager.DestroyCurrWnd (this.gameObject.name, true);
			UIImageCursor.Clear ();
			UIManager.SetWndUpdate (true);
			UIManager.DestroyChatListObj (this.gameObject);
		}
	}
	
	public void savePyValue(int partnerId, propStru pStru)
	{
		pyTable[partnerId] = pStru;
	}
	
	public bool getPyValue(int partnerId, ref propStru pStru)
	{
		// A missing key returns false and leaves pStru unchanged.
		if(pyTable[partnerId] == null) return false;

		pStru = (propStru)pyTable[partnerId];
		
		return true;
	}
	/// <summary>
	/// 清除属性数据。
	/// </summary>
	/// <param name="partnerId"></param>
	public void ClearTable(int partnerId)
	{
		pyTable[partnerId] = null;
	}
}
