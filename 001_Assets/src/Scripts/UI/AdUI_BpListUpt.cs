/*
 * Shows the gang list one page at a time. Setting page checks the value against 1 to MaxPage and
 * then sends a query. The server's reply raises onListUpy, and PageUpt then shows or hides the
 * arrows. Awake registers this window as bpListObj and hides the create button when the player
 * already has a gang.
 */
using UnityEngine;

public class AdUI_BpListUpt : AllWndEvent
{
    public Transform grid;
    public Transform btnL;
    public Transform btnR;
    int _page = 1;

    UIInput SearchInput;

    void Awake()
    {
        btnL = transform.FindChild("PageL");
        btnR = transform.FindChild("PageR");

        BanghuiManager.getInstance().bpListObj = gameObject;
        grid = transform.FindChild("Grid");
        SearchInput = transform.FindChild("SearchInput").GetComponent<UIInput>();

        if (BanghuiManager.getInstance().getBhId() != 0)
        {
            transform.FindChild("Buttons/Button_Cjbp").gameObject.SetActive(false);
        }
        // Goes through the setter. When GetSumPage returns 0, the check against MaxPage rejects it
        // and no query is sent; Start queries again anyway.
        page = 1;
    }

    void Start()
    {
        cWndId = 164;
        BanghuiManager.getInstance().onListUpy += PageUpt;
        query(page);
    }

    public int page
    {
        set
        {
            // Values outside 1 to MaxPage are ignored. With MaxPage 3 and page 3, PageR asks for
            // 4, which is rejected, so no request is sent.
            if (value < 1) return;
            if (value > MaxPage) return;
            _page = value;
            query(page);
        }
        get
        {
            return _page;
        }
    }

    int MaxPage
    {
        get
        {
            return BanghuiManager.getInstance().GetSumPage();
        }
    }

    void query(int page)
    {
        // Empties the grid and resets its position and clip range before requesting the page.
        UIManager.ClearGridlist(grid);
        Transform btn = transform.FindChild("Grid");
        btn.localPosition = new Vector3(-2.4f, 109, -1);
        btn.GetComponent<UIPanel>().clipRange = new Vector4(0, -132, 732, 316);
        SocketSend.SendDataToServer("d%d", (int)FunIntDefineServer.E_ADC2S_ASGALLVO, page);
    }

    void PageUpt()
    {
        btnL.gameObject.SetActive(page > 1);
        btnR.gameObject.SetActive(page < MaxPage);
    }

    void CreateBh()
    {
        // A role below grade 20 cannot open the create window.
        if (RoleManager.getInstance().GetMainRoleInfo().Grade < 20)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("创建帮派需要角色等级达到20级！", 4);
            return;
        }
        UIManager.AddSinglePrefabObj(transform, "AdUI_BpCreate");
    }

    void PageL()
    {
        page--;
    }

    void PageR()
    {
        page++;
    }

    void Search()
    {
        // An empty search box sends nothing; otherwise the grid is cleared and the server is asked
        // for the gang with the typed name.
        if (SearchInput.text != string.Empty)
        {
            UIManager.ClearGridlist(grid);
            SocketSend.SendDataToServer("d%s", (int)FunIntDefineServer.E_ADC2S_ASCKBH, SearchInput.text);
        }
    }

    void OnDestroy()
    {
        BanghuiManager.getInstance().onListUpy -= PageUpt;
    }
}
