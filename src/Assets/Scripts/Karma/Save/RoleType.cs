/// <summary>
/// 角色类型（RoleAttribute.type）
/// </summary>
public enum RoleType
{
    None,   //未签约（如洽谈名单里的选手）
    player, //选手
    staff   //职员
}
