/*
 * Shows the VIP window: the current level, a progress bar toward the next level, and VIP pages
 * turned by swiping. SetWnd stores the level, sets the page and fills the labels and the bar.
 * Update records the point where a press starts on the collider named "AdItem_vip". On release
 * over that collider, it turns one page when the horizontal drag is longer than distance. Every
 * assignment to page is clamped and then passed to VipManager.LoadVipData.
 */
using UnityEngine;


public class AdUI_VipUpdate : AllWndEvent
{
    #region Members

    /// <summary>
    /// Full x scale of the progress bar, reached at 100%.
    /// </summary>
    const int ScrollXMax = 334;

    private UILabel LbCurrVip;
    private UILabel LbNextNeed;

    private Transform scrollTrans;
    private UILabel ScrollText;

    private int currVipLevel;

    public GameObject PageObj;
    private Vector3 pos;
    private bool isDown;

    /// <summary>
    /// Highest page number allowed.
    /// </summary>
    private int max = 10;
    private int _page = 1; //当前页码
    private int page
    {

        get { return _page; }
        set
        {
            // Clamp order: first at most max(currVipLevel, 1) + 2, then at least 1, then at most
            // max. Examples: level 3 with value 7 gives 5; level 0 with value 4 gives 3; level 9
            // with value 11 gives 11, then 10 from max.
            int min = currVipLevel < 1 ? 1 : currVipLevel;
            value = value > (min + 2) ? (min + 2) : value;
            value = value < 1 ? 1 : value;
            value = value > max ? max : value;

            _page = value;

            // The data reloads on every assignment, even when the clamped value equals the old
            // page.
            setPage(_page);
        }
    } //返回页码

    private float distance = 0.5f; //翻页触发距离

    #endregion Members

    private void Awake()
    {
        LbCurrVip = transform.FindChild("Uptext/Vip_lev2").GetComponent<UILabel>();  //当前VIP等级
        LbNextNeed = transform.FindChild("Uptext/Vip_Money").GetComponent<UILabel>(); //下级VIP还需充值元宝数

        scrollTrans = transform.FindChild("Vip_jdt/scroll");
        ScrollText = transform.FindChild("Vip_jdt/vip_rate").GetComponent<UILabel>();
    }
    void Start()
    {
        this.cWndId = 141;
        // This call does not go through the page property, so no clamp applies. currVipLevel is
        // still 0 here unless SetWnd ran before Start.
        setPage(currVipLevel);

    }

    void Update()
    {
        //点击Vip页面才有翻页功能
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = CameraManager.getInstance().mainCameraObj.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A press counts only when the ray hits the object named "AdItem_vip". The world hit
            // point is kept as the start of the swipe.
            if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.name == "AdItem_vip")
            {
                pos = hit.point;
                isDown = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release without a counted press is ignored. isDown is cleared before the raycast,
            // so a release outside the page still ends the gesture.
            if (!isDown) return;
            isDown = false;

            Ray ray = CameraManager.getInstance().mainCameraObj.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.name == "AdItem_vip")
            {
                // Distance is measured in world x. Example: press at 1.0 and release at 1.8 gives
                // d 0.8, which is over 0.5, and since the release is further right the page goes
                // back by one.
                float d = Mathf.Abs(pos.x - hit.point.x);
                if (d > distance)
                {
                    page += (hit.point.x > pos.x) ? -1 : 1;
                }
            }
        }

    }

    public bool SetWnd(int vip, int money)
    {
        currVipLevel = vip;
        page = vip;

        LbCurrVip.text = "VIP" + vip; //当前VIP等级

        // A value of -1 means there is no next level. The bar is then drawn full, shows 100%, the
        // hint text is cleared and the method returns false.
        int levelMoney = VipManager.getInstance().getLevelNeedMoney(currVipLevel + 1);
        //vip10
        if (levelMoney == -1)
        {
            var fullTs = scrollTrans.localScale;
            scrollTrans.localScale = new Vector3(ScrollXMax, fullTs.y, fullTs.z);
            ScrollText.text = "100%";

            LbNextNeed.text = "";
            return false;
        }

        int moneyNeed = levelMoney - money;

        // Money is divided by the next level's requirement. Example: 300 of 1000 gives scale 0.3,
        // a bar x scale of 100.2 and the text "30.0%". A scale of 0 is drawn as 0.001 so the bar
        // keeps a nonzero width.
        float scale = money * 1.0f / VipManager.getInstance().getLevelNeedMoney(currVipLevel + 1);
        LbNextNeed.text = "只需要再充值" + moneyNeed + "元宝，您将可以享受VIP" + (vip + 1) + "的尊贵特权。";   //再充值10元宝将可以享受VIP特权


        var ts = scrollTrans.localScale;
        scrollTrans.localScale = new Vector3(ScrollXMax * (scale == 0 ? 0.001f : scale), ts.y, ts.z);

        ScrollText.text = (scale * 100).ToString("0.0") + "%";

        return true;
    }

    void setPage(int page)
    {
        VipManager.getInstance().LoadVipData(page);
    }

    //增加元宝
    private void AddMoneyEvent()
    {
        // Starts a payment through SdkLoad for the player's own id.
        SdkLoad.pay(GlobalObject.gMySelfId);
    }

}
