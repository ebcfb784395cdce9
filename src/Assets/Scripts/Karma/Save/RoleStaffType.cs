/// <summary>
/// 职员职业，与staff表staff_profession、staff_type表staff_type_id一致
/// </summary>
public enum RoleStaffType
{
    none = 0,       //办公桌没有人
    assistant = 1,  //助理
    coach = 2,      //教练
    leader = 3,     //领队
    free = none     //空座位，与none是同一个状态
}
