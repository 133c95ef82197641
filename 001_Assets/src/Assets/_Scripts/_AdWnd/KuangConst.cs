//晶矿等级 (0铁 1铜 2银 3金)
public static class KuangConst
{
	public const int TIE = 0;
	public const int TONG = 1;
	public const int YIN = 2;
	public const int JIN = 3;
}
