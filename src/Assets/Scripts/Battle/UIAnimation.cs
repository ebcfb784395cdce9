/*
 * Plays a one-shot fade and slide on a UI object and can destroy it later. Awake adds a
 * CanvasGroup only when a fade is set, starting it invisible for a fade-in or visible for a
 * fade-out; fade-in wins if both are set. Start runs the animation after delayTime and schedules
 * destruction autoDestory seconds after Start, independent of the delay, both through
 * CommonManage.DelayToInvokeDoUnscaleTime.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimation : MonoBehaviour
{
    public float delayTime;
    public float fadeInTime;
    public float fadeOutTime;
    public Vector2 moveBy = new Vector2(0f, 0f);

    public float autoDestory;

    private CanvasGroup cg;

    private void Awake()
    {
        if (fadeInTime > 0f || fadeOutTime > 0f)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
            cg = GetComponent<CanvasGroup>();
            if (fadeInTime > 0f)
            {
                cg.alpha = 0f;
            }
            else if (fadeOutTime > 0f)
            {
                cg.alpha = 1f;
            }
        }


    }

    void Start()
    {

        if (delayTime > 0f)
        {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
            {
                delayAction();
            }, delayTime));
        }
        else
        {
            delayAction();
        }

        if (autoDestory > 0f)
        {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
            {
                delayDestory();
            }, autoDestory));
        }
    }

    void delayDestory()
    {
        Destroy(gameObject);
    }

    void delayAction()
    {

        if(fadeInTime > 0f)
        {
            cg.DOFade(1f, fadeInTime).SetUpdate(true);
        }else if(fadeOutTime > 0f)
        {
            cg.DOFade(0f, fadeOutTime).SetUpdate(true);
        }

        // From() makes the object start offset by minus moveBy and tween back to its current local
        // position over 0.2 seconds. SetUpdate(true) keeps it running when timeScale is 0.
        if(moveBy.x != 0| moveBy.y != 0)
        {
            transform.DOLocalMove(new Vector3(transform.localPosition.x - moveBy.x,
                transform.localPosition.y - moveBy.y, transform.localPosition.z),0.2f)
                .From().SetUpdate(true);
        }

    }
}
