/// <summary>
/// 日常工作界面从哪里打开的（关闭时据此返回）
/// </summary>
public enum UiDayWorkFrom
{
    WorkManage, //工作管理按钮
    Day,        //日程界面
    Staff,      //职员界面
    CDBar       //倒计时条
}
