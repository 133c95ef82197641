/*
 * Packs typed arguments into a byte body, encrypts it, and wraps it in a frame for
 * MainClientUpdate.Send. The frame holds a 2-byte total length, a 2-byte fixed value, the
 * encrypted body and one trailing zero byte. Both header fields are written low byte first through
 * TypeConvert. Callers across the UI pass a format such as "d%d%s" followed by matching values.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class SocketSend : MonoBehaviour
{
    private struct StruHead
    {
        public ushort length;
        public ushort token;
    }
    private static Dictionary<string,int> cf;
 
    /// <summary>
    /// Counts every byte of the frame outside the body: 2 for the length, 2 for the fixed value and
    /// 1 for the trailing zero.
    /// </summary>
    const int mHeadLen = 5;    //消息头大小
    const int BufferSize=64;
    //发送数据到服务器(数据格式)
    //参数说明： FormatString 数据类型格式字符串，
    // 如"%d%s%d"表示后面的可变参数列表data（int,string,int）,int和string只能为小写
    //如："%d","%s","%d%s"...等等
    //最佳效率：将FormatString 和 data 尽量做到每个引用都有一对一来的类型，这样解析最快
    public static void SendDataToServer(string FormatString, params object[] data)
    {
        if (FormatString == string.Empty) return;

        byte[] buff = new byte[BufferSize];//临时变量
        List<byte> tempSend=new List<byte>();//缓冲区,发送的数据放里头

        //解析类型字符串
        string[] strList = Regex.Split(FormatString, @"%", RegexOptions.IgnoreCase);
		// Each piece of the split is paired with the data item at the same index, so "d%d%s" gives
		// {"d","d","s"} and reads data[0] and data[1] as ints and data[2] as a string. A piece
		// that is neither "d" nor "s", such as the empty piece before a leading "%", adds nothing
		// but still uses up an index.
		for (int cnt = 0; cnt < strList.Length; cnt++)
		{
			switch(strList[cnt])
            {
             
                //目前只有int和string (这里效率最差,也是目前最方便的做法了,不用每次传进需要转成字节的变量类型)
                case "d"://int,为server提供的类型是用于 整形字段传送(4字节)

                    // Written least significant byte first, so 5 becomes 05 00 00 00.
                    buff = TypeConvert.getBytes((Int32)(data[cnt]), false);

                    tempSend.AddRange(buff);//写缓冲:数据
                    break;
                case "s"://string,为server提供的类型是用于 字符串传送(UTF8字符串，以0结尾)

					buff=Encoding.UTF8.GetBytes((String)(data[cnt]));

					if(buff==null) return;

					tempSend.AddRange(buff);//写缓冲:数据
					byte[] bb=new byte[1];
					tempSend.AddRange(bb);//终结符
                    break;
                default: break;
            }
		}
		byte[] sendBytes = tempSend.ToArray();//把报文体数据放入数组，为加密做准备

		MemoryStream mstream = new MemoryStream();

		byte[] mykey =System.Text.ASCIIEncoding.ASCII.GetBytes("YOUR_16_CHAR_KEY");//服务端规定加密种子
		byte[] sendByte = cEncrypt.Encrypt(sendBytes,mykey);//把报文体加密

		// With a 16-byte encrypted body the length field is 21, which is the size of the whole
		// frame.
		UInt16 s=(UInt16)(mHeadLen + sendByte.Length);//报文头加报文体的总长度
		buff = TypeConvert.getByteShort(s,false);
		mstream.Write(buff,0,buff.Length);//包头的D1 D1

		buff = TypeConvert.getByteShort(27713,false);//服务器检测用的特殊数值，必须是这个
		mstream.Write(buff,0,buff.Length);

		mstream.Write(sendByte,0,sendByte.Length);//写加密好的报文体

		byte[] endBytes=new byte[1];mstream.Write(endBytes,0,endBytes.Length);//终结符

		byte[] data1 = new byte[mstream.Length];
		// Writing left the position at the end, so it must be rewound before Read can copy the
		// frame out.
		mstream.Position=0;
		mstream.Read(data1,0,data1.Length);

		Debug.Log("发送数据"+FormatString);
		MainClientUpdate.Send(data1);//发送
    }
    public enum EventDefine { STARTRUNENVELOPE = CommandID.ROLE_INOUTSCENE, ACCEPTTASK = CommandID.TASK_RECEIVE, GIVEUPTASK = CommandID.TASK_GIVEUP, WHEREOPEN = CommandID.TASK_RECORD }
}
