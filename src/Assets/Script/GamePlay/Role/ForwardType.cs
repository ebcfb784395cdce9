/// <summary>
/// 角色朝向
/// </summary>
public enum ForwardType
{
    Left,
    Right
}
