/*
 * Keeps a particle effect playing while the game is paused and holds small actions that other code
 * or animation events can call. Update advances an attached particle system by real frame time.
 * showCard starts the card animation on the express delivery UI passed to setUI_ExpressDelivery,
 * so that setter must run first, and destroys the parent object one second later. levelUp adds one
 * to the level shown in a Text.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AnimationController : MonoBehaviour
{
    Animator _animator;
    ParticleSystem _ParticleSystem;

    UI_ExpressDelivery ui_ExpressDelivery;

    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
        _ParticleSystem = GetComponent<ParticleSystem>();
        if(_animator != null)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_ParticleSystem != null)
        {
            // Simulate with restart false advances from the current state by unscaled time, so the
            // effect keeps running while Time.timeScale is zero.
            _ParticleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }

    public void setUI_ExpressDelivery(UI_ExpressDelivery _ui)
    {
        ui_ExpressDelivery = _ui;
    }

    public void drop()
    {
    }

    public void showPS()
    {
        print("showPS");
    }

    public void showCard()
    {
        ui_ExpressDelivery.startCardAnimation();
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            UnityEngine.Object.Destroy(transform.parent.gameObject);
        }, 1.0f));
    }

    public void changeCard()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }

    public void clickBox()
    {
        _animator.speed = 1;
    }

    public void levelUp()
    {
        Text t = GetComponent<Text>();
        // The prefix is removed and the rest parsed: prefix plus "4" becomes 5 and is written back
        // through getLevelString. Text with no integer after the prefix makes int.Parse throw.
        int num = int.Parse(t.text.Replace(CommonManage.levelPrefix, string.Empty));
        num++;
        t.text = CommonManage.getLevelString(num);
    }
}
