//网络事件
public class k
{
	/// <summary>
	/// CSEnterBattle reuses the numeric value of ROLE_INOUTSCENE.
	/// </summary>
	public enum NetEvent { CSEnterBattle = CommandID.ROLE_INOUTSCENE }
}
