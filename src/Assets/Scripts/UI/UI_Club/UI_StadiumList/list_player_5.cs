/*
 * Lineup row that pairs with a list_player_7 map marker and swaps the shown player with a slide
 * and fade. startAnimation slides right and fades out. backAnimation then marks the new attribute
 * as in the match, rebinds the row and the marker, and slides back in. endAnimation reopens the
 * canChange gate, so a swap requested while one is running is dropped.
 */
using UnityEngine;
using DG.Tweening;

public class list_player_5 : list_player
{
    public list_player_7 mapPlayer;
    public bool canChange = true;

    public override void Start()
    {
        base.Start();
        // Adds the CanvasGroup that setAlpha and the fades drive, and starts the row fully
        // visible.
        cg = gameObject.AddComponent<CanvasGroup>();
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 1;
    }

    public void initWithData(RoleAttribute _attribute, list_player_7 _mapPlayer,float first_delay_show = 0)
    {
        attribute = _attribute;
        mapPlayer = _mapPlayer;
        mapPlayer.initWithData(attribute,first_delay_show);
        initWithRoleAttribte(_attribute);
    }

    public void onClick()
    {
    }

    public void setAlpha(float newAlpha)
    {
        cg.alpha = newAlpha;
    }

    public void startAnimation(RoleAttribute _attribute)
    {
        if (!canChange)
        {
            return;
        }
        canChange = false;
        attribute = _attribute;
        float duration = 0.3f;
        // SetUpdate(true) runs the tweens on unscaled time, so they still play when the time scale
        // is zero.
        transform.DOBlendableLocalMoveBy(new Vector3(100, 0, 0), duration).SetUpdate(true);
        cg.DOFade(0, duration).SetUpdate(true).OnComplete(backAnimation);

        // The map marker runs its own fade at the same time and rebinds itself.
        mapPlayer.startAnimation(attribute);
    }

    public void backAnimation()
    {
        attribute.inMatch = true;
        initWithData(attribute, mapPlayer);
        float duration = 0.3f;
        transform.DOBlendableLocalMoveBy(new Vector3(-100, 0, 0), duration).SetUpdate(true);
        cg.DOFade(1, duration).SetUpdate(true).OnComplete(endAnimation);
    }

    public void endAnimation()
    {
        canChange = true;
    }
}
