/*
 * Intro popup for the team logo. Start draws the logo from the club's logo data and tints the
 * particles with its four colours. It then plays the logo animation after 0.02 s and, after 2.4 s
 * in unscaled time, closes itself. On closing it either opens the yugou activity UI, if the club
 * joined that activity, or runs the morning event check. setParticleColor turns the logo colours
 * into stepped gradients for the particle start colour.
 */
using UnityEngine;

public class LogoAnimation : UI_Base
{
	public ParticleSystem _ParticleSystem;

	public override void Start()
	{
		base.Start();
		showGrayFloor();
		GetComponent<team_logo>().initWithData(clubController.teamLogoData);
		setParticleColor();
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
		{
			GetComponent<Animator>().Play("LogoAnimation", 0, 0f);
		}, 0.02f));
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
		{
			DestroyUI();
			if (ActivityManage.isJoinActivity(activityType.yugou))
			{
				ActivityManage.showActivityUI(activityType.yugou);
			}
			else
			{
				clubController.checkMorningEvent();
			}
		}, 2.4f));
	}

	public void setParticleColor()
	{
		GradientColorKey[] array = new GradientColorKey[4];
		array[0].color = CommonManage.hexToColor(clubController.teamLogoData.color1);
		// Fixed mode makes each key a solid band: up to 0.25 gives color1, up to 0.5 color2, up to
		// 0.75 color3, and the rest color4.
		array[0].time = 0.25f;
		array[1].color = CommonManage.hexToColor(clubController.teamLogoData.color2);
		array[1].time = 0.5f;
		array[2].color = CommonManage.hexToColor(clubController.teamLogoData.color3);
		array[2].time = 0.75f;
		array[3].color = CommonManage.hexToColor(clubController.teamLogoData.color4);
		array[3].time = 1f;
		GradientAlphaKey[] array2 = new GradientAlphaKey[2];
		// Alpha stays at 1 across the whole gradient, so particles start fully opaque.
		array2[0].alpha = 1f;
		array2[0].time = 0f;
		array2[1].alpha = 1f;
		array2[1].time = 1f;
		GradientColorKey[] array3 = new GradientColorKey[4];
		array3[0].color = CommonManage.hexToColor(clubController.teamLogoData.color1);
		array3[0].time = 0.25f;
		array3[1].color = CommonManage.hexToColor(clubController.teamLogoData.color2);
		array3[1].time = 0.5f;
		array3[2].color = CommonManage.hexToColor(clubController.teamLogoData.color3);
		array3[2].time = 0.75f;
		array3[3].color = CommonManage.hexToColor(clubController.teamLogoData.color4);
		array3[3].time = 1f;
		GradientAlphaKey[] array4 = new GradientAlphaKey[2];
		array4[0].alpha = 1f;
		array4[0].time = 0f;
		array4[1].alpha = 1f;
		array4[1].time = 1f;
		Gradient gradient = new Gradient();
		gradient.SetKeys(array, array2);
		gradient.mode = GradientMode.Fixed;
		Gradient gradient2 = new Gradient();
		gradient2.SetKeys(array3, array4);
		gradient2.mode = GradientMode.Fixed;
		ParticleSystem.MinMaxGradient startColor = default(ParticleSystem.MinMaxGradient);
		startColor.mode = ParticleSystemGradientMode.RandomColor;
		startColor.gradientMin = gradient;
		startColor.gradientMax = gradient2;
		// MainModule is a struct, but setting its properties writes through to the particle
		// system.
		ParticleSystem.MainModule main = _ParticleSystem.main;
		main.startColor = startColor;
	}
}
