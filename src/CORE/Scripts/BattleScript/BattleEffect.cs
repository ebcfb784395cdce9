/*
 * Shows the floating visual feedback for one BattlePlayer: tip words, the poke bullet, the gank
 * arrow, fading and head swaps. It is a plain object built with its player. The constructor caches
 * the body sprite for every unit, and the arrow, pos and head renderers only for heroes, which
 * showBackGankEffect then reads. Every tip method passes a key to showTipsEffect, which maps it to
 * an index into the battle manager's word sprite arrays and plays a 2 s animation parented to the
 * player.
 */
using UnityEngine;
using DG.Tweening;

public class BattleEffect
{
    BattlePlayer player;
    GameObject gankArrowObject;
    SpriteRenderer bodySprite;
    SpriteRenderer arrowSprite;
    SpriteRenderer posSprite;
    Spine3D headspine;
    public BattleEffect(BattlePlayer _player)
    {
        player = _player;
        // Children are found by path under the player's transform; heroes are expected to have
        // sprite/sprite_arrow, sprite/pos and sprite/head.
        bodySprite = player.transform.Find("sprite").GetComponent<SpriteRenderer>();
        if (player.isHero())
        {
            arrowSprite = player.transform.Find("sprite/sprite_arrow").GetComponent<SpriteRenderer>();
            posSprite = player.transform.Find("sprite/pos").GetComponent<SpriteRenderer>();
            headspine = player.transform.Find("sprite/head").GetComponent<Spine3D>();
        }
    }

    public void showIntoFightEffect()
    {
        showTipsEffect("fight");
    }

    public void showDodgeEffect()
    {
        showTipsEffect("miss");
    }

    public void showRetreatEffect()
    {
        showTipsEffect("chetui");
    }

    public void showTpEffect()
    {
        showTipsEffect("huicheng");
    }

    public void showGankText()
    {
        showTipsEffect("gank");
    }

    public void showSupportText()
    {
        showTipsEffect("zhiyuan");
    }

    public void showChengJieText()
    {
        showTipsEffect("chengjie");
    }

    public void showBaoZouText()
    {
        showTipsEffect("baozou");
    }

    public void showChaoShenText()
    {
        showTipsEffect("chaoshen");
    }

    public void showBaoJiText()
    {
        showTipsEffect("baoji");
    }
    public void showDuoShaText(int count)
    {
        // Only counts 3, 4 and 5 have a tip; any other count shows nothing.
        string text = string.Empty;
        switch (count)
        {
            case 3:
                text = "sansha";
                break;
            case 4:
                text = "sisha";
                break;
            case 5:
                text = "wusha";
                break;
        }
        if (text != string.Empty)
        {
            showTipsEffect(text);
        }
    }

    public void showPokeAttackEffect(BattlePlayer target)
    {
        // After the tip, flies a poke bullet like BattleAttack's remote shot: spawned at the
        // player, 0.2 higher on Z for towers, moved for 0.2 s to the target's current position and
        // destroyed at 0.3 s.
        showTipsEffect("xiaohao");
        GameObject prefab = BattleRes.getPokeBullet(player.team_type);
        GameObject obj;
        Vector3 offset = Vector3.zero;
        if (player.player_type == playerType.tower)
        {
            offset = new Vector3(0, 0, 0.2f);
        }
        obj = GameObject.Instantiate(prefab, this.player.transform.position + offset, Quaternion.identity);
        obj.transform.SetParent(BattleManage.singleton.transform, false);
        obj.transform.DOMove(target.transform.position, 0.2f);
        GameObject.Destroy(obj, 0.3f);
    }

    void showTipsEffect(string str_tips)
    {
        // Each key selects an index into TipsWordSprites, or into TipsWordSpritesEnglish when the
        // language is not Chinese, so both arrays need at least 15 entries; an unknown key falls
        // back to index 0.
        int spriteIndex = 0;
        switch (str_tips)
        {
            case "chetui":
                spriteIndex = 0;
                break;
            case "cuihui":
                spriteIndex = 1;
                break;
            case "gank":
                spriteIndex = 2;
                break;
            case "huicheng":
                spriteIndex = 3;
                break;
            case "miss":
                spriteIndex = 4;
                break;
            case "xiaohao":
                spriteIndex = 5;
                break;
            case "zhiyuan":
                spriteIndex = 6;
                break;
            case "fight":
                spriteIndex = 7;
                break;
            case "chengjie":
                spriteIndex = 8;
                break;
            case "baozou":
                spriteIndex = 9;
                break;
            case "chaoshen":
                spriteIndex = 10;
                break;
            case "sansha":
                spriteIndex = 11;
                break;
            case "sisha":
                spriteIndex = 12;
                break;
            case "wusha":
                spriteIndex = 13;
                break;
            case "baoji":
                spriteIndex = 14;
                break;
        }
        GameObject obj = GameObject.Instantiate(BattleRes.commonTipsImage);
        // Playing from normalized time 0 makes each tip start from the beginning.
        obj.transform.Find("root").GetComponent<Animator>().Play("Battle_Font_Common", 0, 0);
        if (!ConfigManage.isChineseLanguage())
            obj.transform.Find("root/text").GetComponent<SpriteRenderer>().sprite = BattleManage.singleton.TipsWordSpritesEnglish[spriteIndex];
        else
            obj.transform.Find("root/text").GetComponent<SpriteRenderer>().sprite = BattleManage.singleton.TipsWordSprites[spriteIndex];
        // With worldPositionStays false the prefab's own position becomes an offset from the
        // player; the tip is destroyed after 2 s.
        obj.transform.SetParent(this.player.transform, false);
        GameObject.Destroy(obj, 2.0f);
    }

    public void showGankArrow(BattlePlayer target)
    {
        // The team-coloured arrow is created once and reused on later calls, which only re-aim it.
        if (gankArrowObject == null)
        {
            if (player.team_type == teamType.blue)
            {
                gankArrowObject = GameObject.Instantiate(BattleRes.blueGankArrow);
            }
            else
            {
                gankArrowObject = GameObject.Instantiate(BattleRes.redGankArrow);
            }
            gankArrowObject.transform.SetParent(player.transform, false);
            gankArrowObject.transform.localPosition = new Vector3(0, 1.5f, 0);
        }
        gankArrowObject.gameObject.SetActive(true);
        float dir = (float)BattleMath.AngleBetween(target.pos, player.pos);
        float distance = Vector2.Distance(player.pos, target.pos);
        gankArrowObject.transform.localRotation = Quaternion.Euler(-90, -dir, 0);
        // Length follows distance: a target 1.9 away gives an X scale of 2, and the rotation lays
        // the arrow flat and yaws it by the negated angle to the target.
        gankArrowObject.transform.localScale = new Vector3(distance / 0.95f, 1, 1);
    }

    public void unShowGankArrow()
    {
        if (gankArrowObject != null)
        {
            gankArrowObject.gameObject.SetActive(false);
        }
    }

    public void showJianSuEffect(bool flag = true)
    {
        // Shows or hides the player's jianSuEffect object; shows it when called with no argument.
        player.jianSuEffect.gameObject.SetActive(flag);
    }

    /// <summary>
    /// 警惕效果
    /// </summary>
    public void showJingtiEffect()
    {
        // Re-enables the child and restarts its animation from the beginning on every call.
        player.transform.Find("sprite/Effect_jingti").gameObject.SetActive(true);
        player.transform.Find("sprite/Effect_jingti/root").GetComponent<Animator>().Play("Battle_Effect_jingti", 0, 0);
    }

    public void showBackGankEffect(bool flag)
    {
        // true fades the body, arrow, position marker, head and hero head to alpha 120 of 255, and
        // false restores full opacity; it relies on the renderers the constructor caches only for
        // heroes.
        Color32 color = new Color32(255, 255, 255, 255);
        if (flag)
        {
            color = new Color32(255, 255, 255, 120);
        }
        bodySprite.color = color;
        arrowSprite.color = color;
        posSprite.color = color;
        headspine.setColor(color);
        player.heroHeadSpriteRenderer.color = color;
    }

    public void showBengkuiEffect()
    {
        player.transform.Find("sprite/bengkuiStatus").gameObject.SetActive(true);
    }

    public void showHeroHead()
    {
        // showHeroHead and showPlayerHead toggle between the hero head sprite and the sprite/head
        // child, keeping exactly one of them visible.
        player.heroHeadSpriteRenderer.gameObject.SetActive(true);
        player.transform.Find("sprite/head").gameObject.SetActive(false);
    }
    public void showPlayerHead()
    {
        player.heroHeadSpriteRenderer.gameObject.SetActive(false);
        player.transform.Find("sprite/head").gameObject.SetActive(true);
    }

}
