/*
 * Applies a role's avatar to a world-space Spine SkeletonAnimation the same way the UI version
 * does, then reduces it to a head-only view. initRoleInfo is the entry point: it stores the
 * attribute, builds every attachment and color from it, then stops track 0 and hides every slot
 * outside the head group. Awake must run first to cache the skeleton component. setColor tints the
 * whole skeleton on top of the per-slot colors that changeAvatar sets.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Spine3D : MonoBehaviour
{
    /// <summary>
    /// Set only by initRoleInfo; changeAvatar with no argument reads it, so that call has to come
    /// first.
    /// </summary>
    private RoleAttribute attribute;
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Used in the face attachment path; nothing in this class changes it from normal.
    /// </summary>
    private FaceType currentFaceType;

    void Awake()
    { 
        currentFaceType = FaceType.normal;
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void Start ()
    {
        
    }

    /// <summary>
    /// 初始化角色信息
    /// </summary>
    /// <param name="attribute"></param>
    public void initRoleInfo(RoleAttribute attribute)
    {
        this.attribute = attribute;
        // Builds every attachment first, so the head slots already have their parts when the rest
        // is hidden.
        changeAvatar();
        // Must follow changeAvatar: the SetColor calls there write each colored slot's alpha too,
        // so dressing again afterwards can make hidden body slots visible.
        onlyShowHead();
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <param name="avatar">Avatar to apply; the role's own avatar when null.</param>
    public void changeAvatar(RoleAvatar avatar=null)
    {
        // Attachment names follow gender/part/index, e.g. man/glass/1 for glass index 1 on a man.
        string gender = attribute.gender.ToString();
        if (avatar == null)
        {
            avatar = attribute.roleAvatar;
        }

        // Negative indices select the empty attachment; other values must name existing
        // attachments, since the Spine runtime throws on unknown names.
        if (avatar.hair >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("hair", gender + "/hair/" + avatar.hair);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("hair", "empty");
        }
        // Probing first lets hairs without a back piece, and negative hair indices, fall back to
        // empty.
        if (skeletonAnimation.Skeleton.GetAttachment("hairback", gender + "/hair/" + avatar.hair+"b") != null)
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
        // Head, cloth and pants have no negative-index check.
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

        // Sleeves are optional per cloth and are probed like back hair.
        if (skeletonAnimation.Skeleton.GetAttachment("CLarm",gender + "/cloth/" + avatar.cloth + "/CLarm") != null)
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
        skeletonAnimation.Skeleton.FindSlot("body").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Larm").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rarm").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rleg").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Ldatui").SetColor(avatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rdatui").SetColor(avatar.skinColor);

        //头发和衣服裤子颜色
        skeletonAnimation.Skeleton.FindSlot("hair").SetColor(avatar.hairColor);
        skeletonAnimation.Skeleton.FindSlot("cloth").SetColor(avatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("CLarm").SetColor(avatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("CRarm").SetColor(avatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("PLleg").SetColor(avatar.pantsColor);
        skeletonAnimation.Skeleton.FindSlot("PRleg").SetColor(avatar.pantsColor);

        //裙子颜色单独设置由外部取数据
        if (attribute.gender == RoleGender.woman)
        {
            // The skirt is looked up by the pants index, and only for women.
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

    /// <summary>
    /// 隐藏头部以外的部分，只显示头部
    /// </summary>
    public void onlyShowHead()
    {
        // Stops track 0 immediately, with no mix, before hiding slots.
        skeletonAnimation.AnimationState.SetEmptyAnimation(0, 0f);
        foreach (Slot slot in skeletonAnimation.Skeleton.Slots)
        {
            // The head view keeps hair, head, face and both glasses slots; every other slot gets
            // alpha 0.
            if (slot.data.Name != "hair" && slot.data.Name != "head" && slot.data.Name != "face" && slot.data.Name != "glass" && slot.data.Name != "glass1")
            {
                slot.A = 0f;
            }
        }
    }
    /// <summary>
    /// 设置角色整体颜色
    /// </summary>
    /// <param name="color"></param>
    public void setColor(Color32 color)
    {
        // Colors the skeleton as a whole, which multiplies with each slot's own color when drawn,
        // so it tints without undoing changeAvatar's slot colors.
        skeletonAnimation.skeleton.SetColor(color);
    }

    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (attribute.roleAvatar.face < 0)
        {
            return;
        }

        if (e.ToString() == "close" && currentFaceType == FaceType.normal)
        {
            skeletonAnimation.Skeleton.SetAttachment("face", attribute.gender + "/face/" + attribute.roleAvatar.face + "/" + currentFaceType + "/close");
        }
        else if (e.ToString() == "open")
        {
            skeletonAnimation.Skeleton.SetAttachment("face", attribute.gender + "/face/" + attribute.roleAvatar.face + "/" + currentFaceType + "/open");
        }
    }
}
