/*
 * Links a UIInput to a native Android edit dialog through static members of the Java
 * EditTextFactroy class. One shared instance handles all inputs, and open refuses while a session
 * is active. Each read of text or done queries the Java side again. Once done reports completion,
 * the active flag clears so another input can open.
 */
using UnityEngine;

public class UIInputEnforce  {

	public static UIInputEnforce enforce;

	public static UIInput input;

	private string mText;
	
	private bool mDone;

	private bool mActive;

	private int type;
	
	private bool correct;
	
	private bool multiLine;
	
	private bool password;
	
	private string hint;

	private string defaultText;

	public static UIInputEnforce open(UIInput uiinput, string defaultText, 
	                                  int type,bool correct, bool multiLine, bool password, string hint)
	{
		if(enforce == null)
		{
			enforce = new UIInputEnforce();
		}
		// Returns null while a session is active and an input is registered; the caller must treat
		// null as "dialog busy".
		if((enforce.mActive && input != null) || (input==uiinput && enforce.mActive))
		{
			return null;
		}
		enforce.mActive = true;
		enforce.mDone = false;
		enforce.init (defaultText, type,  correct, multiLine, password, hint);
		input = uiinput;
		return enforce;
	}

	public static void destory(UIInput uiinput)
	{
		// Only the registered input can unregister itself; the active flag is not changed here.
		if(input != null && uiinput.Equals(input))
		{
			input = null;
		}
	}


	public string text{
		get{
			AndroidJavaClass jc = new AndroidJavaClass("com.gamebox.u3d.EditTextFactroy");	
			string editstr = jc.GetStatic<string>("editStr");
			// Each read replaces mText with editStr from Java, so a value from the setter is not
			// returned.
			mText = editstr;
			return mText;
		}
		set{

			mText = value;
		}
	}
	
	public bool done{
		get{

			AndroidJavaClass jc = new AndroidJavaClass("com.gamebox.u3d.EditTextFactroy");	
			mDone = jc.GetStatic<bool>("editDone");
			
			// Clearing mActive here is what lets open accept the next request.
			if(mDone){
				mActive = false;
			}
			return mDone;
		}
	}
	
	
	public bool active{
		get{
			return mActive;
		}
	}

	public void init(string defaultText,  int type, bool correct, bool multiLine, bool password, string hint)
	{
		this.defaultText = defaultText;
		this.type = type;
		this.correct = correct;
		this.multiLine = multiLine;
		this.password = password;
		this.hint = hint;
		open();
	}

	public void open ()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.gamebox.u3d.EditTextFactroy");
		AndroidJavaObject edit = jc.GetStatic<AndroidJavaObject>("editDialog");

		edit.Call("init", defaultText, type,  correct, multiLine, password, hint);
		
		edit.Call("open");
	}
}
