/*
 * A TCP game client that is driven each frame from UpdateData on the Unity main thread.
 * ConnectServer starts an asynchronous connect, and ConnectReceive polls the socket and times out
 * a stalled attempt. Received bytes sit in nTempData until UnPack appends them to nMessData and
 * splits out whole packets. ReadMemoryData checks each packet's header, decrypts the body and
 * reads a protocol id. DisposeDecryptMess then routes the message to the fight manager, BaGManager
 * or SocketReceive. Socket callbacks run off the main thread and only set the shared static flags.
 * Start must call ClearBufferData before any receive, because that is where the buffers are
 * allocated.
 */
using UnityEngine;
using System;
using System.Threading; 
using System.Net; 
using System.Net.Sockets; 
using System.Text;
using System.Collections.Generic;
using System.IO;
public class StateObject
{
    public Socket workSocket = null; 
    public const int BufferSize = 262144;  
    public byte[] buffer = new byte[BufferSize];
    public StringBuilder sb = new StringBuilder(); 
} 
public class MainClientUpdate : MonoBehaviour {
    /// <summary>
    /// Allocates nMessData as 524288 bytes and nTempData as 262144 bytes, and limits each Receive
    /// to 65536 bytes.
    /// </summary>
    private const int BufferSize = 65536;  
    private static ManualResetEvent connectDone = new ManualResetEvent(false);  
    private static ManualResetEvent sendDone = new ManualResetEvent(false); 
    private static ManualResetEvent receiveDone = new ManualResetEvent(false); 
    private static ManualResetEvent unpackDone = new ManualResetEvent(false); 
    private static string response = string.Empty;

    private enum ServerConnType : int
    {
        NOT_CONNECT = 0,
        CONNECT = 1,
        CONNECT_BREAK = 2,
    }
    /// <summary>
    /// The one shared socket. While it is non-null, ConnectServer does nothing; CloseSocket sets it
    /// back to null so a new connection can be made.
    /// </summary>
    private static Socket mClient = null;
    private static bool mConnectSucc = false;
    private static bool mConnectBreak = false;

    private static bool mReceiveFightMess = false;
    private static bool mOneKeyBGMess = false;

    private const float mWaitTime = 20f;
    private static GameObject mStartButtonObj = null;
    /// <summary>
    /// Start time of the connect timeout. ConnectServer sets it, and so does any assignment to
    /// mSendSign.
    /// </summary>
    private static float mfCurrtime = 0f;
    private static bool mStartConnect = false;

    private static string TESTLog = string.Empty;
    private static bool mUnPack = false;
    private static StateObject mReceivestate = new StateObject();

    private static bool _mSendSign = false;
    /// <summary>
    /// Setting the flag also stamps mfCurrtime with the current time. DisposeDecryptMess clears the
    /// backing field directly, which leaves the stamp alone.
    /// </summary>
    public static bool mSendSign
    {
        get { return _mSendSign; }
        set { _mSendSign = value; 
              mfCurrtime = Time.time;
        }
    }
    #region   -----接收发送数据缓冲-----
    /// <summary>
    /// nmesssize counts the valid bytes at the front of nMessData. nreceivelen counts the bytes
    /// from the latest Receive that wait in nTempData.
    /// </summary>
    private static int nmesssize = 0;
    private static byte[] nMessData;
    private static int nreceivelen = 0;
    private static byte[] nTempData;
    private static List<byte> mTempData;
    /// <summary>
    /// Window state for the frame-rate average, reset every half second.
    /// </summary>
    private static float timeleft = 0.5f;
    private static float accum = 0;
    private static float frames = 0;
    private static int sumzj = 0;
    #endregion

    void Start () {
        GlobalObject.gAppPath = Application.dataPath;
        mStartButtonObj = this.gameObject;
        ClearBufferData();
    }

    
    public static void ClearBufferData()
    {
        nMessData = new byte[BufferSize * 8] ;
        mTempData = new List<byte>();
        nTempData = new byte[BufferSize * 4];
    }
    ///////////////////////////////////////////////////////
    //连接server
    ///////////////////////////////////////////////////////
    public static void ConnectServer()
    {
        try
        {
            // A connect that is still pending, or an existing socket, blocks a second attempt.
            if (mStartConnect)
            {
                return;
            }
            if (mClient != null)
            {
                return;
            }
            mClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            mStartConnect = true; mConnectSucc = false;
            mfCurrtime = Time.time;
            string laddListr = GlobalObject.gLoginIp;
            int gLoginPort = GlobalObject.gLoginPort;
            // When the test IP/port window is open, its non-empty inputs replace the configured
            // address and port. A port that is not a number throws, which leads into the catch
            // below.
            if (GameObject.Find("AdTest_IpPortWnd"))
            { 
                UIInput ipinput = GameObject.Find("InputIp").GetComponent<UIInput>();
                UIInput portinput = GameObject.Find("InputPort").GetComponent<UIInput>();
                if (portinput.text != string.Empty)
                    gLoginPort = Convert.ToInt32(portinput.text);
                if (ipinput.text != string.Empty)
                    laddListr = ipinput.text;
            } 
 
            IPEndPoint remoteEP = null;
            // IPAddress.Parse accepts only an IP literal; other text throws and follows the same
            // catch path.
            remoteEP = new IPEndPoint(IPAddress.Parse(laddListr), gLoginPort);//如果不用Parse会有副作用
            if (remoteEP != null)
            {
                mClient.BeginConnect(remoteEP,
                    new AsyncCallback(ConnectCallback), mClient);
            }
            mfCurrtime = Time.time;
        }
        catch (Exception e)
        {
            // On failure the socket is dropped and the login UI is shown again, so the player can
            // retry.
            mStartConnect = false;
            CloseSocket();
            mStartButtonObj.GetComponent<LoginUpdate>().ControlLoginUI(true);
        }
    }

    /// <summary>
    /// Runs on a thread-pool thread. On failure mStartConnect stays true, so the 20-second timeout
    /// in ConnectReceive ends the attempt and restores the login UI.
    /// </summary>
    private static void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            Socket client = (Socket)ar.AsyncState;
            if (client != null)
            {
                client.EndConnect(ar);
                mConnectSucc = true;
                mStartConnect = false;
            }
        }
        catch (Exception a)
        {
            TESTLog = "连接异常";
            mConnectSucc = false;
        }
        finally
        {
            connectDone.Set(); // Signal that the connection has been made. 
        }

    }

    void OnApplicationQuit()
    {
        GlobalObject.AddLog("退出应用程序");
        SdkLoad.exit();
    }

    #region 捕获错误日志
    /// <summary>
    /// Every Unity log message and stack trace goes to GlobalObject.AddLog while this component is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }
    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        GlobalObject.AddLog(logString + "\n" + stackTrace);
    }
    #endregion
    ///////////////////////////////////////////////////////
    //客户端总逻辑update
    ///////////////////////////////////////////////////////
    public static void UpdateData()
    {
        UpdateClientFrame();
        if (mConnectSucc)
        {
            // Parsing runs only after the connect has succeeded, so nothing received before that
            // point is appended.
            UnPack();
        }
        WarnInfoManager.getInstance().UpdateWarnInfo();
        ConnectReceive();
        KeyDownEvent();
    }

    private static void KeyDownEvent()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            CursorManager.getInstance().MouseRelease();
            TimeManager.starttime = DataManager.getInstance().ToUnixDateTime();
        }else if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ControlPlatform.Plat_Android)
            {
                // While a guide step is active, Escape only shows a notice.
                bool bguid = NewHandManager.mCurrGuideId != 0 ? true : false;
            	if (bguid)
	            {
                	WarnInfoManager.getInstance().ShowWarnInfo("引导中...", 4);
        	        return;
    	        }
				
                // Escape first closes open windows. With none open, it asks whether to quit.
                if (UIManager.GetHaveWndDestroy())
                {
                    UIManager.DestroyAllWnd(0);
                }
                else
                {
                    WarnInfoManager.getInstance().ShowWarnFram5("确定退出应用程序", 99, string.Empty, 0, 0, string.Empty, 0);
                }
            }
        }
    }

    //更新客户端帧率
    private static void UpdateClientFrame()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0.0)
        {
            GlobalObject.gCurrFrame = (int)(accum / frames);
            timeleft = 0.5f;
            accum = 0f;
            frames = 0f;
        }
    }
    // 连接中 接收消息
    private static void ConnectReceive()
    {
        if (mStartConnect)
        {
            float nowtime = Time.time;
            // More than mWaitTime seconds since mfCurrtime ends the attempt, warns the player and
            // closes the socket.
            if ((nowtime - mfCurrtime) > mWaitTime)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("连接超时",2);
                mStartConnect = false;
                mStartButtonObj.GetComponent<LoginUpdate>().ControlLoginUI(true); 
                CloseSocket();
            }
        }
        if (mClient != null)
        {
            if (mClient.Connected)
            {
                //receive
                if (mClient.Poll(1 , SelectMode.SelectRead) == true)
                {
                // The byte count replaces nreceivelen; UnPack consumes it and sets it back to 0
                // before the next read matters.
                nreceivelen = mClient.Receive(nTempData, nreceivelen, BufferSize , SocketFlags.None);
                    if (nreceivelen == 0)
                    {
                        // 从本地socket网络流中读到的字节数为0，小概率不能判断为服务器已经断开
                        UnityEngine.Debug.Log("连接断开!");
                        ConnectBreak(1);
                    }
                }
            }
            else
            {
                if (mConnectSucc)
                {
                    mClient = null; //只是判断一次
                    UnityEngine.Debug.Log("连接断开!");
                    ConnectBreak(1);
                }
            }
        }
    }


    //连接断开掉线 弹提示框
    public static void ConnectBreak(int type)
    {
        WarnInfoManager.getInstance().ShowWarnFram("服务器连接断开, 确定退出。", 1);
    }

    ///////////////////////////////////////////////////////
    // 发送数据
    ///////////////////////////////////////////////////////
    public static bool JudgeIfConnect()
    {
        if (mClient != null)
            return mClient.Connected;
        return false;
    }

    /// <summary>
    /// The send is asynchronous. A missing socket or an exception from BeginSend shows the
    /// disconnect dialog instead.
    /// </summary>
    public static void Send(byte[] byteData)
    {
        if (mClient == null)
        {
            UnityEngine.Debug.Log("连接断开!");
            ConnectBreak(1);
            return;
        }

        try
        {
            mClient.BeginSend(byteData, 0, byteData.Length, 0,
                new AsyncCallback(SendCallback), mClient);
        }
        catch(Exception e)
        {
            ConnectBreak(1);
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Runs off the main thread; an EndSend failure is treated as a disconnect.
    /// </summary>
    private static void SendCallback(IAsyncResult ar)
    {
        try 
        {
            Socket client = (Socket)ar.AsyncState;
            int bytesSent = client.EndSend(ar);
        }
        catch (Exception e) 
        {
            UnityEngine.Debug.Log("连接断开2!");
            ConnectBreak(1);
        }
    }
    ///////////////////////////////////////////////////////
    // 拆包处理 具备异常处理 数据丢包
    ///////////////////////////////////////////////////////
    public static void UnPack()
    {
        int messbeginposition = 0;
        //有多余数据进行截取
        while (nmesssize > 7)
        {
            // BitConverter reads the machine's byte order, which is little-endian on typical
            // devices.
            ushort messlen = System.BitConverter.ToUInt16(nMessData, messbeginposition);
            ushort messkey = System.BitConverter.ToUInt16(nMessData, 2);
            if (messkey != GlobalObject.gTokenTen)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("Key值错误", 2);
                break;
            }
			// Stops on a partial packet, or on a length under 8 that could not hold a header.
			if (messbeginposition + messlen > nmesssize || messlen < 8 || nmesssize < 8)
            {
                break;
            }
            byte[] mesdata = new byte[messlen];
            Array.Copy(nMessData, messbeginposition, mesdata, 0, messlen);
            ReadMemoryData(mesdata);
            messbeginposition += messlen;
        }
        // Compacts the buffer: whole packets are dropped and the tail moves to the front.
        if (nmesssize > 7)
        {
            CopyMessData(messbeginposition);
            nmesssize -= messbeginposition;
        }
        //拷贝新数据
        if (nreceivelen > 0)
        {
            // Example: with 500000 bytes buffered, 30000 new bytes would exceed 524288. All
            // buffered data is then thrown away and the disconnect dialog is shown.
            if (nmesssize < 0 || nmesssize + nreceivelen > nMessData.Length || nreceivelen > nTempData.Length)
            {
                UnityEngine.Debug.Log("接收数据超出缓冲区长度" + Convert.ToString(nmesssize + nreceivelen));
                nmesssize = 0;
                nreceivelen = 0;
                ConnectBreak(1);
                return;
            }
            try
            {
                UnityEngine.Debug.Log("原数组数据长度" + Convert.ToString(nmesssize));
                UnityEngine.Debug.Log("添加数据长度" + Convert.ToString(nreceivelen));
                // New bytes are appended after the existing tail, so a packet split across reads
                // is joined here.
                Array.Copy(nTempData, 0, nMessData, nmesssize, nreceivelen);
                nmesssize += nreceivelen;
                nreceivelen = 0;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.ToString());
            }
        }
    }
    //数据移位
    private static void CopyMessData(int datalen)
    {
        byte[] msgTemp = new byte[nmesssize - datalen];
        Array.Copy(nMessData, datalen, msgTemp, 0, nmesssize - datalen);
        Array.Copy(msgTemp, 0, nMessData, 0, nmesssize - datalen);
    }
    ///////////////////////////////////////////////////////
    //读到具体一个数据包
    ///////////////////////////////////////////////////////
    public static void ReadMemoryData(byte[] data)
    {
        byte[] keydata = System.Text.Encoding.ASCII.GetBytes("PLACEHOLDER_KEY_");
        if (data == null || data.Length < 8)
        {
            return;
        }
        ushort key = System.BitConverter.ToUInt16(data, 2);
        if (key != GlobalObject.gTokenTen)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("Key值错误", 2);
            mStartButtonObj.GetComponent<LoginUpdate>().ControlLoginUI(true);
            return;
        }
        key = System.BitConverter.ToUInt16(data, 0);
        if (key < 8 || key > data.Length)
        {
            return;
        }
        // Example: a packet length of 20 takes 15 bytes from offsets 4 to 18, so the packet's last
        // byte is not decrypted.
        byte[] temp = new byte[key - 5];
        Array.Copy(data, 4, temp, 0, key - 5);
        byte[] astemp = cEncrypt.Decrypt(temp, keydata);
        // A null decryption result, or one shorter than the 4-byte protocol id, is ignored.
        if (astemp == null || astemp.Length < 4)
        {
            return;
        }
        // The first 4 bytes of the decrypted body are the protocol id; the rest is handed on as
        // the payload.
        int mestreaty = System.BitConverter.ToInt32(astemp, 0);
        int messlen = (int)(astemp.Length - 4);
        byte[] messdata = new byte[messlen]; ;
        Array.Copy(astemp, 4, messdata, 0, messlen);
        DisposeDecryptMess(mestreaty, messdata);
        // sumzj adds up the raw size of every packet that got this far.
        sumzj += data.Length;
    }


    /// <summary>
    /// From 2305 until 2457, every message, including 2305 itself, is saved by the fight manager.
    /// 2457 is saved too and then starts playback. Outside a fight, while the one-key flag is set,
    /// BaGManager stores every message except 1543. Otherwise messages go to SocketReceive.
    /// </summary>
    private static void DisposeDecryptMess(int treaty,byte[] data)
    {
        _mSendSign = false;
        if (treaty == 2305)//战斗开始2305
        {
            mReceiveFightMess = true;
        }else if (treaty == 2457)//战斗片段结束标志
        {
            NewFightManager.getInstance().SaveFightMess(treaty, data);
            mReceiveFightMess = false;
            NewFightManager.getInstance().StartLoadFightMess();
            return;
        }
        if (mReceiveFightMess)
        {
            NewFightManager.getInstance().SaveFightMess(treaty, data);
        }else{
            if (mOneKeyBGMess)
            {
                if (treaty != 1543)
                {
                    BaGManager.getInstance().SaveBuGuaMess(treaty, data);
                }else {
                    SocketReceive.ReceiveMessage(treaty, data);
                }
            }else{
                SocketReceive.ReceiveMessage(treaty, data);
            }
        }
    }

    public static void SetSatartOneKeyBG(bool bg)
    {
        mOneKeyBGMess = bg;
    }

   public static bool GetOneKeyBG()
    {
        return mOneKeyBGMess;
    }

    /// <summary>
    /// Shuts down only a connected socket, then closes it and clears the field so ConnectServer can
    /// open a new one.
    /// </summary>
    public static void CloseSocket()
    {
        if (mClient != null)
        {
            if (mClient.Connected)
                mClient.Shutdown(SocketShutdown.Both);
            mClient.Close(); 
            mClient = null;
        }
    }

    /// <summary>
    /// Sends a blocking GET whose user agent carries a new GUID, reads the whole reply as UTF-8 and
    /// discards it. Errors are not caught here.
    /// </summary>
    public static void SaveLocalFile()
    {
        HttpWebRequest hwr = WebRequest.Create("http://203.0.113.10/res") as HttpWebRequest;
        hwr.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.0; .NET CLR 1.1.4322; .NET CLR 2.0.50215; " + Guid.NewGuid().ToString() + ")";
        HttpWebResponse webreponse = hwr.GetResponse() as HttpWebResponse;
        hwr.AllowAutoRedirect = true;
        System.IO.Stream receiveStream = webreponse.GetResponseStream();
        System.IO.StreamReader loResponseStream =
                    new System.IO.StreamReader(receiveStream, Encoding.UTF8);
        loResponseStream.ReadToEnd();
        loResponseStream.Close();
        loResponseStream.Dispose();
        receiveStream.Close();
        receiveStream.Dispose();
        webreponse.Close();
    }
}
