/*
 * Shows a confirm tip on start whose text and button label depend on whether the channel is Steam
 * or WeGame. Confirming opens the matching page, and both the confirm and the cancel path destroy
 * this UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Announcement : UI_Base {

    public override void Start()
    {
	    base.Start();
		if(ConfigManage.versionInfo.channel == VersionChannel.Steam)
		{
				TipsManage.showConfirmTips(VersionManage.SteamExperienceTips, clickSubmitExperienceVersion, true, "前往Steam",DestroyUI);
		}
		else
		{
			// With WeGameJumpButton at 0 the button label is empty, and
			// clickSubmitExperienceVersion then opens no URL.
			if(VersionManage.WeGameJumpButton == 0)
			{
				TipsManage.showConfirmTips(VersionManage.WeGameExperienceTips, clickSubmitExperienceVersion, true,"",DestroyUI);
			}
			else
			{
				TipsManage.showConfirmTips(VersionManage.WeGameExperienceTips, clickSubmitExperienceVersion, true,"前往关注",DestroyUI);
			}
		}
    }

    public void clickSubmitExperienceVersion(bool t)
    {
		if(ConfigManage.versionInfo.channel == VersionChannel.Steam)
		{
			Application.OpenURL(VersionManage.SteamStoreUrl);
		}
		else
		{
			if(VersionManage.WeGameJumpButton == 1)
			{
				Application.OpenURL(VersionManage.WeGameJumpUrl);
			}
		}
		DestroyUI();
    }

}
