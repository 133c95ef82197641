//功能id (AdUI_BpRw 帮派任务图标 146)
public static class FunIntDefineData
{
	public const int E_CLIMB_RANK_BANGPAIRW = 146;
}
