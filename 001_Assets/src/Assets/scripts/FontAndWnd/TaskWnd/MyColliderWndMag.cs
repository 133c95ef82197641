//窗口id (100主界面 123任务; 可接任务页签未能确定, 取 124)
public class MyColliderWndMag
{
	public enum Wnd_id { MAINWND = 100, TASKWND = 123, CANACCEPTWND = 124 }
}
