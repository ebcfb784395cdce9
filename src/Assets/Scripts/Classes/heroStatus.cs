/*
 * Builds a hero's attribute map from its HeroManage config row, truncating each configured value
 * to an int and keeping only non-zero ones. A positive status then adds one to the changeType
 * attribute and a negative status subtracts one, but only when the hero already has that
 * attribute.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class heroStatus {

	public int heroId;
	public int status;
	public bool isLock;
	public int unlockVersion;
	public int changeType = -1;

	public heroStatus(){}

	public Dictionary<int,int> getAttributeList(){

		Dictionary<int,int> dic = new Dictionary<int, int>();
		JSONNode config = HeroManage.config[heroId];

		foreach(var kvp in HeroManage.heroAttributeConfig)
		{
			int value = (int)config[kvp.Value].AsFloat;
			if(value != 0)
			{
				dic[kvp.Key] = value;
			}
		}

		if(status>0 && dic.ContainsKey(changeType))
		{
			dic[changeType] ++;
		}else if(status<0 && dic.ContainsKey(changeType))
		{
			dic[changeType] --;
		}

		return dic;
	}

}
