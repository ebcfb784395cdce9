/// <summary>
/// BP阶段当前的动作
/// </summary>
public enum BanPickAction
{
    Ban,
    Pick
}
