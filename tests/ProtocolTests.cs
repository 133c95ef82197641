/*
 * Calls the DataManager singleton on a four-character hex string and compares the result with a
 * fixed sixteen-entry list.
 */
using System.Collections.Generic;
using Xunit;

public class ProtocolTests
{
	//记录类消息（任务、剧情、副本……）用十六进制位串：每两个字符 8 位，高位在前
	[Fact]
	public void HexRecordBecomesBitsHighFirst()
	{
		List<int> bits = DataManager.getInstance().TypeSixToTwelve("A501");
		Assert.Equal(new List<int> { 1, 0, 1, 0, 0, 1, 0, 1, 0, 0, 0, 0, 0, 0, 0, 1 }, bits);
	}
}
