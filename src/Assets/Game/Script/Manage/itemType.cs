/// <summary>
/// 仓库物品的种类（随机商店box配置里 1资源道具 2外设）
/// </summary>
public enum itemType
{
    other = 0,
    res = 1,        //资源与道具：item表
    equipment = 2,  //外设：peripheral表
    staff = 3,      //职员卡
    peripheral = 4  //周边
}
