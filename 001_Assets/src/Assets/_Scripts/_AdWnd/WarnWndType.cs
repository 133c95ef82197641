//提示类型
public static class WarnWndType
{
	public const int WANRN_INFO = 4;
	public const int WARN_BTN_YESNO = 32;	//世界BOSS结束冷却的确认框: AllWndEvent 的 32 比较元宝后发 596 REFRESH_CDTIME
}
