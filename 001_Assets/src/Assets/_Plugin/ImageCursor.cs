using UnityEngine;

/// <summary>
/// Attaching this script to an object will turn it into a UI cursor.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UIImageCursor : MonoBehaviour
{
	public static UIImageCursor mInstance;
	public Camera uiCamera;
	
	Transform mTrans;
	UISprite mSprite;
	UIAtlas mAtlas;
	string mSpriteName;
	
	void Awake ()
	{
		// The last instance to run Awake becomes the static one used by Clear, Set and GetIfDrag.
		mInstance = this;
	}

	void OnDestroy ()
	{
	}
	
	void Start ()
	{
		mTrans = transform;
		mSprite = GetComponentInChildren<UISprite>();
		// Atlas and sprite name are cached here. Set and Clear touch mSprite, so they need Start
		// to have run first.
		mAtlas = mSprite.atlas;
		mSpriteName = mSprite.spriteName;
		// Depth 100 draws the cursor above other widgets.
		mSprite.depth = 100;
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}
	
	void Update ()
	{
		// The cursor follows the mouse only while the sprite has an atlas.
		if (mSprite.atlas != null)
		{
			Vector3 newPos = Input.mousePosition;
			
			if (uiCamera != null)
			{
				// Since the screen can be of different than expected size, we want to convert
				// mouse coordinates to viewport space.
				newPos.x = Mathf.Clamp01(newPos.x / Screen.width);
				newPos.y = Mathf.Clamp01(newPos.y / Screen.height);
				mTrans.position = uiCamera.ViewportToWorldPoint(newPos);
				
				// For pixel-perfect results on orthographic cameras, correction is required.
				// Not sure why, but this extra nudging will do it.
				if (uiCamera.isOrthoGraphic)
				{
					Vector3 lp = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
					// Fixed depth of -8000, independent of the half-pixel result.
					mTrans.localPosition = new Vector3(lp.x, lp.y, -8000f);
				}
			}
			else
			{
				// Simple calculation that assumes that the camera is of fixed size
				newPos.x -= Screen.width * 0.5f;
				newPos.y -= Screen.height * 0.5f;
				mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(newPos, mTrans.localScale);
			}
		}
	}
	public static void Clear()
	{
		if (mInstance && mInstance.mSprite && mInstance.mSprite ) {
			// "Null" is the no-drag marker that GetIfDrag tests for.
			mInstance.mSprite.spriteName = "Null";
		}
	}
	public static void ClearSprite()
	{
		if( mInstance != null )
			Set("Null",new Vector3(40,40,1));
	}
	public static void Set(string sprite, Vector3 scale)
	{
		if( mInstance != null ){
			mInstance.mSprite.spriteName = sprite;
			// The scale is written after MakePixelPerfect, so the given scale is the one that
			// stays.
			mInstance.mSprite.MakePixelPerfect();
			mInstance.transform.localScale = scale;
			// Moves the cursor to the mouse in the same frame instead of waiting for the next
			// Update.
			mInstance.Update();
		}
	}
	public static bool GetIfDrag () {
		if (mInstance && mInstance.mSprite.spriteName != "Null") return true;
		else return false;
	}
}
