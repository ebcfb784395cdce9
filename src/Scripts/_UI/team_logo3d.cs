using UnityEngine;

/// <summary>
/// 场景里的队标（大巴车、俱乐部外墙），与team_logo相同的组成，用SpriteRenderer显示
/// </summary>
public class team_logo3d : MonoBehaviour
{
    public SpriteRenderer[] texture;

    /// <summary>
    /// 0为自己的队伍
    /// </summary>
    public void initWithTeamId(int teamId)
    {
        if (teamId != 0)
        {
            texture[0].sprite = ResManage.getSimulationTeamLogoSprite(teamId);
            texture[0].color = Color.white;
            texture[0].gameObject.SetActive(true);
            for (int i = 1; i < texture.Length; i++)
            {
                texture[i].gameObject.SetActive(false);
            }
            return;
        }
        TeamLogoData data = ClubController.singleton.teamLogoData;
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
        if (team_logo.isHasLogo3Pic(data.logoId))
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
}
