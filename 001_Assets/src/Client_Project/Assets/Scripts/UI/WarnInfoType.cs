//提示类型
public static class WarnInfoType
{
	/// <summary>
	/// Equals the 4 passed as the type to ShowWarnInfo in this code.
	/// </summary>
	public const int eInfoList = 4;
}
