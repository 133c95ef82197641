/*
 * Makes this object the main camera and moves it along x to follow the main role. Awake registers
 * it with CameraManager. Start sets the first position from the old map id and then starts the
 * task and story checks. LateUpdate does nothing while the PanTaoY view is active or a fight has
 * started. Otherwise, while the role is moving, it snaps the camera x to the role's x inside fixed
 * bounds. The "MainMapC" background moves by half of that same step.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// World bounds. LateUpdate only checks the x bounds, through directions 0 and 1.
    /// </summary>
    private const float mCameraLeft = 0.6f;
    private const float mCameraRight = 4.5f;
    private const float mCameraTop = 2.0f;
    private const float mCameraDown = -0.5f;
    /// <summary>
    /// The background moves at this fraction of the camera step, so it appears to move more slowly.
    /// </summary>
    private const float bgSpeed = 0.5f;

    private GameObject MainRole = null;
    private GameObject mBackCloudObj;


    //移动差值范围
    private float moveOffset = 0.02f;

    void Awake()
    {
        //主相机
        CameraManager.getInstance().mainCameraObj = gameObject;
    }

    void Start()
    {
        MainRole = null;
        mBackCloudObj = GameObject.Find("MainMapC");

        SetInitPos();
    }

    void SetInitPos()
    {
        // After a map id above 10000, a stored camera position is restored. Vector3.zero counts as
        // "nothing stored" and falls back to gCameraInitPos on x.
        if (GlobalObject.gOldMapId > 10000)
        {
            Vector3 SrcPos = RoleManager.getInstance().SrcCameraPos;
            if (SrcPos == Vector3.zero)
            {
                this.transform.localPosition = new Vector3(GlobalObject.gCameraInitPos, 0, 0);
            }
            else
            {
                this.transform.localPosition = SrcPos;
            }
        }
        else
        {
            this.transform.localPosition = new Vector3(GlobalObject.gCameraInitPos, 0, 0);
        }
        // Task and story checks run only after the camera has its starting position.
        TaskManager.getInstance().ControlTaskUpdate();
        MonsterManager.getInstatce().StartStoryJudge();
    }

    void LateUpdate()
    {
        //不参与潘桃园界面
        if (PanTaoYManager.getInstance().bPtyActive) { return; }

        if (GlobalObject.gbStartFight == true) { return; }
        // The main role is looked up lazily and then cached. Until it exists, the camera does not
        // move.
        if (null == MainRole)
        {
            MainRole = RoleManager.getInstance().GetMainRoleObj();
        }
        if (null == MainRole) { return; }

        if (false == MainRole.GetComponent<RoleUpdate>().GetRoleIfMove())
        {
            return;
        }

        // Only x of this copy is overwritten below, so y and z of the camera never change.
        Vector3 MainRolePos = this.transform.position;

        // The direction is chosen by comparing positions: a camera left of the role is checked as
        // a right move (1). The whole gap is closed in one frame. Example: camera 1.0 and role 1.3
        // give speedup 0.3, the camera moves to 1.3 and the background moves by 0.15.
        if (this.transform.position.x < MainRole.transform.position.x)
        {
            if (CameraIfMove(1)== true)
            {
                float speedup = 0.0f;
                MainRolePos.x = MainRole.transform.position.x;
                speedup = MainRolePos.x - this.transform.position.x;
                this.transform.position += new Vector3(speedup, 0.0f, 0.0f);

                if (mBackCloudObj)
                { mBackCloudObj.transform.position += new Vector3(speedup * bgSpeed, 0.0f, 0.0f); }
            }
        }
        else
        {
            if (CameraIfMove(0) == true)
            {
                float speedup = 0.0f;
                MainRolePos.x = MainRole.transform.position.x;
                speedup = MainRolePos.x - this.transform.position.x;
                this.transform.position += new Vector3(speedup, 0.0f, 0.0f);

                if (mBackCloudObj)
                { mBackCloudObj.transform.position += new Vector3(speedup * bgSpeed, 0.0f, 0.0f); }
            }
        }
    }

    //1--主角右移  0--主角左移  2--主角上移  3--主角下移
    private bool CameraIfMove(int nDir)
    {
        Vector3 camepos = this.transform.position;
        Vector3 MainRolePos = MainRole.transform.position;
        switch (nDir)
        {
            case 0:
                // A left move is blocked when the camera is already at or left of 0.6, or the role
                // is at or right of 4.5. Example: camera 0.6 and role 0.4 give false, so the
                // camera stays.
                if (camepos.x <= mCameraLeft || MainRolePos.x >= mCameraRight)
                {
                    return false;
                }
                break;
            case 1:
                // A right move is blocked when the camera is at or right of 4.5, or the role is at
                // or left of 0.6.
                if (camepos.x >= mCameraRight || MainRolePos.x <= mCameraLeft)
                {
                    return false;
                }
                break;
            case 2:
                if (camepos.y >= mCameraTop || MainRolePos.y <= mCameraDown)
                {
                    return false;
                }
                break;
            case 3:
                if (camepos.y <= mCameraDown || MainRolePos.y >= mCameraTop)
                {
                    return false;
                }
                break;
            default:
                break;
        }

        return true;
    }
}
