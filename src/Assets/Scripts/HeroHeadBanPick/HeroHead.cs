/*
 * Shows one RoleHero as a portrait and a proficiency icon, both loaded from Resources by hero id
 * and proficiency. Pointer enter and exit are forwarded to the callbacks set by setEnterExitEvent,
 * passing this head's GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroHead : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public Image headImage;
	public Image proficiencyImage;
	public RoleHero roleHero;

	System.Action<GameObject> enterCallBack;
	System.Action<GameObject> exitCallBack;

	public void initData(RoleHero hero)
	{
		roleHero = hero;

		Sprite headSprite = Resources.Load<Sprite> ("UI/champion/head"+hero.heroId);

		headImage.sprite = headSprite;

		Sprite proficiencySprite = Resources.Load<Sprite> ("UI/Icon_hero1_"+hero.proficiency);

		proficiencyImage.sprite = proficiencySprite;

	}

	public void setEnterExitEvent(System.Action<GameObject> enterCallBack,System.Action<GameObject> exitCallBack)
	{
		this.enterCallBack = enterCallBack;
		this.exitCallBack = exitCallBack;
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		// Callbacks stay null until setEnterExitEvent runs, so earlier pointer events are ignored.
		if (enterCallBack != null) {
			enterCallBack (this.gameObject);
		}
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		if (exitCallBack != null) {
			exitCallBack (this.gameObject);
		}
	}
}
