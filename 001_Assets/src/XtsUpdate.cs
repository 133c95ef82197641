/*
 * Shows a random tip from a fixed list on a label at start. While ifupdate is true, it replaces
 * the tip with another random pick each time more than spacetime seconds (5) have passed. Picks
 * are independent, so the same tip can come up twice in a row.
 */
using UnityEngine;

public class XtsUpdate : MonoBehaviour
{
    public bool ifupdate = true;
    float updatetime;
    Transform xtsTextTrans;
    int spacetime = 5;
    string[] xtsText = { "你知道小白龙的实际年龄吗？说出来吓死你。","强化能大大提高自身的实力，要多强化哦。","殷天逸和敖青之间似乎有剪不断的关系。","多多结交好友，魅力抽奖福利多多哦。","每天一卦，卦卦有惊喜哦。","晋阶能够改变装备品质，大大提升实力。","除了强化晋阶可别忘了炼丹哦!","装备不同的神通，可以让角色有不同的威力。","客栈可以招募小伙伴，童鞋们记得招募哦。","培养职业对应主属性可以大大提高实力。","霜姬似乎单恋着孙悟空。","天篷私底下被天庭宫女封为天庭第一男神。","排名赛名次越高，声望奖励越丰厚。","随机商店会刷出稀有的材料，要多多关注哦。","太白就是传说当中那个慈眉善目的老头。","二郎神和孙悟空就像是天生的冤家。","精英副本的怪物比普通副本的怪物要强很多。","长安在当时是一座国际化的大都市。","虾兵蟹将再加上个龟丞相简直就是绝配。","牛魔王比传说当中的还要霸气。","会话会显示近期与您聊天的好友。","不同的职业拥有不同的神通。","提升VIP等级可以获得新的羽化培养。","同阶丹药效果按服食个数递减。","晋阶所需材料来源于精英和普通副本掉落。","强化可以提高装备属性。","不同的布阵站位可以影响战斗结果。","等级越高阵型选择会越多。","提升VIP等级可以开启随身商店。","挖宝有几率挖出惊喜宝物。","提升VIP等级可以解锁批量点金功能。","一个角色只能装备一个神通。","声望和等级是获得伙伴的必要条件。","伙伴离队，等级和属性不变。","增加互动可以增加好友的亲密度。","论剑可以获得声望和金钱奖励。","进入普通副本需要消耗相应的体力。","晶矿的等级越高获得的奖励越丰厚。","偷桃活动可以提供额外体力奖励。","晋阶成功后，对应的装备强化等级-5。","八卦可以为角色提供不同属性的加成。","一键拾取可以快速拾取八卦。" };
	// Use this for initialization
	void Start () {
        xtsTextTrans = transform.FindChild("GameObject/XtsLabel");

        // Random.Range with int arguments excludes the upper bound, so the index stays inside the
        // array; Start expects a "GameObject/XtsLabel" child with a UILabel.
        int randi = Random.Range(0, xtsText.Length);
        xtsTextTrans.GetComponent<UILabel>().text = xtsText[randi];
        updatetime = Time.time;
	}

    // Update is called once per frame
    void Update()
    {
        // Clearing ifupdate freezes the current tip, but elapsed time keeps counting, so
        // re-enabling after a long pause changes the tip on the next frame.
        if (!ifupdate)
        {
            return;
        }
        UpdateXts();

    }
    void UpdateXts()
    {
        if (Time.time - updatetime > spacetime)
        {
            int randi = Random.Range(0, xtsText.Length);
            if (xtsTextTrans)
            {
                xtsTextTrans.GetComponent<UILabel>().text = xtsText[randi];
                // The timer resets only when the label exists; otherwise the check passes again
                // every frame.
                updatetime = Time.time;
            }
        }
    }
}
