/*
 * Static helpers that move values between C# types and byte arrays: GB2312/UTF-8 text conversion,
 * fixed-width integers in either byte order, two-decimal fixed-point floats and sub-array copies.
 * In every integer helper, asc true means most significant byte first and false means least
 * significant byte first. The readers mirror the writers, so getInt(getBytes(n, asc), asc) gives n
 * back. SocketSend uses the writers with asc false for its frame header and int fields.
 */
using System;
using System.Text;
using UnityEngine;
public class TypeConvert : MonoBehaviour
{
    
	//string转byte[]
    public static byte[] getChineseByte(string ustr)
    {
        try
        {
            // The text is taken as UTF-8 bytes and then re-encoded to GB2312. If either encoding
            // cannot be obtained, the exception is shown as a warning and null is returned.
            byte[] utf8bytes = Encoding.UTF8.GetBytes(ustr);
            Encoding chs = Encoding.GetEncoding("gb2312");
            return Encoding.Convert(Encoding.UTF8, chs, utf8bytes);
        }
        catch (Exception ex)
        {
            WarnInfoManager.getInstance().ShowWarnInfo(ex.ToString(), 2);
            return null;
        }
    }
	//byte[]转string
    public static String getChineseStr(byte[] ubyte)
    {
        // Unlike the other text helpers this one has no catch, so an encoding failure reaches the
        // caller.
        System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("GB2312");
        string strResult = Encoding.UTF8.GetString(Encoding.Convert(gb2312, Encoding.UTF8, ubyte));
        return strResult;
    }
    public static string UTF8ToGB2312(string str)
{
    try
    {
        System.Text.Encoding uft8 = System.Text.Encoding.GetEncoding(65001);
        System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");

        // The GB2312 bytes are decoded again with GB2312, so the result holds the input text
        // except for characters GB2312 cannot represent, which the encoding's fallback replaces.
        byte[] bt_uft8 = uft8.GetBytes(str);
        byte[] bt_gb2312 = System.Text.Encoding.Convert(uft8, gb2312, bt_uft8);
        string s_r = gb2312.GetString(bt_gb2312);
        return s_r;
    }
    catch (Exception ex)
    {
        WarnInfoManager.getInstance().ShowWarnInfo(ex.ToString(), 2);
        return null;
    }
}
    public static string GB2312ToUTF8(string str)
	{
		try
		{
			System.Text.Encoding uft8 = System.Text.Encoding.GetEncoding(65001);
			System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
			
			byte[] bt_gb2312 = gb2312.GetBytes(str);
			
			byte[] bt_uft8 = System.Text.Encoding.Convert(gb2312, uft8, bt_gb2312);
			string s_r = uft8.GetString(bt_uft8);
			return s_r;
		}
		catch (Exception ex)
		{
		    WarnInfoManager.getInstance().ShowWarnInfo(ex.ToString(), 2);
			return null;
		}
	}

	//把float转换成带2位小数的byte[]
	public static byte[] getBytes(float s,bool asc)
    {
        // Stored in hundredths, and the cast truncates toward zero, so 1.239 is sent as 123 and
        // getFloat reads it back as 1.23.
        int n = (int)(s*100);
        return getBytes(n,asc);
    }
    
	//把byte[]转换成小数点后面带2位float
	public static float getFloat(byte[] buf,bool asc)
    {
        int n = getInt(buf,asc);
        float f=n;
        return f/100;
    }
    
	//unshort转byte[](len=2)
	public static byte[] getByteShort(UInt16 s,bool asc)
	{
		byte[] buf = new byte[2];
		if (asc)
		{
			// Filling from the last index puts the lowest byte last: 0x1234 becomes 12 34 with asc
			// true and 34 12 with asc false.
			for (int cnt = buf.Length - 1; cnt >= 0; cnt--)
			{
				buf[cnt] = (byte)(s & 0xff);
				s >>= 8;
			}
		}
		else
		{
			for (int cnt = 0; cnt < buf.Length; cnt++)
			{
				buf[cnt] = (byte)(s & 0xff);
				s >>= 8;
			}
		}
		return buf;
	}
	//安装指定的顺序 big-ending 转换 成byte[]
    public static byte[] getBytes(int s, bool asc)
    {
        
        byte[] buf = new byte[4];
        if (asc)
        {
            for (int i = buf.Length - 1; i >= 0; i--)
            {
                buf[i] = (byte)(s & 0xff);
                s >>= 8;
            }
        }
        else {
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = (byte)(s & 0xff);
                s >>= 8;
            }
        }

        return buf;
    }

	//long转byte[](len=8)
	public static byte[] getBytes(long s, bool asc)
	{
		
		byte[] buf = new byte[8];
		if (asc)
		{
			for (int i = buf.Length - 1; i >= 0; i--)
			{
				buf[i] = (byte)(s & 0xff);
				s >>= 8;
			}
		}
		else {
			for (int i = 0; i < buf.Length; i++)
			{
				buf[i] = (byte)(s & 0xff);
				s >>= 8;
			}
		}
		
		return buf;
	}//安装指定的顺序 big-ending 转换 成 short/int
    public static short getShort(byte[] buf, bool asc)
    {
        short r = 0;
        // The whole of buf is folded in, so its length sets the width. With asc false the last
        // byte counts as most significant, so {0x34, 0x12} gives 0x1234.
        if (!asc)
        {
            for (int i = buf.Length - 1; i >= 0; i--)
            {
                r <<= 8;
                r |= (short)(buf[i] & 0xFF);
            }
        }
        else
        {
            for (int i = 0; i < buf.Length; i++)
            {
                r <<= 8;
                r |= (short)(buf[i] & 0xFF);
            }
        }
        return r;
    }
    public static int getInt(byte[] buf, bool asc)
    {
        int r = 0;
        if (!asc)
        {
            for (int i = buf.Length - 1; i >= 0; i--)
            {
                r <<= 8;
                r |= (buf[i] & 0xFF);
            }
        }
        else {
            for (int i = 0; i < buf.Length; i++)
            {
                r <<= 8;
                r |= (buf[i] & 0xFF);
            }
        }
        return r;
    }
    public static long getLong(byte[] buf, bool asc)
    {
        long r = 0;
        if (!asc)
        {
            for (int i = buf.Length - 1; i >= 0; i--)
            {
                r <<= 8;
                r |= (long)(buf[i] & 0xFF);
            }
        }
        else {
            for (int i = 0; i < buf.Length; i++)
            {
                r <<= 8;
                r |= (long)(buf[i] & 0xFF);
            }
        }

        return r;
    }

    
    //每次都调用c++的function不如手动代码复制方便
    public static byte[] GetBytes(byte[] inArray,int startlen,int endlen)
    {
        // Copies the half-open range from startlen up to but not including endlen, so GetBytes(a,
        // 2, 6) returns a[2] to a[5]. An endlen below startlen makes the array size negative, and
        // the allocation throws.
        byte[] res = new byte[endlen - startlen];
        for (int i=startlen;i<endlen;i++)
        {
            res[i - startlen] = inArray[i];
        }
        return res;
    }

}
