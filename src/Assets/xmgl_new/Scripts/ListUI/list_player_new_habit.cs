/*
 * Shows a player's newest habit, which is the last entry of habitList, so an empty list throws.
 * The good and bad panels receive the same name and description, and habit_type 1 decides that the
 * good one is visible. A bad habit also shows the stubborn mark when the habit is locked. When the
 * habit replaced another one (beReplacedHabitId not 0), a button appears. Hovering over it reveals
 * the replaced habit's name and description.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;

public class list_player_new_habit : UI_Base
{
	public RoleAttribute attribute;
	public Transform playerTransform;
	public Text nicknameText;
	public Image posImage;
	public Text levelText;
	public Image talentImage;

	public GameObject goodHabitOjbect;
	public GameObject badHabitOjbect;

	public Text goodHabitNameText;
	public Text goodHabitDescText;
	public Text badHabitNameText;
	public Text badHabitDescText;
	public Image stubbornImage;

	public GameObject replaceButton;
	public Animator replaceShowAnimator;
	public Image replaceHabitBG;
	public Text replaceHabitName;
	public Text replaceHabitDesc;
	public Text replaceHabitTitle;



	public override void Start ()
	{
		base.Start ();
	}

	
	public void initWithData (RoleAttribute _attribute)
	{
		attribute = _attribute;

		RoleHabit roleHabit = attribute.habitList [attribute.habitList.Count - 1];
		UIController.createHeadImage(attribute, playerTransform);

		nicknameText.text = attribute.nickname;
		levelText.text = CommonManage.getLevelString(attribute.level);
		ResManage.setBattlePosImage (attribute.battlePosId,posImage);
		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		
		JSONNode habitData = HabitManage.habitConfigList [roleHabit.habitId];

		goodHabitNameText.text = CommonManage.getLanguageByID(habitData ["L_habit"],string.Empty);
		goodHabitDescText.text = HabitManage.getHabitDesc(roleHabit,false);
		badHabitNameText.text = CommonManage.getLanguageByID(habitData ["L_habit"],string.Empty);
		badHabitDescText.text = HabitManage.getHabitDesc(roleHabit,false);
		if(habitData ["habit_type"].AsInt ==1)
		{
			goodHabitOjbect.SetActive(true);
			badHabitOjbect.SetActive(false);
		}else
		{
			goodHabitOjbect.SetActive(false);
			badHabitOjbect.SetActive(true);
			if(roleHabit.isLock)
			{
				stubbornImage.gameObject.SetActive(true);
			}else
			{
				stubbornImage.gameObject.SetActive(false);
			}
		}

		if(roleHabit.beReplacedHabitId != 0)
		{
            JSONNode replacehabitData = HabitManage.habitConfigList [roleHabit.beReplacedHabitId];
			replaceHabitName.text = CommonManage.getLanguageByID(replacehabitData ["L_habit"],string.Empty);

			// A throwaway RoleHabit built from the replaced id lets getHabitDesc describe that
			// habit; the other arguments are passed as false and zeros.
			RoleHabit _replaceRoleHabit =new RoleHabit(roleHabit.beReplacedHabitId,false,0,0);
			replaceHabitDesc.text = HabitManage.getHabitDesc(_replaceRoleHabit,false);
			// The background is swapped only when the new habit is bad; otherwise the prefab's
			// sprite stays.
			if (HabitManage.isBadHabit (roleHabit.habitId)) {
				replaceHabitBG.sprite = Resources.Load<Sprite>("UI/Game_panel19_2");
			}
			replaceButton.SetActive(true);


			replaceHabitTitle.text = CommonManage.getLanguageByID("UI_words_601");
			// Pointer enter activates the panel and plays "replace1" from its start, and pointer
			// exit simply hides it again.
			EventTriggerListener.Get (replaceButton).onEnter = showBeReplacedHabit;
			EventTriggerListener.Get (replaceButton).onExit = unShowBeReplacedHabit;
		
		}
	}
	void  showBeReplacedHabit (GameObject  go , PointerEventData eventData)
	{
		replaceShowAnimator.gameObject.SetActive(true);
		replaceShowAnimator.Play("replace1",0,0);	
	}
	void  unShowBeReplacedHabit (GameObject  go , PointerEventData eventData)
	{
		replaceShowAnimator.gameObject.SetActive(false);	
	}
}
