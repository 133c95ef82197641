/*
 * Singleton whose MouseRelease clears the dragged icon through UIImageCursor.Clear.
 */
using UnityEngine;

//鼠标光标: 松开鼠标时去掉拖拽中的图标
public class CursorManager
{
	private static CursorManager cursorMgr = new CursorManager();
	public static CursorManager getInstance()
	{
		return cursorMgr;
	}

	public void MouseRelease()
	{
		UIImageCursor.Clear();
	}
}
