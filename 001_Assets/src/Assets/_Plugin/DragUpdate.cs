using UnityEngine;

public class UIGuaXCursor : MonoBehaviour {
	public Camera uiCamera;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UISprite iconSprite;
	static bool bshow = false;
	static UIGuaXCursor mInstance = null;
	
	/// <summary>
	/// There is one static instance: the last one to run Awake.
	/// </summary>
	void Awake () { mInstance = this; }
	
	void OnDestroy () { mInstance = null; }
	
	void Start ()
	{
		// Hidden by shrinking, not by deactivating, so the object stays active and can be shown
		// again by scaling it back up.
		transform.localScale = new Vector3(0.001f,0.001f,1);
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}
	
	void Update ()
	{
		// bshow is static and is set only by Set and Clear.
		if (bshow) {
			Vector3 mousePos = Input.mousePosition;
			if (uiCamera != null)
			{
				// Since the screen can be of different than expected size, we want to convert
				// mouse coordinates to viewport space.
				mousePos.x = Mathf.Clamp01(mousePos.x / Screen.width);
				// Viewport coordinates keep the cursor under the mouse for any screen size;
				// Clamp01 keeps it on screen.
				mousePos.y = Mathf.Clamp01(mousePos.y / Screen.height);
				transform.position = uiCamera.ViewportToWorldPoint(mousePos);
				
				// For pixel-perfect results on orthographic cameras, correction is required.
				// Not sure why, but this extra nudging will do it.
				if (uiCamera.isOrthoGraphic)
				{
					Vector3 lp = NGUIMath.ApplyHalfPixelOffset(transform.localPosition, transform.localScale);
					// Depth comes from GlobalObject.gGxCursorPos, not from the half-pixel result.
					transform.localPosition = new Vector3(lp.x, lp.y, GlobalObject.gGxCursorPos);
				}
			}
			else
			{
				// Simple calculation that assumes that the camera is of fixed size
				mousePos.x -= Screen.width * 0.5f;
				mousePos.y -= Screen.height * 0.5f;
				transform.localPosition = NGUIMath.ApplyHalfPixelOffset(mousePos, transform.localScale);
			}
		}
	}
	
	public static void Clear()
	{
		bshow = false;
		if (mInstance) {
			mInstance.transform.localScale = new Vector3(0.001f,0.001f,1);
			// Clearing the drag also resets the dragged object and refreshes the equipment and
			// bag, but only while an instance exists.
			DragUpdate.DragObj = null;
			BaGBagManager.getInstance().UpdateEquipAndBag();
		}
	}
	/// <summary>
	/// dragObj must have a Guaxiang child with a UISprite; its sprite becomes the cursor icon.
	/// </summary>
	public static void Set(Transform dragObj,int bgid){
		if( mInstance != null ){
			bshow = true;
			// Starts at the dragged item's position; Update then moves it to the mouse while bshow
			// is true.
			mInstance.transform.position = dragObj.transform.position;
			Transform other = dragObj.FindChild("GuaName");
			
			other = dragObj.FindChild("Level");
			
			other = dragObj.FindChild("Guaxiang");
			string spritename = other.GetComponent<UISprite>().spriteName;
			mInstance.iconSprite.spriteName = spritename;
			mInstance.transform.localScale = new Vector3(1f,1f,1);
		}
	}
}
