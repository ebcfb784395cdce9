/*
 * Holds the sprite and name for a battle attribute, and an icon that shows the sprite for a given
 * attribute id.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class BattleAttributeConfig
{
	public Sprite sprite;

	public string firstName = string.Empty;
}

public class attribute_icon : MonoBehaviour
{
	private BattleAttributeConfig attribute;

	public void Start()
	{
	}

	public void initWithData(int battleAttributeId)
	{
		// The config is looked up by id, and its sprite replaces the Image's sprite.
		attribute = CommonManage.getBattleAttributeConfig(battleAttributeId);
		GetComponent<Image>().sprite = attribute.sprite;
	}
}
