//旧版帮会界面协议
public enum E_WillToSrv
{
	/// <summary>
	/// Values come from CommandID, so members that name the same command as FunIntDefineServer,
	/// such as BH_LIST, share its value.
	/// </summary>
	ENUM_ToSrvRecieveBhontheList = CommandID.BH_LIST,
	ENUM_ToSrvRecieveBangHuiDataFromDb = CommandID.BH_DETAILS,
	ENUM_ToSrvSearchBangHui = CommandID.BH_QUERY,
	ENUM_ToSrvCheckBHName = CommandID.BH_CREATEBH,
	ENUM_ToSrvModifyBangPaiInfo = CommandID.BH_MODIFYTEXT,
	ENUM_ToSrvPromoteUserOrFire = CommandID.BH_APPOINTFBZ,
	ENUM_ToSrvTransferLeaderPower = CommandID.BH_ZRBZ,
	ENUM_ToSrvKickUserOutOfBangPai = CommandID.BH_OUTBH,
	ENUM_ToSrvBangHuiApply = CommandID.BH_ASKFORJOINBH,
	ENUM_ToSrvYanZhengUserSignUpState = CommandID.BH_CONTROLASKFOR,
	ENUM_ToSrvGetBangHuiShenQing = CommandID.BH_ASKFORLIST,
	ENUM_ToSrvShowBangHuiEvents = CommandID.BH_MEMBERLOGLIST,
	ENUM_ToSrvFrmHaveBangHuiShowConcreteInfo = CommandID.BH_CANCELASKFOR,	//已申请时按钮为"撤销"
	/// <summary>
	/// These last two come from the ROLE and UI command groups rather than BH.
	/// </summary>
	ENUM_ToSrvCheckUserPro = CommandID.ROLE_CHECKOTHER,
	ENUM_ToSrvAddUserFriend = CommandID.UI_ADDFRIEND
}
