/*
 * Adds hover and click behaviour to a title text. Hover shows the effect objects and restarts the
 * button animation, leaving hides them, and a click returns to the start list and then hides them
 * through onExit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EffectButton : MonoBehaviour
{
	public Text titleText;

	public Animator animator;

	public UI_StartPC ui_startPC;

	public GameObject[] effectObjectList;

	private void Start()
	{
		EventTriggerListener.Get(titleText.gameObject).onEnter = onEnter;
		EventTriggerListener.Get(titleText.gameObject).onExit = onExit;
		EventTriggerListener.Get(titleText.gameObject).onClick = onClick;
	}

	public void onEnter(GameObject go, PointerEventData eventData)
	{
		GameObject[] array = effectObjectList;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(true);
		}
		animator.Play("Start_steamButton", 0, 0f);
	}

	public void onExit(GameObject go, PointerEventData eventData)
	{
		GameObject[] array = effectObjectList;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(false);
		}
	}

	public void onClick(GameObject go, PointerEventData eventData)
	{
		ui_startPC.returnToStartList();
		// onExit ignores its arguments, so nulls are enough here.
		onExit(null, null);
	}
}
