/*
 * Drives the loading screen: it queues resource files, downloads them in five parallel coroutine
 * chains, grows a progress bar and its effect as files finish, then loads the scene named by
 * GlobalObject.gCurrSceneName asynchronously. Start calls SetDownReslist, which fills
 * AllDownReslist and ends by calling LoadScene. Chain k handles indices k, k+5, k+10 and so on.
 * DownLodaOverEvent starts each chain's next index and, once a chain passes the end, sets its
 * downloadfin slot. When all five slots are set, the list is cleared, gLoadGameTxt is set and the
 * scene load begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingUpdate : MonoBehaviour {

    /// <summary>
    /// Pairs a file name with a type code; DownLoadBundle parses code 1 itself as a text table and
    /// hands every other code to SaveDownLoaddata.
    /// </summary>
    struct ResStru
    {
        public string resname;
        public int restype;
    }
    AsyncOperation async = null;//异步过程控制
    /// <summary>
    /// Full width of the progress bar in x-scale units, divided by the list length to get the
    /// per-file step.
    /// </summary>
    float maxProBar = 443;
    Transform proBarTrans;
    Transform loadLabelTrans;
    string imageLoadPath = string.Empty;
    /// <summary>
    /// Per-file bar increment, set in SetDownReslist as maxProBar / list count.
    /// </summary>
    float progressbarnum = 0.01f;
    int backimagenum;
    int effectnum;
    int txtnum;
    string suffixname = ".unity3d";
    GameObject loadingeff;
    /// <summary>
    /// Local position of the loading effect; its x grows by the same step as the bar.
    /// </summary>
    Vector3 proBarEffPos = new Vector3(-225,-208,-100);

    /// <summary>
    /// Number of concurrent download chains; LoadScene starts this many and downloadfin holds one
    /// slot per chain, so both must agree.
    /// </summary>
    int kqxcNum = 5;
    
    List<ResStru> AllDownReslist = new List<ResStru>();
    void Start()
    {
        Debug.Log("开始加载资源1");
        // In PC test mode text tables are fetched as .txt files and read as raw text in
        // DownLoadBundle instead of from bundles.
        if (ControlPlatform.plat_PcTest)
        {
            suffixname = ".txt";
        }
        
        proBarTrans = transform.FindChild("UpdateBar/Colour");
        if (proBarTrans != null)
        {
            // The bar starts almost empty at x 0.001; the y value 13 is kept on every later
            // resize.
            proBarTrans.localScale = new Vector3(0.001f, 13, 1);
        }
        loadLabelTrans = transform.FindChild("Label");

        Debug.Log("开始加载资源2");
        SetDownReslist(); 
        Debug.Log("开始加载资源");
    }
    //添加资源
    void SetDownReslist()
    {
        // Clearing first lets a repeated call rebuild the list from scratch.
        AllDownReslist.Clear();
        try
        {
            //数据
            string[] txtName = { "open_fight","newbie", "duplicate", "rush_points", "npc", "plot", "partner", "monster", "item", "task", "equip", "monster_team", "notify", "skill", "buff", "prestige", "equip_intensify", "user_data", "medicine", "make_skill", "charm", "family", "xianyuan", "window", "equip_init", "vip", "golden", "role", "shop", "sound_eff","activity" };
            // This is the file DownLoadManager turns into the progress-bar effect; at index 0 it
            // is the first file of chain 0.
            SetDownloadRes(5, "9000008.unity3d");
            // These three are the effects LoadProBarRes places on screen once each one is
            // available.
            SetDownloadRes(7, "koushui.unity3d");
            SetDownloadRes(7, "wenhao.unity3d");
            SetDownloadRes(7, "yinfu.unity3d");
            // Text tables are queued only until the first full pass finishes, because
            // DownLodaOverEvent sets gLoadGameTxt to true then.
            if (GlobalObject.gLoadGameTxt == false)
            {                
                for (int tn = 0; tn < txtName.Length; tn++)
                {
                    SetDownloadRes(1, txtName[tn] + suffixname);
                }
            }
            
            AddMapBackId();

            //初始怪物
            List<int> monsterlist = MonsterManager.getInstatce().GetMonsterList();
            for (int i = 0; i < monsterlist.Count; i++)
            {
                // Entries with id 0 are skipped.
                if (monsterlist[i] != 0)
                {
                    int iconid = MonsterManager.getInstatce().GetIconId(monsterlist[i]);
                    string fileName = "monster_" + iconid + ".unity3d";
                    SetDownloadRes(3, fileName);
                }
            }
            //初始场景所有资源
            Hashtable nl = NpcManager.getInstance().GetSceneAllNpc();
            // Only the table values, used as file base names, matter here; the keys are ignored.
            foreach (DictionaryEntry de in nl)
            {
                string fileName = (string)de.Value + ".unity3d";
                SetDownloadRes(4, fileName);
            }
            //常用人物模型
            SetDownloadRes(0, "role_10_a.unity3d");
            SetDownloadRes(0, "role_11_a.unity3d");
            SetDownloadRes(0, "role_20_a.unity3d");
            SetDownloadRes(0, "role_21_a.unity3d");
            SetDownloadRes(0, "role_40_a.unity3d");
            SetDownloadRes(0, "role_41_a.unity3d");
            SetDownloadRes(3, "monster_1003.unity3d");

            //战斗场景
            SetDownloadRes(5, "clickfloor.unity3d");
            SetDownloadRes(0, "Transfer.unity3d");
            SetDownloadRes(5, "battlescenes.unity3d");
            SetDownloadRes(5, "9000001.unity3d");
            SetDownloadRes(5, "9000002.unity3d");
            SetDownloadRes(5, "9000006.unity3d");
            SetDownloadRes(5, "9000007.unity3d");
            SetDownloadRes(5, "9000003.unity3d");
            SetDownloadRes(0, "9000011.unity3d");
            SetDownloadRes(5, "9000017.unity3d");
            SetDownloadRes(5, "9000018.unity3d");
            SetDownloadRes(5, "9000019.unity3d");
            SetDownloadRes(5, "9000020.unity3d");
            SetDownloadRes(5, "9000021.unity3d");
            SetDownloadRes(5, "9000013.unity3d");
            SetDownloadRes(5, "9000014.unity3d");
            SetDownloadRes(0, "9000022.unity3d");
            SetDownloadRes(5, "9000023.unity3d");
            SetDownloadRes(5, "9000005.unity3d");
            SetDownloadRes(5, "yuanbao.unity3d");
            SetDownloadRes(0, "xianyuanshenji.unity3d");

            //特效
            string lodaneff = LoadingManager.getInstance().GetMapEffectname();
            // An empty effect name means no map effect is queued.
            if (lodaneff != string.Empty)
            {
                SetDownloadRes(5, lodaneff + ".unity3d");
            }
           
            
            // Example: with 50 entries each step is 443 / 50 = 8.86; only completions that start a
            // successor grow the bar, so it moves count − 5 times.
            progressbarnum = maxProBar / AllDownReslist.Count;
            // LoadScene reads the first kqxcNum entries directly, so the list must hold at least
            // that many; the fixed entries above ensure it.
            LoadScene();

        }
        catch(System.Exception ex)
        {
            // If anything above throws, the exception is only logged and LoadScene is not reached,
            // so no download starts.
            Debug.Log(ex.ToString());
        }
    }


    void AddMapBackId()
    {
        Debug.Log("添加地图" + GlobalObject.gCurrMapId);
        // Ids below 10000 take background names from RoomManager and build ten numbered parts per
        // room; larger ids take thirty ready-made names from LoadingManager.
        if (GlobalObject.gCurrMapId < 10000)
        {
            for (int i = 0; i < 3; i++)
            {
                string mapbackname = RoomManager.getInstance().GetMainRoom(GlobalObject.gCurrMapId, i);
                // A room with an empty name contributes nothing.
                if (mapbackname != string.Empty)
                {
                    for (int j = 1; j < 11; j++)
                    {
                        // Zero-pads to two digits: j=3 gives "_03" and j=10 gives "_10", so a room
                        // "abc" yields abc_01.unity3d through abc_10.unity3d.
                        string jstr = j < 10 ? "_0" + j : "_" + j;
                        SetDownloadRes(2, mapbackname + jstr + ".unity3d");
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    string backname = LoadingManager.getInstance().GetImgName(GlobalObject.gCurrMapId, i, j);
                    // Names from GetImgName are queued as returned, with no suffix added here.
                    SetDownloadRes(2, backname);
                }
            }
        }
    }

    void SetDownloadRes(int type, string name)
    {
        ResStru ls;
        ls.restype = type;
        ls.resname = name;
        AllDownReslist.Add(ls);
    }
    List<int> GetPartnerID()
    {
         List<int> icolist = new List<int>();

         for (int j = 0; j < 9; j++)
         {
             int upid = PartnerManager.GetLineupPosid(j, GlobalObject.gMySelfId);
             if (upid != 0 && upid != 999)
             {
                 int iconid = PartnerManager.GetPartnerIconId(upid);
                 icolist.Add(iconid);
             }
         }
         return icolist;
    }

    //开始资源加载
    void LoadScene()
    {
        // Base path for every download; DownLoadBundle appends each file name and lets
        // ModifyResLoadPath adjust it.
        imageLoadPath = LoadingManager.getInstance().GetLoadResPath(string.Empty);
        for (int i = 0; i < kqxcNum; i++)
        {
            StartCoroutine(DownLoadBundle(AllDownReslist[i], i));
        }
        
    }

    /// <summary>
    /// One flag per chain, set when that chain runs past the end of the list; it needs kqxcNum
    /// entries.
    /// </summary>
    bool[] downloadfin = new bool[5];
    IEnumerator DownLoadBundle(ResStru resstr, int sort)
    {
        string filename = resstr.resname;
        string fullfilename = imageLoadPath + filename;
        // The path is passed by ref so LoadingManager may replace it for particular files.
        LoadingManager.getInstance().ModifyResLoadPath(filename,ref fullfilename);
        
        // Files LoadingManager already holds are not fetched again, but they still advance the
        // chain.
        if (!LoadingManager.getInstance().JudgeifExist(filename))
        {
            WWW www = new WWW(fullfilename);
            // Yielding the WWW suspends the coroutine until the request completes.
            yield return www;
            Debug.Log("加载资源名：" + fullfilename);
            // On error nothing is parsed or stored, yet the chain still advances below so the
            // loading screen can finish.
            if (string.IsNullOrEmpty(www.error))
            {
                
                
                if (resstr.restype == 1)
                {
                    if (ControlPlatform.plat_PcTest)
                    {
                        string textstr = www.text;                        
                        TxtManager.getInstance().ReadTxtAsset(filename, textstr);
                    }
                    else
                    {
                        // On devices text tables arrive as bundles whose main asset is a
                        // TextAsset; open_fight goes to its own parser.
                        TextAsset txtasset = (TextAsset)Instantiate(www.assetBundle.mainAsset);
                        if (filename == "open_fight.unity3d")
                        {
                            TxtManager.getInstance().AnalysisOpenFight(txtasset.text);
                        }
                        else
                        {
                            TxtManager.getInstance().ReadTxtAsset(filename, txtasset.text);
                        }
                    }
                }
                else
                {
                    LoadingManager.getInstance().SaveDownLoaddata(resstr.restype, filename, www);
                }
            }
            DownLoadManager(filename);
            DownLodaOverEvent(sort);
        }
        else
        {
            DownLodaOverEvent(sort);
        }
        // Runs for cached and downloaded files alike, so the three effects appear either way.
        LoadProBarRes(resstr.resname);
    }

    //读取进度条资源
    void DownLoadManager(string loadingname = "9000008.unity3d")
    {
        // Only the progress-bar effect file triggers anything; the default argument is that same
        // name.
        if (loadingname == "9000008.unity3d")
        {
            loadingeff = FightSkillManager.getInstance().LoadEffectRes("9000008", Vector3.zero, 1, 0);
            if (loadingeff != null)
            {                
                loadingeff.transform.parent = transform;
                // Starts at proBarEffPos; DownLodaOverEvent moves it as the bar grows.
                loadingeff.transform.localPosition = proBarEffPos;
            }
        }
    }
    void LoadProBarRes(string loadname)
    {
        GameObject obj = null;
        switch (loadname)
        {
            case "yinfu.unity3d":
                LoadEffectPos("yinfu.unity3d", new Vector3(-35, 0, -10));
                break;
            case "wenhao.unity3d":
                LoadEffectPos("wenhao.unity3d", new Vector3(145, 65, -10));
                break;
            case "koushui.unity3d":
                LoadEffectPos("koushui.unity3d", new Vector3(125, -40, -10));
                break;
        }
    }
    void LoadEffectPos(string effname,Vector3 pos)
    {
        // Null when LoadingManager holds no object under that name, and then nothing is placed.
        object loadobj = LoadingManager.getInstance().GetResObj(effname);
        if (loadobj != null)
        {
            GameObject obj = (GameObject)Instantiate((GameObject)loadobj);
            obj.transform.parent = transform;
            obj.transform.localPosition = pos;
            Transform effTrans = obj.transform.FindChild("wait");
            // Expects a child named "wait" with a PackedSprite, and a Camera on the grandparent of
            // this object.
            effTrans.GetComponent<PackedSprite>().RenderCamera = transform.parent.parent.GetComponent<Camera>().camera;
        }
    }
    void DownLodaOverEvent(int sort)
    {
        // The chain's next index lies kqxcNum further on; for example, finishing index 12 starts
        // index 17.
        int upsort = sort + kqxcNum;
        if (upsort < AllDownReslist.Count)
        {
            StartCoroutine(DownLoadBundle(AllDownReslist[upsort],upsort));
            if (proBarTrans != null)
            {
                float xscale = proBarTrans.localScale.x;
                xscale = xscale + progressbarnum;
                proBarTrans.localScale = new Vector3(xscale, 13, 1);
                // The effect x moves by the same amount as the bar scale, keeping it level with
                // the bar's growth.
                proBarEffPos.x += progressbarnum;
                if (loadingeff != null)
                {
                    loadingeff.transform.localPosition = proBarEffPos;
                }
            }
        }
        else
        {
            bool alldfin = true;
            // Chain k only visits indices congruent to k mod kqxcNum, so this picks the finishing
            // chain: sort 47 gives upsort 52 and slot 2.
            int curri = upsort % kqxcNum;
            downloadfin[curri] = true;
            for (int i = 0; i < kqxcNum; i++)
            {
                if (!downloadfin[i])
                {
                    alldfin = false;
                    break;
                }
            }
            if (alldfin)
            {
                // Flags are reset so a later pass on this component starts clean.
                for (int i = 0; i < kqxcNum; i++)
                {
                    downloadfin[i] = false;
                }
                AllDownReslist.Clear();
                StartCoroutine(loadScene());
                
                // Later passes skip the text tables, as checked in SetDownReslist.
                GlobalObject.gLoadGameTxt = true;
                
            }
        }
        
    }

    void Update()
    {
        if(async!=null)

        {
      }
    }
    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync(GlobalObject.gCurrSceneName);
        yield return async;
    }
}
