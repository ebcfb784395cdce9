/*
 * Popup that shows a hero's pool level rising to a new level. initData must be called before Start
 * runs, or only the upgrade animation plays with no hero data. The close button destroys the UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_HeroPoolUpgrade : UI_Base
{
	public Button closeButton;

	public list_player listPlayer;

	public Image heroHeadImage;

	public Image oldLevelImage;

	public Image newLevelImage;

	public Animator upAnimator;

	private bool isInitData;

	private RoleAttribute attribute;

	private int heroId;

	private int newLevel;

	public override void Start()
	{
		base.Start();
		showGrayFloor();
		EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
		initUI();
	}

	private void initUI()
	{
		upAnimator.Play("HeroPoolUpgrade", 0, 0f);
		if (isInitData)
		{
			listPlayer.initWithRoleAttribte(attribute);
			heroHeadImage.sprite = HeroInfo.getSmallHeroHead(heroId);
			// Icons are loaded by level number, so newLevel 3 loads Icon_hero2_2 as the old level
			// and Icon_hero2_3 as the new one.
			oldLevelImage.sprite = Resources.Load<Sprite>("UI/Icon_hero2_" + (newLevel - 1));
			newLevelImage.sprite = Resources.Load<Sprite>("UI/Icon_hero2_" + newLevel);
		}
	}

	private void onClose(GameObject go, PointerEventData eventData)
	{
		DestroyUI();
	}

	public void initData(RoleAttribute attribute, int heroId, int newLevel)
	{
		isInitData = true;
		this.attribute = attribute;
		this.heroId = heroId;
		this.newLevel = newLevel;
	}
}
