/// <summary>
/// 英雄池弹框显示在左边还是右边
/// </summary>
public enum LeftOrRight
{
    left,
    right
}
