/*
 * Hides this card back by deactivating its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class card_back : UI_Base
{
	public void changeCard()
	{
		base.gameObject.SetActive(false);
	}
}
