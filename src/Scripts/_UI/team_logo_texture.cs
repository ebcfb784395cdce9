using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 创建队标时可选的一格图案：type 1 标志，2 底板
/// </summary>
public class team_logo_texture : MonoBehaviour
{
    private UI_TeamLogo ui_TeamLogo;
    private int type;
    private int logoId;

    public void initWithData(UI_TeamLogo _ui, int _type, int _logoId)
    {
        ui_TeamLogo = _ui;
        type = _type;
        logoId = _logoId;
        if (type == 1)
        {
            GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/teamLogo/Small/TeamLogoS_" + logoId);
        }
        else
        {
            GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/teamLogo/Small/TeamLogoPanelS_" + logoId);
        }
        gameObject.name = logoId.ToString();
        EventTriggerListener.Get(gameObject).onClick = onClick;
    }

    public void onClick(GameObject go, PointerEventData eventData)
    {
        ui_TeamLogo.onSelectTexture(logoId, transform);
    }
}
