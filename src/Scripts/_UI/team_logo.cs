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
        Sprite[] sprites = new Sprite[5];
        Color[] colors = new Color[5];
        getLayers(data, sprites, colors);
        for (int i = 0; i < 5; i++)
        {
            texture[i].sprite = sprites[i];
            texture[i].color = colors[i];
            texture[i].gameObject.SetActive(sprites[i] != null);
        }
    }

    /// <summary>
    /// 队标5层的图和颜色（team_logo3d共用）：底板1、2和标志1、2染颜色1~4，标志第3张图不染色，没有第3张图时为null
    /// </summary>
    public static void getLayers(TeamLogoData data, Sprite[] sprites, Color[] colors)
    {
        sprites[0] = Resources.Load<Sprite>("UI/teamLogo/Panel" + data.logoPanelId + "_" + 1);
        sprites[1] = Resources.Load<Sprite>("UI/teamLogo/Panel" + data.logoPanelId + "_" + 2);
        sprites[2] = Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + data.logoId + "_" + 1);
        sprites[3] = Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + data.logoId + "_" + 2);
        sprites[4] = isHasLogo3Pic(data.logoId) ? Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + data.logoId + "_" + 3) : null;
        colors[0] = CommonManage.hexToColor(data.color1);
        colors[1] = CommonManage.hexToColor(data.color2);
        colors[2] = CommonManage.hexToColor(data.color3);
        colors[3] = CommonManage.hexToColor(data.color4);
        colors[4] = Color.white;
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
