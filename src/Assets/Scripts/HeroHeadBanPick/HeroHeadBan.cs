/*
 * Shows one ban slot: hidden at Start, then showBanHero stores the banned hero, loads its portrait
 * by id, reveals the portrait and ban mark, and restarts the ban animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroHeadBan : MonoBehaviour
{
	public Image headImage;
	public GameObject banImage;

	public heroStatus hero;

	void Start ()
	{
		headImage.gameObject.SetActive (false);
		banImage.gameObject.SetActive (false);
	}

	public void showBanHero(heroStatus hero)
	{
		this.hero = hero;

		Sprite headSprite = Resources.Load<Sprite> ("UI/champion/head"+hero.heroId);
		headImage.sprite = headSprite;

		headImage.gameObject.SetActive (true);

		banImage.SetActive (true);
		this.GetComponent<Animator> ().Play ("HeroSelectBan1",0,0);

	}
}
