using UnityEngine;

/// <summary>
/// Message IDs as int constants; the class holds no state. Every value here is distinct, and a new
/// ID must not reuse one, or two messages would share an int. Being const, the values are copied
/// into calling code at compile time, so changing one means rebuilding every user.
/// </summary>
public class CommandID : MonoBehaviour {

	//////帐号登录
	///error
	public const int ERRORLOG = 0x100;//客户端异常
	///common
    public const int LOGINGAME = 0x101;//帐号登陆
	public const int LOGOUTGAME = 0x102;//账号退出 
    ///role
	public const int CREATEROLE = 0x103;//创建角色
    public const int CHECKUSERNAME = 0x104;//检测名字是否合法
	public const int CHECKSERVERTIME = 0x105;//检测时间
    /// <summary>
    /// Out of numeric order: 0x111 (273) sits above 0x106 to 0x108, outside the 0x100 to 0x108 run
    /// the rest of this group uses.
    /// </summary>
    public const int VIPGOLD = 0x111;//VIP档次
	public const int NEWLOGIN = 0x106; //登陆账号
	public const int LOGINGAME_PC = 0x107;//帐号登陆
	public const int LOGIN_FREEZE = 0x108;//帐号冻结时间
	//UI
    public const int UI_CHATINFO = 0x201;//聊天信息
    public const int UI_WARNINFO = 0x202;//系统消息
	//场景
	public const int ROLE_INOUTSCENE = 0x203;//角色进入地图{打破传统0x2,进而采用0x3}
	public const int ROLE_MOVE = 0x204;//角色移动
	public const int ROLE_BASEINFO = 0x205;//角色基本信息
	public const int ROLE_MONYINFO = 0x206;//货币信息
	public const int ROLE_BAGINFO = 0x207;//背包信息{仅限:玩家第一次进入地图时,使用}
    public const int CONTROL_UPDATEBAG = 0x208;  //更新背包
	public const int CONTROL_MOVEPROP = 0x209;//道具移动
	/// <summary>
	/// Values are hex though they count like decimals: 0x209 is 521 and 0x210 is 528, so 0x20A to
	/// 0x20F are not assigned here. The same six-value skip follows 0x219, 0x229, 0x239, 0x249 and
	/// 0x259.
	/// </summary>
	public const int CONTROL_GIVEPROP = 0x210;//给予道具
	public const int SHOP_SALE = 0x211;//出售道具
	public const int SHOP_BUY = 0x212;//购买道具
	public const int ROLE_MADITATION = 0x213;//功法信息
	public const int ROLE_PHYSICALLEN = 0x214;//当前体力
	public const int ROLE_CONDITIONSTATE = 0x215;//角色状态
	public const int FIGHT_COPYRECORD = 0x216;//副本记录
	public const int UI_TIDYBAG = 0x217;//整理背包
	public const int ROLE_MYFRIEND = 0x218;//我的好友
	public const int UI_ADDFRIEND = 0x219;//收藏好友
	//FRIEND
	public const int UI_DELFRIEND = 0x220;//删除好友
	public const int UI_FRIENDPRESENT = 0x221;//赠送物品
	public const int CHAT_OFFLINELOG = 0x222;//发送消息
	//REWARD
	public const int REWARD_INFO = 0x223;//奖励信息
	public const int REWARD_GET = 0x224;//领取奖励
	public const int EQUIPMENT_INFO = 0x225;//装备信息
	public const int ITEM_BUYBACK = 0x226;//道具回购
	public const int TASK_RECEIVE = 0x227;//领取任务
	public const int TASK_GIVEUP = 0x228;//放弃任务
	public const int TASK_RECORD = 0x229;//完成记录
	public const int STORY_PLAY = 0x230;//播放剧情
	public const int ROLE_ANIMATION = 0x231;//主角动画信息
	public const int EQUIP_INTENSIFY = 0x232;//强化装备
	public const int EQUIP_ADVANCE = 0x233;//进阶装备
	public const int EQUIP_BUY = 0x234;//装备购买
	public const int LD_MAKE = 0x235;//拉地
	public const int BAG_ENTEND = 0x236;//扩展背包容量
	public const int ITEM_USE = 0x237;//使用道具{育灵丹}
	public const int ITEM_CSJN = 0x238;//重塑技能
	public const int ITEM_DYLOG = 0x239;//道具袋员日志
	//RSHOP
	public const int RSHOP_UPDATE = 0x240;//RSHOP升级
	public const int RSHOP_GOODS = 0x241;//RSHOP商品
	public const int RSHOP_BUY = 0x242;//RSHOP购买
	public const int SET_RECORD = 0x243;//设置记录
	public const int PY_SAVE = 0x244;//伙伴整容
	public const int PY_PROP = 0x245;//使用整容丹
	//FIGHT
	public const int ROLE_CHECKOTHER = 0x246;//查看他人
	public const int ELITDUPLICATE_RECORD = 0x247;//爬塔记录{精英副本}
	public const int DUPLICATE_STATE = 0x248;//每日副本状态
	public const int DUPLICATE_MAGICALPOWER = 0x249;//聚灵副本领取灵晶
	//NEWBIE
	public const int NEWBIE_GUIDE = 0x250;//新手步骤
	public const int USER_UPGRADE = 0x251;//角色升级
	public const int UPDATE_JYDUPLICATE = 0x252;//更新聚灵副本状态
	public const int WBOSS_CDTIME= 0x253;//boss礼包等级
    public const int REFRESH_CDTIME = 0x254;//刷新每日活动的显示
	public const int ACTIVITY_DJS = 0x255;//每日活动倒计时  
	public const int ACTIVITY_WABAO_LEVEL = 0x256;//洼宝矿次数 
	public const int ACTIVITY_WABAO = 0x257;//挖矿 
	public const int ACTIVITY_WABAO_CD = 0x258;//CD 
	public const int ACTIVITY_BUY_TILI = 0x259;//购买体力
	public const int ACTIVITY_TT = 0x260;//偷塔
	//PARTNER
	public const int ROLE_PARNERMESS = 0x301;//魔将
	public const int ROLE_GETPARNER = 0x305;//获得整容丹
	public const int ROLE_PARNERINOUT = 0x306;//魔将{出战、休息}
	public const int ROLE_PARNTEREQUIP = 0x308;//装备{一键装备}
	//fight
	public const int FIGHT_LIENUPMESS = 0x311;//阵型信息
	public const int FIGHT_JOINLEAVE = 0x312;//加入、注销
	public const int FIGHT_CHANGELIEUP = 0x313;//修改阵型信息
	public const int FIGHT_MONSTERCONDITIONF = 0x321;//叫围龙霸域 
	public const int SCENE_NPCLAYOUT = 0x322;//叫npc信息
	//JJC
	public const int JJC_MYSELFINFO = 0x331;//自己信息
	public const int JJC_RANKINGINFO = 0x332;//排名信息
	public const int JJC_CHALLENGE = 0x333;//挑战玩家
	public const int JJC_CHALLENGERESULT = 0x334;//挑战结果
	public const int JJC_HERORS = 0x335;//英雄榜信息 
	public const int JJC_FAILCOLDTIME = 0x336;//挑战失败后的冷却时间
	public const int JJC_RANKREWARDTIME = 0x337;//排名奖励时间
	//客户端流程(战报播放)
	public const int JJC_FIGHT = 0x341;//10min结果显示 
	//BAOHUI
	public const int BH_LIST = 0x401;//查能找公会
	public const int BH_DETAILS = 0x402;//公会详细信息
	public const int BH_USERINFO = 0x403;//公会用户自己信息
	public const int BH_MEMBERLIST = 0x404;//会员列表
	public const int BH_QUERY = 0x405;//查询战斗
	public const int BH_CREATEBH = 0x406;//创建工会 
	public const int BH_MODIFYTEXT = 0x407;//修改公告
	public const int BH_APPOINTFBZ = 0x408;//任命副帮主
	public const int BH_ZRBZ = 0x409;//转让帮主
	/// <summary>
	/// 0x410 follows 0x409 by the same hex skip, leaving 0x40A to 0x40F free; after 0x417 the next
	/// value is 0x420.
	/// </summary>
	public const int BH_OUTBH = 0x410;//踢出公会
	public const int BH_EXITBH = 0x411;//退出公会
	public const int BH_ASKFORJOINBH = 0x412;//申请加入公会
	public const int BH_CONTROLASKFOR = 0x413;//申请的操作	
	public const int BH_ASKFORLIST = 0x414;//公会申请列表
	public const int BH_MEMBERLOGLIST = 0x415;//公会用户足迹列表
	public const int BH_DISMISS = 0x416;//解散工会
	public const int BH_CANCELASKFOR = 0x417;//取消申请加入工会
	//打开宝会从联盟
	public const int BH_BPHDCS = 0x420;//今日联盟次数
	//上香
	public const int BH_SHANGXIANG = 0x421;//帮会上香
	public const int BH_SHANGXIANG_LOG = 0x422;//帮会上香记录
	//摸人挖墙
	public const int BH_MRRW_START = 0x423;//摸人挖墙活动开启
	public const int BH_MRRW_FINISH = 0x424;//摸人挖墙活动结束
	public const int BH_MRRW_LOG = 0x425;//摸人挖墙活动战报
	public const int BH_MRRW_ZPRW = 0x426;//挖墙人物的编号
	//xingyu
	public const int XY_CONNECTXY = 0x501;//现在是否在行魇
	public const int XY_ZUDUI = 0x506;//获得组队情况
	public const int XYCG_ENTER = 0x507;//进入行魇长廊
	public const int XYCG_LOG = 0x508;//行魇长廊战报
	public const int XYCG_STARTFIGHT = 0x513;//开启行魇长廊战斗
	public const int XYCG_BUYXYL  =  0x514;//购买行魇量
	public const int XYCG_AUTOSTART = 0x515;//开启行魇长廊自动出发
	public const int XYHD_CREATEROOM = 0x516;//创建行魇活动房间
	public const int XYHD_MOVEROOM = 0x517;//请离行魇活动房间玩家
	public const int XYHD_INROOM = 0x518;//进入行魇活动房间
	public const int XYHD_OUTROOM = 0x519;//退出行魇活动房间
	public const int XYHD_ROOMSTATE = 0x520;//刷新行魇活动房间状态
	/// <summary>
	/// Jumps from 0x520 to 0x530; 0x521 to 0x52F are not assigned.
	/// </summary>
	public const int XYHD_PTCTREATE = 0x530;//创建豆芽鹅群活动房间
	public const int XYHD_PTDROPUP = 0x531;//刷新行魇活动房间状态
	public const int XYHD_PTREWARD = 0x532;//获得豆芽鹅群的奖励
	public const int FRIEND_MLZCJ = 0x533;// 魔灵池抽奖
	public const int FRIEND_MLZDJ = 0x534;//魔灵池兑奖
	public const int FRIEND_MLZEXCHANGE = 0x535;//魔灵池兑换
	public const int FRIEND_WISH = 0x536;//许愿
	public const int FRIEND_YJZY = 0x537;//元宝召唤
	public const int XY_TIME = 0x538;//刷新行魇倒计时
	public const int XYHD_ADDHY = 0x539;//行魇活动中添加货运
	///BAOGUANG
	public const int BG_INFO = 0x601;//宝光信息{A/BA/AB/B}
	public const int BG_DIVINATION = 0x602;//下一帧宝光占卜宝物信息/B方无此消息
	public const int BG_MOVE = 0x603;//移动超宝{发送/A方接受/A与B正常打斗计算发送/强制落败}
	public const int BG_EXCHANGE = 0x604;//上交/A方接受/A发送/强制退出(断开连接)
	public const int BG_LY = 0x605;//烙印
	public const int BG_DJDL = 0x606;//地精打劫
	public const int BG_ONEKEYCONTROL = 0x607;
    public const int BG_ZJZH = 0x608;//转交宝华
	
	//ACTIVITY
	public const int ACTIVITY_ZXLB = 0x701;////在线礼包
	public const int ACTIVITY_CJS = 0x702;////创建随
	public const int NEWER_ACTIONCODE = 0x703;////创建随
	public const int ACTIVITY_WXLB = 0x704;////未下载官方客户端礼包
	public const int ACTIVITY_JBP = 0x705;////进步卡
	//gm
	public const int GM_PROBLEMLIST = 0x801;//玩家问题列表
	public const int GM_SUBMITPROBLEM = 0x802;//提交玩家问题
	
	///FIGHT
	//战报播放
	public const int FIGHT_PLAYBACK = 0x900;//战报{A-->B/A<--B}
	public const int FIGHT_PREPARE = 0x901;//准备数据{A/B<|host:01|>}
	public const int FIGHT_START = 0x902;//开始战斗标志{B-->A}
	public const int FIGHT_MONSTERMESS = 0x903;//怪物信息{A/A<>B}
	public const int FIGHT_ANGERANDLIFT = 0x904;//生命与怒气{A/B}
	public const int FIGHT_ANIMATION = 0x905;//动作
	public const int FIGHT_SKILL = 0x906;//施放技能{A-->B/A<--B}
	public const int FIGHT_UPDATEBUFFER = 0x908;//更新buffer{B-->A/A-->B}/所有的buffer值钠入生命中进行加减乘除的操作
	public const int FIGHT_BUFFERLIFE = 0x909;//buffer生命变化{A<-->B}
	public const int FIGHT_UPDATELIFE = 0x911;//生命变化{A<-->B}
	public const int FIGHT_UPDATEANGER = 0x912;//怒气增加{A}
	public const int FIGHT_HUIHSHOW = 0x913;//恢复表现{A}
	/// <summary>
	/// Jumps from 0x913 to 0x991; the fight block ends at 0x999 (2457), and the next value, 0x1001,
	/// is 4097.
	/// </summary>
	public const int FIGHT_UPDATECOPY = 0x991;//杀死怪 客户端{A}
	public const int FIGHT_REWARD = 0x995;//杀死怪物后的奖励{A}
	//合并战斗
	public const int FIGHT_MERGERPLAY = 0x998;//合并战斗
	//结局
	public const int FIGHT_OVER = 0x999;//显示结果{A}

	//对应客户端0x1001----0x1280
	///ACTIVITY
	public const int ACTIVITY_SIGNIN = 0x1001;//活动签到
	/// <summary>
	/// The ranges named in the two client comments overlap from 0x1101 to 0x1280; the values in
	/// this class stay within 0x1001 to 0x1013 and 0x1101 to 0x1113, so none collide.
	/// </summary>
	public const int NOVICE_GIFT = 0x1002;//新手礼包
	public const int WBOSS_STATE = 0x1011;//boss开启信息
	public const int WBOSS_HPINFO = 0x1012;//boos生命血量
	public const int WBOSS_GUWU = 0x1013;//鼓舞信息

	//对应客户端0x1101----0x1400
	//GT
	public const int PROTOCOL_GT_INFO = 0x1101; //进入公会战
	public const int PROTOCOL_GT_START = 0x1102; //开始战斗
	public const int PROTOCOL_GT_NEXT = 0x1111; //第二级开始战斗
	public const int PROTOCOL_GT_SELECT_BUFF = 0x1112; //选择BUFF
    public const int PROTOCOL_GT_RankingList = 0x1113; //排行榜信息
}
