/*
 * Match-screen row for one player on team A or B. It binds through the shared showData, then adds
 * the NPC score, the hero used at this battle position and the lineup buff labels. It starts
 * transparent and becomes visible only when firstAnimation runs after the given delay, sliding in
 * from the team's side.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class list_player_8 : list_player
{
   
    public Text npcPlayerScoreText;
    public attribute_icon[] attributeIconList;
    public Text[] attributeValues;
    public HeroInfo heroInfo;
    public Text lineUpEffectPrefab;
    public Image lineUpEffecBG;

    public override void Start()
    {
        base.Start();
        cg = gameObject.AddComponent<CanvasGroup>();
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
    }

    /// <summary>
    /// team is set first because firstAnimation and the inherited tooltip placement both read it.
    /// </summary>
    public void initWithData(RoleAttribute _attribute, teamType _team,float first_delay_show = 0)
    {
        team = _team;
        initWithRoleAttribte(_attribute);


        if (npcPlayerScoreText)
        {
            npcPlayerScoreText.text = RoleManage.getNpcPlayerScore(attribute.roleid).ToString();
        }

        // The hero comes from the current match info, keyed by team and battle position.
        heroInfo.initData(clubController.matchInfo.getTeamUseHero(team, _attribute.battlePosId),true);

        if (first_delay_show > 0)
        {

            // With a delay of 0 no entrance is scheduled, and nothing in this class raises the
            // alpha from 0.
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=> firstAnimation(), first_delay_show)); 
        }

        //展示阵容加成效果，比赛过程
        int lineUpEffectNumber = 0;
        // Buff labels are built only for roles in CompetitionManage.lineUpResult. Each nonzero
        // value gets one cloned label, placed beside the hidden prefab.
        if (CompetitionManage.lineUpResult.ContainsKey(attribute.roleid))
        {
            foreach (KeyValuePair<int, float> skillValue in CompetitionManage.lineUpResult[attribute.roleid])
            {              
                if (skillValue.Value != 0)
                {
                    lineUpEffectNumber++;
                    Text effectText = Instantiate(lineUpEffectPrefab);
                    effectText.gameObject.SetActive(true);
                    effectText.transform.SetParent(lineUpEffectPrefab.transform.parent, false);
                    if (skillValue.Value > 0)
                    {
                        // Values are fractions shown as percentages, so 0.5 gives "+50%". A
                        // negative value such as -0.25 keeps its own minus sign after a space,
                        // giving " -25%".
                        effectText.text = CompetitionManage.getBuffName(skillValue.Key) + "+" + skillValue.Value * 100 + "%";                       
                        effectText.color = Color.white;
                        // Positive values are white and negative ones red, with buff key 13 taking
                        // the opposite color in each case.
                        if (skillValue.Key == 13)
                        {
                            effectText.color = Color.red;
                        }
                    }
                    else
                    {
                        effectText.text = CompetitionManage.getBuffName(skillValue.Key) + " " + skillValue.Value * 100 + "%";
                        effectText.color = Color.red;
                        if (skillValue.Key == 13)
                        {
                            effectText.color = Color.white;
                        }

                    }
                          
                }
            }
        }
        // With no labels the whole effect panel is hidden, and with more than three the background
        // widens to 248 by 50.
        if (lineUpEffectNumber==0)
        {
            lineUpEffectPrefab.transform.parent.parent.gameObject.SetActive(false);
        }
        else if (lineUpEffectNumber >3)
        {
            lineUpEffecBG.GetComponent<RectTransform>().sizeDelta = new Vector2(248, 50);
        }
    }

    public void firstAnimation()
    {
        float duration = 0.1f;
        float InitX = 200;
        // Team A slides in from 200 units to the left and the other team from 200 units to the
        // right, over 0.1 seconds on unscaled time.
        if (team == teamType.A)
        {
            transform.DOLocalMove(new Vector3(transform.localPosition.x - InitX, transform.localPosition.y, transform.localPosition.z), duration ,false).From().SetUpdate(true);
        }
        else
        {
            transform.DOLocalMove(new Vector3(transform.localPosition.x + InitX, transform.localPosition.y, transform.localPosition.z), duration, false).From().SetUpdate(true);
        }
        cg.DOFade(1, duration).SetUpdate(true);
    }
}
