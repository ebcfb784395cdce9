/// <summary>
/// 外设部位，与peripheral表peripheral_type一致（RoleAttribute.equipmentList[type-1]）
/// </summary>
public enum EquipmentType
{
    mouse = 1,
    keyboard = 2,
    headset = 3
}
