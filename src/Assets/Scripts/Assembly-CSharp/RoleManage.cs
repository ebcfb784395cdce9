/*
 * Holds a staff member's unlocked, in-use and full skill id lists, with membership checks on the
 * unlocked and in-use lists. RoleAttribute.getStaffSkillInfo fills it and shares its list objects
 * with the role's saved lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StaffSkillInfo
{
	public List<int> unlockStaffSkillList = new List<int>();
	
	public List<int> useStaffSkillList = new List<int>();
	
	public List<int> allStaffSkillList = new List<int>();
	
	public bool isUnlockSkill(int id)
	{
		return unlockStaffSkillList.Contains(id);
	}
	
	public bool isUseSkill(int id)
	{
		return useStaffSkillList.Contains(id);
	}
}
