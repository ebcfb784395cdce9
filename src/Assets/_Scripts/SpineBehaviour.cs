/*
 * Drives Spine skeleton animations from a Unity Animator in two ways. SpineAnimator polls every
 * frame: for each skeleton animation whose name matches the current state on Animator layer 0, it
 * sets that animation looping on track 0. SpineBehaviour is attached to an Animator state. On
 * entry it starts its configured animation on track 0 with its own loop, speed and start frame. It
 * also switches the role's face when the state is named "sad".
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineAnimator : MonoBehaviour
{
    Animator animator;
    SkeletonGraphic skeletonAnimation;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        skeletonAnimation = GetComponent<SkeletonGraphic>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (Spine.Animation v in skeletonAnimation.Skeleton.Data.Animations)
        {
            print(v.name);
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(v.name))
            {
                print(v.name);
                TrackEntry current = skeletonAnimation.AnimationState.GetCurrent(0);
                // The animation is set again only when track 0 holds something else, so a looping
                // animation is not restarted from its first frame every frame.
                if (current == null || current.Animation != v)
                    skeletonAnimation.AnimationState.SetAnimation(0, v.name, true);
               
            }
        }
    }
}

public class SpineBehaviour : StateMachineBehaviour
{
    public string animationName;
    public bool loop = true;
    public float speed = 1;
    public int startFrame = 0;

    SkeletonGraphic skeletonGraphic;
    SkeletonAnimation skeletonAnimation;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TrackEntry track = null;

        skeletonGraphic = animator.GetComponent<SkeletonGraphic>();
        skeletonAnimation = animator.GetComponent<SkeletonAnimation>();
        // SkeletonGraphic is checked first, so on an object with both components only the UI
        // skeleton is driven.
        if (skeletonGraphic)
        {
            track = skeletonGraphic.AnimationState.SetAnimation(0, animationName, loop);
        }else if(skeletonAnimation)
        {
            track = skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
        }


        track.timeScale = speed;
        // startFrame is turned into seconds at 30 frames per second: startFrame 15 gives TrackTime
        // 0.5.
        track.TrackTime = startFrame / 30f;


        if (stateInfo.IsName("sad"))
        {
            animator.GetComponent<RoleUIAnimation>().changeFace(FaceType.sad);
        }
    }

}
