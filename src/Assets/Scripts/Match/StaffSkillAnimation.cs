/*
 * Plays the staff-skill enter and exit animations, with a walking figure for every player in the
 * match. Each figure is spawned further out than the previous one by a random 50–200 units from
 * the in1 or out1 anchor. It is then tweened along x to the in2 or out2 anchor at a fixed 50 units
 * per second in unscaled time. The constant speed keeps the random gaps intact while they walk.
 */
using DG.Tweening;
using UnityEngine;

public class StaffSkillAnimation : MonoBehaviour
{
	public Animator animator;

	public Transform playerLayer;

	public Transform in1;

	public Transform in2;

	public Transform out1;

	public Transform out2;

	public void showStartAnimation()
	{
		animator.Play("StaffSkill_in", 0, 0f);
		float num = in1.transform.localPosition.x;
		foreach (RoleAttribute player in ClubController.singleton.playerList)
		{
			if (player.inMatch)
			{
				GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/man_ui"));
				obj.GetComponent<RoleUIAnimation>().initRoleInfo(player);
				obj.GetComponent<RoleUIAnimation>().changeUniformAvatar();
				obj.GetComponent<RoleUIAnimation>().changeAnimation(ActionType.walk);
				obj.transform.SetParent(playerLayer, false);
				obj.transform.localScale = Vector3.one * 0.9f;
				// Example: in1.x = 0, offset 120, in2.x = 300 gives start -120 and a duration of
				// 420 / 50 = 8.4 s.
				float num2 = num - Random.Range(50f, 200f);
				obj.transform.localPosition = new Vector3(num2, in2.transform.localPosition.y, 0f);
				float num3 = (in2.localPosition.x - num2) / 50f;
				obj.transform.DOLocalMoveX(in2.localPosition.x, num3).SetUpdate(isIndependentUpdate: true);
				num = num2;
			}
		}
	}

	public void showEndAnimation()
	{
		animator.Play("StaffSkill_out", 0, 0f);
		float num = out1.transform.localPosition.x;
		foreach (RoleAttribute player in ClubController.singleton.playerList)
		{
			if (player.inMatch)
			{
				GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/man_ui"));
				obj.GetComponent<RoleUIAnimation>().initRoleInfo(player);
				obj.GetComponent<RoleUIAnimation>().changeUniformAvatar();
				obj.GetComponent<RoleUIAnimation>().changeAnimation(ActionType.walk);
				obj.transform.SetParent(playerLayer, false);
				// The negative x scale mirrors the figure so it faces the direction it walks.
				obj.transform.localScale = new Vector3(-1f, 1f, 1f) * 0.9f;
				float num2 = num + Random.Range(50f, 200f);
				obj.transform.localPosition = new Vector3(num2, out2.transform.localPosition.y, 0f);
				float num3 = (num2 - out2.localPosition.x) / 50f;
				obj.transform.DOLocalMoveX(out2.localPosition.x, num3).SetUpdate(isIndependentUpdate: true);
				num = num2;
			}
		}
	}
}
