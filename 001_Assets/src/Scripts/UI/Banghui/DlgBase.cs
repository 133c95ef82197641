//对话框
public class DlgBase
{
	public class BtnGroup_t
	{
		public const int Btn_OK = 0;	//只有确定按钮 (ShowWarnFram 类型0)
	}
}
