/*
 * Runs an endless background loop that wakes every 10 seconds. If the connection is open and more
 * than 1800 seconds have passed since the shared static starttime, it sets gServerBreak to 2 and
 * closes the socket.
 */
using System.Threading;

/// <summary>
/// 挂机检测线程: starttime为玩家最后一次操作的时间, 长时间无操作断开连接
/// </summary>
public class TimeManager
{
    public static long starttime = 0;
    private const long mMaxIdleTime = 1800;     //30分钟无操作

    public void run()
    {
        Thread.CurrentThread.IsBackground = true;
        starttime = DataManager.getInstance().ToUnixDateTime();
        while (true)
        {
            Thread.Sleep(10000);
            if (MainClientUpdate.JudgeIfConnect() && DataManager.getInstance().ToUnixDateTime() - starttime > mMaxIdleTime)
            {
                GlobalObject.gServerBreak = 2;
                MainClientUpdate.CloseSocket();
            }
        }
    }
}
