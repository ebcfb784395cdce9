/*
 * Map marker for a lineup slot that shows the player head and a battle station sprite. It starts
 * transparent and appears only through backAnimation, which rebinds, drops in from 100 units above
 * and fades in. startAnimation fades out first and then calls backAnimation with the new
 * attribute.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class list_player_7 : UI_Base
{
    public RoleAttribute attribute;
    public player_head player_head;
    public Image posImage;

    public override void Start()
    {
        base.Start();
        cg = gameObject.AddComponent<CanvasGroup>();
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
    }

    public void initWithData(RoleAttribute _attribute, float first_delay_show = 0)
    {
        attribute = _attribute;
        player_head.initBattleWithData(attribute);
        posImage.sprite = ResManage.getBattleStationSprite(attribute.battlePosId);
        posImage.SetNativeSize();

        // A positive delay schedules the first appearance on unscaled time. With 0 the marker
        // stays invisible until backAnimation runs.
        if (first_delay_show > 0)
        {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => backAnimation(), first_delay_show));
        }
    }

    public void startAnimation(RoleAttribute _attribute)
    {
        attribute = _attribute;
        float duration = 0.3f;
        cg.DOFade(0, duration).SetUpdate(true).OnComplete(backAnimation);
    }

    public void backAnimation()
    {
        // Rebinds with no delay, so this does not schedule another appearance.
        initWithData(attribute);
        float duration = 0.3f;
        // From() makes the tween start at the raised position and end at the current one.
        transform.DOLocalMove(new Vector3(transform.localPosition.x, transform.localPosition.y + 100, transform.localPosition.z), duration, false).From().SetEase(Ease.OutQuint).SetUpdate(true);
        cg.DOFade(1, duration).SetUpdate(true);
    }
}
