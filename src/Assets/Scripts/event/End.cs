/*
 * End screen that plays its animation and ignores clicks for 5 unscaled seconds. After that, a
 * click destroys it and runs the callback if one is set.
 */
using System;
using UnityEngine;

public class End : MonoBehaviour
{
	public Animator danmuAnimator;

	private Action closeCallBack;

	private bool canClick;

	private void Start()
	{
		danmuAnimator.Play("END1");
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
		{
			canClick = true;
		}, 5f));
	}

	public void onClick()
	{
		if (canClick)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			if (closeCallBack != null)
			{
				closeCallBack();
			}
		}
	}

	public void setCallBack(Action callBack)
	{
		closeCallBack = callBack;
	}
}
