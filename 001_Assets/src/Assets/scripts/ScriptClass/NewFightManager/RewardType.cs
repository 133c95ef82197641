//奖励类型 (FightResultUpdate.SetRewardAni: 1铜钱, 其它按道具图标)
public enum RewardType { TONGQIAN = 1, YUANBAO = 2 }
