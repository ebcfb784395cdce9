/*
 * Player slots and hero pick buttons for the LineupSimulator: HeroPlayer holds a battle position,
 * shows the selected player and hero through its HeroInfo and forwards clicks to the simulator.
 * HeroPlayerSelect shows one RoleHero's small head and proficiency icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroPlayer : MonoBehaviour
{
    public GameObject selectedHeroInfo;
    public HeroInfo heroInfo;
    public Text battlePosText;
    public player_head player_head;
    public Text nicknameText;
    public Image posImage;
    public Image talentImage;

    private RoleAttribute attribute;

    public string battlePos;
    public bool isSelectPlayer = false;

    private LineupSimulator simulator;


    /// <summary>
    /// Must run before selectHero, because the colors set here on heroInfo only take effect when
    /// heroInfo.initData paints.
    /// </summary>
    public void initData(string battlePos, LineupSimulator simulator)
    {
        this.battlePos = battlePos;
        this.simulator = simulator;

        battlePosText.text = CommonManage.getBattlePosText(battlePos);

        heroInfo.setDefaultColorBrown();
        heroInfo.setStrengthenColor(new Color32(30, 255, 00, 255), new Color32(28, 99, 00, 128));
        heroInfo.setWeakenColor(new Color32(255, 75, 75, 255), new Color32(120, 00, 00, 128));
    }

    public void selectHero(RoleAttribute attribute, RoleHero hero)
    {
        this.attribute = attribute;

        isSelectPlayer = true;
        selectedHeroInfo.gameObject.SetActive(true);

        this.player_head.initWithData(attribute);
        nicknameText.text = attribute.nickname;
        ResManage.setBattlePosImage(attribute.battlePosId, posImage);
        talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);

        // Uses the RoleHero overload, which keeps the small proficiency icon set.
        heroInfo.initData(hero);
    }

    public void unSelectHero()
    {
        isSelectPlayer = false;
        selectedHeroInfo.gameObject.SetActive(false);
    }

    public void onClickSelect()
    {
        // Until selectHero has run, the attribute passed on here is still null.
        simulator.showPlayerHeroList(attribute, this);
    }
}

public class HeroPlayerSelect : MonoBehaviour
{
    public Image headImage;
    public Image proficiencyImage;
    public RoleHero roleHero;

    public void initData(RoleHero hero)
    {
        roleHero = hero;

        //根据heroID修改head
        Sprite sp = Resources.Load<Sprite>("UI/champion/head" + hero.heroId);

        // Uses the same sprite paths as HeroInfo.getSmallHeroHead and the small Icon_hero1_
        // proficiency icon set.
        headImage.sprite = sp;

        //根据相性修改相性图标
        Sprite sp2 = Resources.Load<Sprite>("UI/Icon_hero1_" + hero.proficiency);

        proficiencyImage.sprite = sp2;
    }
}
