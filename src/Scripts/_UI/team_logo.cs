using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 队标：1、2为底板（Panel），3、4、5为标志（TeamLogo），颜色1~4依次染在1~4上；
/// NPC队伍直接用S8_TeamLogo里的队标图
/// </summary>
public class team_logo : MonoBehaviour
{
    public Image[] texture;

    /// <summary>
    /// 标志有没有第3张图
    /// </summary>
    public static bool isHasLogo3Pic(int logoId)
    {
        return Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + logoId + "_" + 3) != null;
    }

    public void initWithData(TeamLogoData data)
    {
        if (data == null)
        {
            return;
        }
        texture[0].sprite = Resources.Load<Sprite>("UI/teamLogo/Panel" + data.logoPanelId + "_" + 1);
        texture[1].sprite = Resources.Load<Sprite>("UI/teamLogo/Panel" + data.logoPanelId + "_" + 2);
        texture[2].sprite = Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + data.logoId + "_" + 1);
        texture[3].sprite = Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + data.logoId + "_" + 2);
        texture[0].color = CommonManage.hexToColor(data.color1);
        texture[1].color = CommonManage.hexToColor(data.color2);
        texture[2].color = CommonManage.hexToColor(data.color3);
        texture[3].color = CommonManage.hexToColor(data.color4);
        for (int i = 0; i < 4; i++)
        {
            texture[i].gameObject.SetActive(true);
        }
        if (isHasLogo3Pic(data.logoId))
        {
            texture[4].sprite = Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + data.logoId + "_" + 3);
            texture[4].color = Color.white;
            texture[4].gameObject.SetActive(true);
        }
        else
        {
            texture[4].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 0为自己的队伍
    /// </summary>
    public void initWithTeamId(int teamId)
    {
        if (teamId == 0)
        {
            initWithData(ClubController.singleton.teamLogoData);
            return;
        }
        texture[0].sprite = ResManage.getSimulationTeamLogoSprite(teamId);
        texture[0].color = Color.white;
        texture[0].gameObject.SetActive(true);
        for (int i = 1; i < texture.Length; i++)
        {
            texture[i].gameObject.SetActive(false);
        }
    }
}
