/// <summary>
/// 角色性别，与表里的player_gender/staff_gerder/NPC_dender一致（0男 1女）；
/// 名字同时是spine附件和预制体的路径名（Prefabs/man_ui、woman/face/...）
/// </summary>
public enum RoleGender
{
    man = 0,
    woman = 1
}
