//阵型协议
public enum CmdID
{
	INLINE = CommandID.FIGHT_CHANGELIEUP,	//阵型位之间交换
	UNLINE = CommandID.FIGHT_JOINLEAVE		//上阵/下阵 (伙伴id为0即下阵)
}
