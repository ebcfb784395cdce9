/*
 * A player row, extending list_player, that animates post-match vitality, popularity and
 * experience. showReduceMatchVitality tweens the vitality bar, read on a 0 to 100 scale, to its
 * new value over one unscaled second. addMatchPopularity shows a running on-screen total of the
 * raw gains but adds a boosted amount to the attribute. addMatchExp works like the list_player_9
 * experience bar, using 60 steps instead of 120, and stops levelling at
 * ClubController.playerLevelMax.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class list_player_popularity : list_player
{
    public Text popularityText;
    public Text popularityAddText;
    public Animator switchAnimator;



    private bool isSwitch = false;
    #region exp
    public Text addExpText;
    public Image expBarImage;

    private float perAddExp;
    private float currentExp;
    private float addAllExp;
    private int all_add_popularity = 0;
    private float currentUpLevelExp = 1;
    private int currentLevel = 1;

    #endregion

    public override void Start ()
	{
        base.Start();
    }

    public void initWithData (RoleAttribute _attribute)
	{
        attribute = _attribute;
        initWithRoleAttribte(_attribute);
    }


    public void showReduceMatchVitality(int reduce_vitality)
    {
        // The bar first shows vitality before the change and then tweens to the value read after
        // addVitality.
        vitalityBarImage.fillAmount = attribute.vitality * 1.0f / 100;
        switchAnimator.Play("ExpPopularityVitality");
        switchAnimator.transform.Find("Vitality/Text").GetComponent<Text>().text = reduce_vitality.ToString() ;

        // The argument is added unchanged, so the bar only moves down when the caller passes a
        // negative number.
        attribute.addVitality(reduce_vitality);
        float target_fill = attribute.vitality * 1.0f / 100;
        vitalityBarImage.DOFillAmount(target_fill, 1).SetUpdate(true);
    }

    public void addMatchPopularity(int add_popularity,Vector3 pos)
    {
        all_add_popularity +=add_popularity;
        float delay = 0;
        if (isSwitch == false)
        {
            // Only the first call plays the panel switch. The add animation then waits for the
            // switch plus 0.5 s unscaled, while later calls replay the add animation at once.
            isSwitch = true;
            switchAnimator.Play("ExpPopularity");
            delay = 28.0f / 48;
            popularityText.text = attribute.popularity.ToString();
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => { switchAnimator.Play("ExpPopularityAdd",0,0); }, delay + 0.5f));
        }
        else
        {
            switchAnimator.Play("ExpPopularityAdd", 0, 0); 
        }

        // A negative total replaces the "+" text with its own minus sign and switches to green
        // colors.
        popularityAddText.text =  "+" + all_add_popularity.ToString();
        if (all_add_popularity < 0) 
        {
            popularityAddText.text = all_add_popularity.ToString();
            popularityAddText.color = new Color(0, 255, 0 , 255);
            popularityAddText.GetComponent<CircleOutline>().effectColor = new Color32((byte)10, (byte)128, (byte)0, (byte)128);
        }
        else
        {
            popularityAddText.color = new Color(251, 255, 0 , 255);
            popularityAddText.GetComponent<CircleOutline>().effectColor = new Color32((byte)221, (byte)114, (byte)0, (byte)128);
        }
        if (ClubController.testNoFormalBattle)
        {
            // The text above uses the raw value. The attribute gets it multiplied by 1.3 in test
            // mode, then by 1 plus skill values 46 and 99, rounded up each time, e.g. 5 with
            // skills summing 0.5 gives 8.
            add_popularity = Mathf.CeilToInt(add_popularity * 1.3f);
        }

        add_popularity= Mathf.CeilToInt(add_popularity *(1+  SkillManage.getSkillValue(46)+SkillManage.getSkillValue(99,attribute)));

        attribute.addPopularity(add_popularity);

    }
	#region exp
	public void addMatchExp( float add_exp)
	{
        currentLevel = attribute.level;
        TrainResult trainResult = attribute.addExp (Mathf.RoundToInt(add_exp),addExpReason.Match);
        currentExp = trainResult.oldExp;
        currentUpLevelExp = trainResult.oldUpExp;
        addAllExp = trainResult.addExp;
        perAddExp = addAllExp / 60f;
        expBarImage.fillAmount = (float)(trainResult.oldExp / trainResult.oldUpExp);
        levelText.text = CommonManage.getLevelString(currentLevel);
        addExpText.text = "+" + addAllExp + CommonManage.expLang;
        int current = 0;
        DOTween.To(() => current, x => current = x, current, 5).OnUpdate(setExpValue).SetUpdate(true);
		
	}
	
    void setExpValue()
    {
        if (addAllExp <= 0)
            return;
        addAllExp -= perAddExp;
        currentExp += perAddExp;
        // At the level cap the level stops rising while currentExp keeps growing, so the bar stays
        // full because fillAmount is clamped to 1.
        if (currentExp >= currentUpLevelExp && currentLevel < ClubController.playerLevelMax)
        {
            currentLevel++;
            levelText.text = CommonManage.getLevelString(currentLevel);
            currentUpLevelExp = ConfigManage.Data["player_exp"][currentLevel - 1]["player_exp"].AsInt;
            currentExp = 0;
        }
        expBarImage.fillAmount = currentExp / currentUpLevelExp;
    }
	#endregion
}
