// Stand-in for the game server: a console program on 127.0.0.1 that speaks the client's framing
// (u16 length, u16 0x6C41, XXTEA body, 0x00) and answers each request from the state it keeps in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
	public const string ClientKey = "YOUR_16_CHAR_KEY";//客户端发来时的密钥
	public const string ServerKey = "PLACEHOLDER_KEY_";//发往客户端时的密钥
	private TcpListener mListener;
	public int Port;
	public World mWorld = new World();

	public static void Main(string[] args)
	{
		GameServer server = new GameServer();
		server.Start(args.Length > 0 ? int.Parse(args[0]) : 4011);
		Console.WriteLine("GameServer on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port)
	{
		mListener = new TcpListener(IPAddress.Loopback, port);
		mListener.Start();
		Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
		Thread t = new Thread(AcceptLoop);
		t.IsBackground = true;
		t.Start();
	}

	public void Stop()
	{
		mListener.Stop();
	}

	private void AcceptLoop()
	{
		try
		{
			while (true)
			{
				Session s = new Session(mListener.AcceptSocket(), mWorld);
				Thread t = new Thread(s.Run);
				t.IsBackground = true;
				t.Start();
			}
		}
		catch (SocketException) { }
		catch (ObjectDisposedException) { }
	}

	//拼一个发往客户端的包
	public static byte[] Pack(int treaty, byte[] payload)
	{
		byte[] body = new byte[4 + payload.Length];
		BitConverter.GetBytes(treaty).CopyTo(body, 0);
		payload.CopyTo(body, 4);
		byte[] enc = cEncrypt.Encrypt(body, Encoding.ASCII.GetBytes(ServerKey));
		byte[] packet = new byte[5 + enc.Length];
		BitConverter.GetBytes((ushort)packet.Length).CopyTo(packet, 0);
		BitConverter.GetBytes((ushort)0x6C41).CopyTo(packet, 2);
		enc.CopyTo(packet, 4);
		return packet;
	}
}

//消息体：int32 小端，字符串 UTF-8 以 0 结尾
public class Reply
{
	public List<byte> mData = new List<byte>();
	public Reply Int(int v) { mData.AddRange(TypeConvert.getBytes(v, false)); return this; }
	public Reply Str(string v) { mData.AddRange(Encoding.UTF8.GetBytes(v)); mData.Add(0); return this; }
}

//解读客户端发来的报文体
public class Req
{
	private byte[] mData;
	private int mPos;
	public Req(byte[] data, int pos) { mData = data; mPos = pos; }
	public int Int() { int v = BitConverter.ToInt32(mData, mPos); mPos += 4; return v; }
	public string Str()
	{
		int end = Array.IndexOf(mData, (byte)0, mPos);
		string v = Encoding.UTF8.GetString(mData, mPos, end - mPos);
		mPos = end + 1;
		return v;
	}
}
