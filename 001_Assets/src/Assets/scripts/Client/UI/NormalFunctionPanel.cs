//强化进阶面板
public class NormalFunctionPanel
{
	/// <summary>
	/// Members start at 1, so the default value 0 names no member.
	/// </summary>
	public enum Normal_function { Normal_Qhqh = 1, Normal_Jj = 2 }	//QhJjManager.currControltype
}
