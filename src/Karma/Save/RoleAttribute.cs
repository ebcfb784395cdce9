/*
 * Describes a character's look as part ids and colors, built either from explicit ids or by
 * parsing an underscore-separated config string; setColor replaces all five colors at once.
 */
using System;
using UnityEngine;

[Serializable]
public class RoleAvatar
{
	public int hair;

	public int face;

	public int head;

	public int cloth;

	public int pants;

	//肤色
	public Color32 skinColor = new Color(255, 255, 255, 255);

	//发色
	public Color32 hairColor = new Color(255, 255, 255, 255);

	//衣服颜色
	public Color32 clothColor = new Color(255, 255, 255, 255);

	//下衣颜色
	public Color32 pantsColor = new Color(255, 255, 255, 255);

	//裙子颜色
	public Color32 skirtColor = new Color(255, 255, 255, 255);
	
	public int glass = -1;
	
	public int glass1 = -1;
	
	/// <summary>
	/// The glass slots default to -1 when they are not passed, and the colors keep their
	/// initializer values.
	/// </summary>
	public RoleAvatar(int hair_id, int face_id, int head_id, int cloth_id, int pants_id, int glass_id = -1,int glass_id1 = -1)
	{
		hair = hair_id;

		face = face_id;

		head = head_id;

		cloth = cloth_id;

		pants = pants_id;
        
        glass = glass_id;
        
        glass1 = glass_id1;
	}
	public RoleAvatar(string config_str)
	{
		// A null or empty string leaves every field at its default: part ids 0, glass slots -1 and
		// the initializer colors.
		if (config_str == null || config_str == string.Empty)
		{
			return;
		}
		
		// Expects at least twelve fields: 0 to 4 are the hair, face, head, cloth and pants ids, 5
		// to 9 are hex colors, and 10 and 11 are the two glass ids.
		var _str = config_str.Split('_');
		
		hair = int.Parse(_str[0]);

		face = int.Parse(_str[1]);

		head = int.Parse(_str[2]);

		cloth = int.Parse(_str[3]);

		pants = int.Parse(_str[4]);
        
        glass = int.Parse(_str[10]);
        
        glass1 = int.Parse(_str[11]);
        
        // Field 5 is the hair color and field 6 the skin color, the reverse of the field order in
        // this class and of setColor's parameters.
        hairColor = CommonManage.hexToColor(_str[5]);

		skinColor = CommonManage.hexToColor(_str[6]);

		clothColor = CommonManage.hexToColor(_str[7]);

		pantsColor = CommonManage.hexToColor(_str[8]);

		skirtColor = CommonManage.hexToColor(_str[9]);
	}

	/// <summary>
	/// 设置角色样式颜色
	/// </summary>
	/// <param name="_skinColor"></param>
	/// <param name="_hairColor"></param>
	/// <param name="_clothColor"></param>
	/// <param name="_pantsColor"></param>
	/// <param name="_skirtColor"></param>
	public void setColor(Color32 _skinColor,Color32 _hairColor,Color32 _clothColor,Color32 _pantsColor,Color32 _skirtColor)
	{
		skinColor = _skinColor;

		hairColor = _hairColor;

		clothColor = _clothColor;

		pantsColor = _pantsColor;

		skirtColor = _skirtColor;
	}
}
