/*
 * Counterpart of list_player_5 without a map marker; clicks go to UI_Game.changePlayer with this
 * row. startAnimation mirrors the swap by sliding left, backAnimation clears inMatch on the
 * incoming attribute and slides back right, and canChange blocks a new swap until endAnimation
 * runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class list_player_6 : list_player
{
    private UI_Game ui_Game;

    public bool canChange = true;

    public override void Start()
    {
        base.Start();
        cg = gameObject.AddComponent<CanvasGroup>();
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 1;
    }

    public void initWithData(RoleAttribute _attribute, UI_Game _ui)
    {
        ui_Game = _ui;
        initWithRoleAttribte(_attribute);
    }

    public void onClick()
    {
        // ui_Game is set only by initWithData, so that call must come before the row is clicked.
        ui_Game.changePlayer(this);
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
        transform.DOBlendableLocalMoveBy(new Vector3(-100, 0, 0), duration).SetUpdate(true);
        cg.DOFade(0, duration).SetUpdate(true).OnComplete(backAnimation);
    }

    public void backAnimation()
    {
        // Marks the incoming player as out of the match before rebinding, where list_player_5
        // marks it in.
        attribute.inMatch = false;
        initWithData(attribute, ui_Game);
        float duration = 0.3f;
        transform.DOBlendableLocalMoveBy(new Vector3(100, 0, 0), duration).SetUpdate(true);
        cg.DOFade(1, duration).SetUpdate(true).OnComplete(endAnimation);
    }

    public void endAnimation()
    {
        canChange = true;
    }
}
