/// <summary>
/// 赛后结算的效果，与match_settlements表campaign_effect_coefficient里的编号一致
/// </summary>
public enum MatchSettlementEffect
{
    Contribution = 1,   //声望
    Sponsorship = 2,    //专业
    Attention = 3,      //粉丝
    Clappers = 4        //选手人气
}
