//帮派界面协议
public enum FunIntDefineServer
{
	E_ADC2S_ASGALLVO = CommandID.BH_LIST,			//帮派列表
	E_ADC2S_ASCKBH = CommandID.BH_DETAILS,			//查看帮派
	E_ADC2S_ASCRBH = CommandID.BH_CREATEBH,			//创建帮派
	E_ADC2S_ASCHANGEMZW = CommandID.BH_APPOINTFBZ,	//任命职位
	E_ADC2S_ASCHANGEBZ = CommandID.BH_ZRBZ,			//转让帮主
	E_ADC2S_ASBHVO = CommandID.BH_ASKFORJOINBH,		//申请加入
	E_ADC2S_GBHGDZO = CommandID.BH_MEMBERLOGLIST	//帮派动态
}
