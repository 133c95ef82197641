/*
 * Turns a press-and-hold on a draggable item into a drag with an image cursor. OnPress records the
 * item's sprite, and LateUpdate waits DROP_SLEEP_TIME seconds of holding before it shows the
 * cursor and hands the press to the scroll panel. Releasing either mouse button clears the state.
 * The cursor name and scale are static, so all instances share one cursor.
 */
using UnityEngine;


public class DragBaseUpdate : MonoBehaviour
{
    public int dragid;
    public GameObject dragObj;
    public bool startDrop = false;
    public bool canDrop = true;
    public static float DROP_SLEEP_TIME = 1.0f;

    private float tempTime;
    private bool mouseMove = false;
    private bool pressDown = false;
    private Vector3 tempMousePos = Vector3.zero;
    private float presstime = 0;

    protected static bool placeobj = false;  // 放置物体
    protected static GameObject dragItemObj = null;

    public bool finDutTime = false;

    public static bool releaseUpdate = true;


    private static string cursorname = string.Empty;
    private static Vector3 cursorscale = Vector3.one;
    void OnPress()
    {
        if (dragid == 0)
        {
            return;
        }
        if (dragObj == null)
        {
            return;
        }

        presstime = Time.time;
        pressDown = true;
        

        cursorname = dragObj.GetComponent<UISprite>().spriteName;
        cursorscale = dragObj.GetComponent<UISprite>().transform.localScale;
    }

    /// <summary>
    /// Moving before the hold time has elapsed clears pressDown, so LateUpdate never switches that
    /// press into drag mode; after the switch, each drag refreshes the cursor.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        presstime = Time.time;
        pressDown = false;

        if (!finDutTime)
        {
            return;
        }

        UpdateCursor();
    }

    void UpdateCursor()
    {
        if (cursorname != string.Empty)
            UIImageCursor.Set(cursorname, cursorscale);
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            SetReleaseMose();

            //Enable scrolling panel
            UIDragPanelContents drag = gameObject.GetComponent<UIDragPanelContents>();
            if (drag)
                drag.enabled = true;
        }
    }

    /// <summary>
    /// Disables the item's UIDragPanelContents and presses its draggable panel directly; Update
    /// turns the component back on when the mouse button is released.
    /// </summary>
    void ButDownDrag()
    {
        //Disable scrolling panel
        UIDragPanelContents drag = gameObject.GetComponent<UIDragPanelContents>();

        if (drag)
        {
            drag.enabled = false;
            drag.draggablePanel.Press(true);
        }
    }

    void LateUpdate()
    {
        // With the default of 1.0 s, a press at 3.0 s that is never dragged enters drag mode on
        // the first LateUpdate at or after 4.0 s.
        if (pressDown && Time.time - presstime >= DROP_SLEEP_TIME)   // 滑动
        {
            pressDown = false;
            finDutTime = true;
            UpdateCursor();
            ButDownDrag();
        }
    }

    protected void SetReleaseMose()
    {
        finDutTime = false;
        pressDown = false;
        cursorname = string.Empty;
        UIImageCursor.Clear();
    }

    /// <summary>
    /// Returns the object hit by UICamera's last raycast, or null when no collider was hit.
    /// </summary>
    protected GameObject GetHitObjid()
    {
        GameObject tar = null;
        RaycastHit hit = UICamera.lastHit;
        if (hit.collider)
        {
            tar = hit.collider.gameObject;
        }
        return tar;
    }
}
