/*
 * Dresses and animates a Spine character shown in UI. changeAvatar maps a role's avatar indices
 * and colors onto named skeleton slots, while blink events and changeFace swap the face attachment
 * between its open and closed variants. Awake must run first, because it caches the
 * SkeletonGraphic and subscribes to its animation events. The stored attribute is read again on
 * every blink event, so it must be set before events fire. The animation methods drive track 0,
 * and the show-only methods hide slots by zeroing their alpha.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public class RoleUIAnimation : MonoBehaviour
{
    private SkeletonGraphic skeletonAnimation;
    public RoleAttribute attribute = new RoleAttribute();
    /// <summary>
    /// Expression folded into every face attachment path; it starts as normal and only changeFace
    /// changes it.
    /// </summary>
    private FaceType currentFaceType;


    void Awake()
    {
        currentFaceType = FaceType.normal;
        skeletonAnimation = GetComponent<SkeletonGraphic>();
        // Advances the skeleton on unscaled time, so UI characters keep animating when the game's
        // time scale is zero or slowed.
        skeletonAnimation.unscaledTime = true;
        // Subscribed once here; HandleEvent reads attribute at the moment each event fires, so
        // events before initRoleInfo see the default attribute.
        skeletonAnimation.AnimationState.Event += HandleEvent;
    }

    /// <summary>
    /// 初始化角色信息
    /// </summary>
    /// <param name="_attribute"></param>
    public void initRoleInfo(RoleAttribute _attribute)
    {
        attribute = _attribute;
        // Called with no argument, so the role's own avatar is applied.
        changeAvatar();
    }

    /// <summary>
    /// Blink handler: compares the event's string form with close and open and swaps the face
    /// attachment to match; for a woman with face 3 and the normal expression, a close event
    /// selects woman/face/3/normal/close.
    /// </summary>
    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // A negative face index means no face is drawn, so blink events are ignored.
        if (attribute.roleAvatar.face < 0)
        {
            return;
        }
        // Closing applies only with the normal expression; other expressions keep their open face
        // through the blink.
        if (e.ToString() == "close" && currentFaceType == FaceType.normal)
        {
            skeletonAnimation.Skeleton.SetAttachment("face", attribute.gender + "/face/" + attribute.roleAvatar.face + "/" + currentFaceType + "/close");
        }
        else if (e.ToString() == "open")
        {
            skeletonAnimation.Skeleton.SetAttachment("face", attribute.gender + "/face/" + attribute.roleAvatar.face + "/" + currentFaceType + "/open");
        }
    }

    /// <summary>
    /// 换表情
    /// </summary>
    /// <param name="faceType">Face type.</param>
    public void changeFace(FaceType faceType)
    {
        // Stored so that later blink events and changeAvatar build paths for the new expression.
        currentFaceType = faceType;
        skeletonAnimation.Skeleton.SetAttachment("face", attribute.gender + "/face/" + attribute.roleAvatar.face + "/" + currentFaceType + "/open");
    }

    /// <summary>
    /// 切换为统一逼格的装备
    /// </summary>
    public void changeUniformAvatar()
    {
        // Fields not copied below keep the values the constructor derives from these fixed
        // arguments.
        RoleAvatar roleAvatar = new RoleAvatar(0, 0, 0, 5, 5, 0, 0);
        roleAvatar.hair = attribute.roleAvatar.hair;
        roleAvatar.face = attribute.roleAvatar.face;
        roleAvatar.head = attribute.roleAvatar.head;
        roleAvatar.glass = attribute.roleAvatar.glass;
        roleAvatar.glass1 = attribute.roleAvatar.glass1;
        roleAvatar.skinColor = attribute.roleAvatar.skinColor;
        roleAvatar.hairColor = attribute.roleAvatar.hairColor;
        roleAvatar.skirtColor = attribute.roleAvatar.skirtColor;

        // The uniform avatar is applied without replacing attribute.roleAvatar, so a later
        // changeAvatar() with no argument restores the role's own outfit.
        changeAvatar(roleAvatar);
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <param name="avatar">Avatar to apply; the role's own avatar when null.</param>
    public void changeAvatar(RoleAvatar avatar = null)
    {
        // Each attachment name is built as gender/part/index, for example woman/hair/2 for hair
        // index 2.
        string gender = attribute.gender.ToString();
        if (avatar == null)
        {
            avatar = attribute.roleAvatar;
        }
        // A negative index selects the attachment named empty; the Spine runtime throws when a
        // named attachment is not found, so each slot set this way needs an empty attachment.
        if (avatar.hair >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("hair", gender + "/hair/" + avatar.hair);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("hair", "empty");
        }
        // Back hair is optional: the name is probed first, so a hair without a b variant, or a
        // negative hair index giving a name like woman/hair/-1b, falls back to empty.
        if (skeletonAnimation.Skeleton.GetAttachment("hairback", gender + "/hair/" + avatar.hair + "b") != null)
        {
            skeletonAnimation.Skeleton.SetAttachment("hairback", gender + "/hair/" + avatar.hair + "b");
            skeletonAnimation.Skeleton.FindSlot("hairback").SetColor(avatar.hairColor);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("hairback", "empty");
        }
        if (avatar.face >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("face", gender + "/face/" + avatar.face + "/" + currentFaceType + "/open");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("face", "empty");
        }
        // Head, cloth and pants are set with no check, so their indices must name attachments that
        // exist.
        skeletonAnimation.Skeleton.SetAttachment("head", gender + "/head/" + avatar.head);
        skeletonAnimation.Skeleton.SetAttachment("cloth", gender + "/cloth/" + avatar.cloth + "/cloth");
        if (avatar.glass >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("glass", gender + "/glass/" + avatar.glass);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("glass", "empty");
        }
        if (avatar.glass1 >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("glass1", gender + "/glass/" + avatar.glass1);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("glass1", "empty");
        }
        // Sleeve attachments are optional per cloth and are probed the same way as back hair.
        if (skeletonAnimation.Skeleton.GetAttachment("CLarm", gender + "/cloth/" + avatar.cloth + "/CLarm") != null)
        {
            skeletonAnimation.Skeleton.SetAttachment("CLarm", gender + "/cloth/" + avatar.cloth + "/CLarm");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("CLarm", "empty");
        }
        if (skeletonAnimation.Skeleton.GetAttachment("CRarm", gender + "/cloth/" + avatar.cloth + "/CRarm") != null)
        {
            skeletonAnimation.Skeleton.SetAttachment("CRarm", gender + "/cloth/" + avatar.cloth + "/CRarm");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("CRarm", "empty");
        }
        skeletonAnimation.Skeleton.SetAttachment("PLleg", gender + "/pants/" + avatar.pants);
        skeletonAnimation.Skeleton.SetAttachment("PRleg", gender + "/pants/" + avatar.pants);

        //皮肤颜色
        skeletonAnimation.Skeleton.FindSlot("head").SetColor(avatar.skinColor);
        // Skin color covers the head slot above and these six body and limb slots.
        skeletonAnimation.Skeleton.FindSlot("body").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Larm").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rarm").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rleg").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Ldatui").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rdatui").SetColor(avatar.skinColor);

        //头发和衣服裤子颜色
        skeletonAnimation.Skeleton.FindSlot("hair").SetColor(avatar.hairColor);
        // Sleeves take the cloth color even when they were set to empty.
        skeletonAnimation.Skeleton.FindSlot("cloth").SetColor(avatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("CLarm").SetColor(avatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("CRarm").SetColor(avatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("PLleg").SetColor(avatar.pantsColor);
        skeletonAnimation.Skeleton.FindSlot("PRleg").SetColor(avatar.pantsColor);

        //裙子颜色单独设置由外部取数据
        if (attribute.gender == RoleGender.woman)
        {
            // Only women get a skirt, chosen by the pants index, e.g. woman/skirt/4 for pants 4;
            // for a man the skirt slot is left as it was.
            if (skeletonAnimation.Skeleton.GetAttachment("skirt", gender + "/skirt/" + avatar.pants) != null)
            {
                skeletonAnimation.Skeleton.SetAttachment("skirt", gender + "/skirt/" + avatar.pants);
            }
            else
            {
                skeletonAnimation.Skeleton.SetAttachment("skirt", "empty");
            }
            skeletonAnimation.Skeleton.FindSlot("skirt").SetColor(avatar.skirtColor);
        }
    }

    public void changeColor()
    {
    }

    /// <summary>
    /// 隐藏部分，只显示某一个部分
    /// </summary>
    /// <param name="str">String.</param>
    public void onlyShow(string str)
    {
        // Stops whatever plays on track 0 at once, with no mix time, before slots are hidden.
        skeletonAnimation.AnimationState.SetEmptyAnimation(0, 0f);
        foreach (Slot slot in skeletonAnimation.Skeleton.Slots)
        {
            // The name pants maps to the two leg slots; any other name keeps only the slot with
            // exactly that name, and a name that matches no slot hides everything.
            if (str == "pants")
            {
                if (slot.data.Name != "PLleg" && slot.data.Name != "PRleg")
                {
                    // Only alpha is zeroed, so attachments and colors stay set; nothing in this
                    // method restores the alpha.
                    slot.A = 0f;
                }
            }
            else
            {
                if (slot.data.Name != str)
                {
                    slot.A = 0f;
                }
            }
        }
    }

    /// <summary>
    /// 隐藏身体，只显示头部
    /// </summary>
    public void onlyShowHead()
    {
        skeletonAnimation.AnimationState.SetEmptyAnimation(0, 0f);
        foreach (Slot slot in skeletonAnimation.Skeleton.Slots)
        {
            // Keeps only hair, head and face visible, so glasses are hidden too.
            if (slot.data.Name != "hair" && slot.data.Name != "head" && slot.data.Name != "face")
            {
                slot.A = 0f;
            }
        }
    }

    /// <summary>
    /// UI上面的换动画并播放(这是一次性的)
    /// </summary>
    /// <param name="actionType">Action type.</param>
    /// <param name="isLoop">If set to <c>true</c> is loop.</param>
    /// <param name="trackTime">Track time.</param>
    public void changeAnimation(ActionType actionType, bool isLoop = true, float trackTime = 0.0f)
    {
        // The action enum's name must match an animation in the skeleton data; this replaces what
        // plays on track 0.
        TrackEntry entry = skeletonAnimation.AnimationState.SetAnimation(0, actionType.ToString(), isLoop);
        // A positive trackTime starts partway in, e.g. 0.5 begins half a second into the
        // animation; zero or less starts from the beginning.
        if (trackTime > 0)
        {
            entry.TrackTime = trackTime;
        }
    }

    /// <summary>
    /// UI上面的换动画并播放(等着播放下一个)
    /// </summary>
    /// <param name="nextActionType">Next action type.</param>
    public void addAnimation(ActionType nextActionType = ActionType.idle)
    {
        //下一个行为
        TrackEntry entry = skeletonAnimation.AnimationState.AddAnimation(0, nextActionType.ToString(), true, 0);
    }
}
