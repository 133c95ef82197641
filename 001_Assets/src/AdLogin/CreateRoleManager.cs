/*
 * Runs the create-role panel, where the player picks a sex and a school and then submits a name.
 * LoadCreateRole is called on the static instance; it switches the login shade and attaches this
 * component to the "createrole" child, so that Start runs on the panel itself. Start subscribes to
 * NameManager's random-name callback and requests a name for the current sex. CreateRoleEvent
 * rejects an empty name, or one for which CheckName returns true. Otherwise it sends the filtered
 * name, sex and school to the server.
 */
using UnityEngine;

/// <summary>
/// 创建角色: 开场动画结束后渐显LoginPanel下的createrole面板(本脚本挂在面板上)
/// 面板: InputName名字输入, 性别按钮名为0女/1男, 门派按钮名为门派id
/// </summary>
public class CreateRoleManager : MonoBehaviour
{
    private int mSex = 1;
    private int mSchool = 1;
    private UIInput mNameInput;

    /// <summary>
    /// The panel's button events are handled by the component that AddComponent creates, not by
    /// this statically constructed object.
    /// </summary>
    private static CreateRoleManager createRoleMgr = new CreateRoleManager();
    public static CreateRoleManager getInstance()
    {
        return createRoleMgr;
    }

    public void LoadCreateRole()
    {
        GameObject loginobj = GameObject.Find("LoginPanel");
        loginobj.GetComponent<LoginUpdate>().ChangeShadeType(2);
        Transform roletrans = loginobj.transform.FindChild("createrole");
        // Skipping the add when a component is already present stops a second Start from
        // subscribing twice and requesting two names.
        if (roletrans.GetComponent<CreateRoleManager>() == null)
        {
            roletrans.gameObject.AddComponent<CreateRoleManager>();
        }
    }

    void Start()
    {
        mNameInput = transform.FindChild("InputName").GetComponent<UIInput>();
        // Subscribing before the request lets the reply fill the input; OnDestroy removes the
        // handler again.
        NameManager.getInstance().onGetRandomName += SetRandomName;
        RandomNameEvent();
    }

    void OnDestroy()
    {
        NameManager.getInstance().onGetRandomName -= SetRandomName;
    }

    void SetRandomName(string name)
    {
        mNameInput.text = name;
    }

    void ChoiceSexEvent(GameObject btnobj)
    {
        // Sex buttons are named "0" and "1", so the name converts straight to the sex value, and a
        // fresh name is requested for that sex.
        mSex = DataManager.getInstance().ConvertToInt(btnobj.name);
        RandomNameEvent();
    }

    void ChoiceSchoolEvent(GameObject btnobj)
    {
        mSchool = DataManager.getInstance().ConvertToInt(btnobj.name);
    }

    void RandomNameEvent()
    {
        NameManager.getInstance().getRandomName(mSex);
    }

    void CreateRoleEvent()
    {
        string name = mNameInput.text;
        if (name == string.Empty)
        {
            WarnInfoManager.getInstance().ShowWarnFram("请输入角色名字!", 0);
            return;
        }
        // A true result from CheckName means the name is rejected.
        if (Rule.getInstance().CheckName(name))
        {
            WarnInfoManager.getInstance().ShowWarnFram("名字包含非法字符!", 0);
            return;
        }
        // The format string lines up with the command id followed by the filtered name, sex and
        // school.
        SocketSend.SendDataToServer("d%s%d%d", CommandID.CREATEROLE, NameManager.getInstance().FilterChar(name), mSex, mSchool);
    }
}
