/*
 * Changes one member's post. Set must be called first, because userId, duty and grade default to
 * 0. Each setter sends a request only when the member does not already hold that post, then closes
 * the window.
 */
using UnityEngine;

public class AdUI_BpRMZW : AllWndEvent
{
    int userId;
    int duty;
    int grade;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetCy()
    {
        if (duty != 0)
        {
            SocketSend.SendDataToServer("d%d%d", (int)FunIntDefineServer.E_ADC2S_ASCHANGEMZW, userId, 0);
        }
        DestroyWndClick();
    }

    void SetBz()
    {
		// A member below grade 20 is refused leadership; the warning is shown and the window
		// closed.
		if (grade < 20)
        {
			WarnInfoManager.getInstance().ShowWarnInfo("对方低于20级，不能被任命为帮主。", 4);
            DestroyWndClick();
            return;
        }

        if (duty != 5)
        {
            SocketSend.SendDataToServer("d%d", (int)FunIntDefineServer.E_ADC2S_ASCHANGEBZ, userId);
        }
        DestroyWndClick();
    }

    void SetFbz()
    {
        if (duty != 4)
        {
            // Counts members of the player's own gang whose post is 4. Finding a second one stops
            // the method with a warning before the window is closed.
            int acount = 0;
            var memberList = BanghuiManager.getInstance().GetMyBhMember(true);
            foreach (var item in memberList)
            {
                if (item.limits == 4)
                {
                    acount++;
					if (acount >= 2)
                    {
                        WarnInfoManager.getInstance().ShowWarnInfo("副帮主人数已达上限！", 4);
                        return;
                    }
                }
            }

            SocketSend.SendDataToServer("d%d%d", (int)FunIntDefineServer.E_ADC2S_ASCHANGEMZW, userId, 1);

        }
        DestroyWndClick();
    }

    public void Set(int userId, int duty, int grade)
    {
        this.userId = userId;
        this.duty = duty;
        this.grade = grade;
    }
}
