using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选手详情里的战术页：列出选手带的战术，点击某一个显示它的说明
/// </summary>
public class player_tactics : MonoBehaviour
{
    public GameObject tacticsPrefab;     //list_tactics
    public Transform tacticsContent;
    public Text pointsText;              //战术点数
    public GameObject tacticInfoObject;  //战术说明
    public Image tacticInfoIcon;
    public Text tacticInfoNameText;
    public Text tacticInfoDescText;

    private RoleAttribute attribute;
    private UI_Role ui_role;
    private List<GameObject> tacticsObjectList = new List<GameObject>();

    public void initWithData(RoleAttribute _attribute, UI_Role _ui_role)
    {
        attribute = _attribute;
        ui_role = _ui_role;

        foreach (GameObject go in tacticsObjectList)
        {
            Destroy(go);
        }
        tacticsObjectList.Clear();

        int usePoints = 0;
        foreach (int tacticId in attribute.tacticsList)
        {
            if (tacticId <= 0)
            {
                continue;
            }
            JSONNode node = TacticManage.getTacticNode(tacticId);
            usePoints += node["tactic_points"].AsInt;

            GameObject go = Instantiate(tacticsPrefab);
            go.SetActive(true);
            go.transform.SetParent(tacticsContent, false);
            go.GetComponent<list_tactics>().initWithData(node, this);
            tacticsObjectList.Add(go);
        }
        pointsText.text = usePoints + "/" + attribute.tacticsPoints;

        unShowTactic();
    }

    public void showTactics(JSONNode node)
    {
        tacticInfoIcon.sprite = ResManage.getTacticImage(node["tactic_icon"].AsInt);
        tacticInfoNameText.text = CommonManage.getLanguageByID((string)node["L_tactic_name"]);
        tacticInfoDescText.text = list_TacticalResearch.replaceDescString(CommonManage.getLanguageByID((string)node["L_tactic_ability"]), (string)node["tactic_ability_s"]);
        tacticInfoObject.SetActive(true);
    }

    public void unShowTactic()
    {
        tacticInfoObject.SetActive(false);
    }
}
