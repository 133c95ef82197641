/*
 * Animates the button that opens and closes the function button bar. butRotState is 0 when idle, 1
 * when closing and 2 when opening. The static openFun flag records whether the bar is open. Each
 * Update rotates the button 32 degrees until it reaches a stop angle, then snaps it there and
 * swaps the icon.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainUIUpdate : MonoBehaviour
{
    private int butRotState = 0;
    public static bool openFun = false;
    private int rotAngle = 32;
    private Transform rotButObj;

    void Start()
    {
        openFun = false;
        Debug.Log("jiazai" + transform.name);
        rotButObj =transform.FindChild("Button_OpenFun");
    }

    Hashtable exceptionTable = new Hashtable();

    /// <summary>
    /// Sends each distinct error or exception stack trace to the server once, using exceptionTable
    /// to remember the ones already sent.
    /// </summary>
    void ProcessExceptionReport(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            if (exceptionTable[stackTrace] == null)
            {
                SocketSend.SendDataToServer("d%d%s", new object[] { 256, (int)type, stackTrace });
                exceptionTable[stackTrace] = 1;
            }
        }
    }

    void Update()
    {
        if (butRotState == 0)
            return;
        ButtonRotUpdate();
    }

    private void OpenMainFunEvent()
    {
        if (!openFun)
        {
            butRotState = 2;
            NewHandManager.getInstance().SetFunBut();
            openFun = true;
            ControlInfoUpdate.SetChatWndShow(false);
        }
        else
        {
            SetRotDefState();
        }
    }

    /// <summary>
    /// Both directions turn the same way by 32 degrees per frame. Opening from 0 goes 32, 64, 96,
    /// 128, 160, then stops and snaps to 180. Closing from 180 goes through 212, 244, 276, 308, 340
    /// and wraps to 12, which is 20 or less, so it snaps to 0.
    /// </summary>
    private void ButtonRotUpdate()
    {
        if (butRotState == 1)
        {
            rotButObj.Rotate(Vector3.forward*rotAngle);
            if (rotButObj.transform.eulerAngles.z <= 20f)
            {
                rotButObj.transform.eulerAngles = Vector3.zero;
                SetRotObjIcon("D_button_open");
                butRotState = 0;
                NewHandManager.getInstance().SetDefFunBut();
            }
        }
        else if (butRotState == 2)
        {
            rotButObj.Rotate(Vector3.forward * rotAngle);
            if (rotButObj.transform.eulerAngles.z >= 160f)
            {
                rotButObj.transform.eulerAngles = new Vector3(0, 0, 180f);
                SetRotObjIcon("D_button_close");
                butRotState = 0;
            }
        }
    }

    private void SetRotObjIcon(string spritename)
    {
        if (rotButObj)
        {
            rotButObj.GetComponentInChildren<UISprite>().spriteName = spritename;
        }
    }

    public void SetRotDefState()
    {
        if (openFun)
        {
            butRotState = 1;
            FunctionButtonMgr.getInstance().ReleaseAllFunObj();
            openFun = false;
            ControlInfoUpdate.SetChatWndShow(true);
        }
    }

    /// <summary>
    /// Resets the flags without animating or releasing the function buttons.
    /// </summary>
    public void SetDefState()
    {
        butRotState = 0;
        openFun = false;
    }
}
