// Stand-in for the game server: one client's connection, its requests and the replies computed from World.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

public class Session
{
	private Socket mSocket;
	private World mWorld;
	public Account mAccount;

	public Session(Socket socket, World world) { mSocket = socket; mWorld = world; }

	public void Run()
	{
		List<byte> buf = new List<byte>();
		byte[] tmp = new byte[65536];
		try
		{
			int n;
			while ((n = mSocket.Receive(tmp)) > 0)
			{
				for (int i = 0; i < n; i++) buf.Add(tmp[i]);
				while (buf.Count >= 4 && BitConverter.ToUInt16(buf.ToArray(), 0) <= buf.Count)
				{
					byte[] packet = buf.GetRange(0, BitConverter.ToUInt16(buf.ToArray(), 0)).ToArray();
					buf.RemoveRange(0, packet.Length);
					byte[] enc = new byte[packet.Length - 5];
					Array.Copy(packet, 4, enc, 0, enc.Length);
					byte[] body = cEncrypt.Decrypt(enc, Encoding.ASCII.GetBytes(GameServer.ClientKey));
					lock (mWorld) Handle(BitConverter.ToInt32(body, 0), new Req(body, 4));
				}
			}
		}
		catch (SocketException) { }
		catch (ObjectDisposedException) { }
		lock (mWorld) mWorld.Leave(this);
		mSocket.Close();
	}

	public void Send(int treaty, Reply m)
	{
		try { mSocket.Send(GameServer.Pack(treaty, m.mData.ToArray())); }
		catch (SocketException) { }
	}

	private void Handle(int cmd, Req r)
	{
		Console.WriteLine("[server] request " + cmd);
		switch (cmd)
		{
		case CommandID.NEWLOGIN:
			Send(cmd, new Reply().Int(mWorld.Register(r.Str(), r.Str()) ? 1 : 0));
			break;
		case CommandID.LOGINGAME_PC:
			r.Str();
			Login(mWorld.Login(r.Str(), r.Str()));
			break;
		case CommandID.LOGINGAME:
			r.Str();
			string token = r.Str(), uid = r.Str();
			Login(mWorld.SdkLogin(token, uid));
			break;
		case CommandID.CHECKUSERNAME:
			Send(cmd, new Reply().Int(mWorld.FindRole(r.Str()) == null ? 1 : 0));
			break;
		default:
			mWorld.Handle(this, cmd, r);
			break;
		}
	}

	private void Login(Account acc)
	{
		if (acc == null)
		{
			Send(CommandID.UI_WARNINFO, new Reply().Str("帐号或密码错误"));
			Send(CommandID.LOGINGAME_PC, new Reply().Int(0));
			return;
		}
		mAccount = acc;
		mWorld.Enter(this);
	}
}
