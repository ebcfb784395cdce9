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
        Sprite[] sprites = new Sprite[5];
        Color[] colors = new Color[5];
        team_logo.getLayers(data, sprites, colors);
        for (int i = 0; i < 5; i++)
        {
            texture[i].sprite = sprites[i];
            texture[i].color = colors[i];
            texture[i].gameObject.SetActive(sprites[i] != null);
        }
    }
}
