/*
 * Holds registration and login state in one shared instance and relays results to the LoginUpdate
 * component on the "LoginPanel" object when that object exists. SetZhuceInfo records a pending
 * account and disables the login buttons while a request is sent. NewLoginMess reports the
 * outcome, closes the socket, re-enables the buttons and clears that record.
 */
using UnityEngine;



public class LoginManager
{
    public int logintype = 0;
    public bool sendLogin = false;
    public string zhuceName=string.Empty;
    public string zhucePwd=string.Empty;


    private static LoginManager loginMgr = new LoginManager();
    
    public static LoginManager getInstance()
    {
        return loginMgr;
    }

    //登录回调获取
    public void LoginExceptionEvent()
    {
        GameObject obj = GameObject.Find("LoginPanel");
        if (obj)
        {
            obj.GetComponent<LoginUpdate>().LoginExceptionEvent();
        }
    }


    public void NewLoginMess(int loginresult)
    {
        // Any non-zero result counts as success.
        if (loginresult != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("创建账号成功!",4);
            GameObject obj = GameObject.Find("LoginPanel");
            if (obj)
            {                
                // Must run before SetZhuceInfo below, which clears zhuceName.
                obj.GetComponent<LoginUpdate>().SetLoginAccount(zhuceName);
            }
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("创建账号失败!",4);
        }
        MainClientUpdate.CloseSocket();
        this.SetLoainButState(true);
        SetZhuceInfo();
    }
    public void SetLoainButState(bool ksstate)
    {
        GameObject obj = GameObject.Find("LoginPanel");
        if (obj)
        {
            obj.GetComponent<LoginUpdate>().ControlLoginUI(ksstate);
        }
    }
    /// <summary>
    /// Called with no arguments it resets all four fields to empty strings, false and 0.
    /// </summary>
    public void SetZhuceInfo(string username=""
                            ,string password=""
                            ,bool send = false
                            ,int type = 0)
    {        
        zhuceName = username;
        zhucePwd = password;
        sendLogin = send;
        logintype = type;
        if (send)
        {
            SetLoainButState(false);
        }
    }

    public void LoadLoginEff()
    {
        GameObject backobj = GameObject.Find("LoginBackground");
        // A "LoginBackground" object must exist, because Find returns null otherwise.
        backobj.AddComponent<LoginBackUpdate>();
    }
}
