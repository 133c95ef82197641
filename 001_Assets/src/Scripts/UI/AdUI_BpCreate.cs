/*
 * Validates a new gang name the player types and, when every check passes, sends a create request
 * and closes the window. The checks run in this order: silver of at least 100000, a non-empty
 * name, a byte length from 4 to 12 as counted by DataManager, and no '*' in the result of
 * Rule.CheckStr. A failed check shows a warning and leaves the window open.
 */
using UnityEngine;

public class AdUI_BpCreate : AllWndEvent
{
    /// <summary>
    /// This field hides the inherited name property, so name in this class refers to the input box.
    /// </summary>
    UIInput name;

    void Awake()
    {
        name = transform.FindChild("InputField").GetComponent<UIInput>();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void CreateBp()
    {   
        if (RoleManager.getInstance().GetRoleMOnyInfo().SilverNum < 100000)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足", 4);
            return;
        }

        if (name.text == string.Empty)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("名字不能为空", 4);
        }
        else
        {
            int length = DataManager.getInstance().GetStrBytes(name.text);
			if (length < 4)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("帮派名称过短！", 4);
            }
			else if (length > 12)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("帮派名称过长！", 4);
            }
            else
            {
                string states = Rule.getInstance().CheckStr(name.text);
                // CheckStr marks the name with '*' when it finds something it rejects, so any '*'
                // in the result refuses the name.
                if (states.LastIndexOf("*") != -1)
                {
                    WarnInfoManager.getInstance().ShowWarnInfo("帮派名称含有非法字符！", 4);
                }
                else
                {
                    // Own-gang data is cleared and mCreateBhSucceed is set as soon as the request
                    // is sent, before any server reply.
                    BanghuiManager.getInstance().ClearMyBhInfo();
                    SocketSend.SendDataToServer("d%s", (int)(FunIntDefineServer.E_ADC2S_ASCRBH), name.text);
                    BanghuiManager.getInstance().mCreateBhSucceed = true;
                    GameObject.Destroy(gameObject);
                }
                    
            }
        }   
    }
}
