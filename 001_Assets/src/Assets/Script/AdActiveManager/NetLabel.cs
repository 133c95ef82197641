//活动协议 (日志写 0x539)
public enum NetLabel { LABEL_ADACTIVE = CommandID.XYHD_ADDHY }
