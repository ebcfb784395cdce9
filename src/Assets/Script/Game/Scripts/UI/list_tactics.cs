/*
 * One row in the tactic list, filled from a JSON node with the tactic's name, point cost and icon.
 * A click hands the same node back to player_tactics to show it.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class list_tactics : UI_Base {
	public Text nameText;
	public Text costText;
	public Image iconImage;
	private player_tactics player_tactics_object;
	private JSONNode node;

	public void initWithData(JSONNode _node, player_tactics _player_tactics) {
		node = _node;
		player_tactics_object = _player_tactics;
		nameText.text = CommonManage.getLanguageByID(node["L_tactic_name"]);
		costText.text = node["tactic_points"];
		iconImage.sprite = ResManage.getTacticImage(node["tactic_icon"].AsInt);
	}

	public void onClick() {
		player_tactics_object.showTactics(node);
	}
}
