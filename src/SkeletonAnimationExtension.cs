/*
 * Extension helpers for Spine animations. SetAnimation restarts track 0 only when the name or loop
 * flag differs. SetAnimationSkin swaps the skin and returns the skeleton to its setup pose.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Spine动画扩展方法
/// </summary>
public static class SkeletonAnimationExtension
{
    /// <summary>
    /// 设置Spine动画
    /// </summary>
    /// <param name="skeletonAnimation"></param>
    /// <param name="animKey"></param>
    /// <param name="loop"></param>
    public static void SetAnimation(this SkeletonAnimation skeletonAnimation, string animKey, bool loop = false)
    {
        if (skeletonAnimation.AnimationName != animKey || skeletonAnimation.AnimationState.GetCurrent(0).Loop != loop)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, animKey, loop);
            // Four frames later every shared material gets the first material's RGB with alpha
            // forced to 1; sharedMaterials are the material assets themselves, so other renderers
            // using them change too.
            Util.DelayExecuteWithFrame(4, delegate
            {
                MeshRenderer meshRenderer = skeletonAnimation.GetComponent<MeshRenderer>();
                Color color = meshRenderer.sharedMaterials[0].GetColor("_Color");
                int i = 0;
                while (i < meshRenderer.sharedMaterials.Length)
                {
                    meshRenderer.sharedMaterials[i].SetColor("_Color", new Color(color.r, color.g, color.b, 1f));
                    i++;
                }
            });
        }
    }

    public static void SetAnimationSkin(this SkeletonAnimation skeletonAnimation, string skinName)
    {
        skeletonAnimation.Skeleton.SetSkin(skinName);
        // The setup pose is reset afterwards so the slots take the new skin's attachments.
        skeletonAnimation.Skeleton.SetToSetupPose();
        skeletonAnimation.Skeleton.SetBonesToSetupPose();
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
    }
}
