/*
 * Keeps a Spine character's two slot attachments matched to its facing on every frame. Update
 * passes the current sign of localScale.x to ChangeDirection. ChangeDirection rewrites the scale
 * with that same sign and picks the Q2 and H2 attachments for a positive scale, or the Q1 and H1
 * attachments for a negative one. As a result, any flip of the scale made elsewhere is followed by
 * the attachments.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

public class MomWatchPos : MonoBehaviour
{
    public SkeletonAnimation spineAnimation;
    /// <summary>
    /// 改变方向
    /// </summary>
    /// <param name="direction">true-右，false-左</param>
    private void ChangeDirection(bool direction)
    {
        // The scale keeps its magnitude and only its sign is set, so calling this with the current
        // sign leaves the transform unchanged.
        if (direction)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
            var skin = spineAnimation.skeleton.Data.FindSkin("default");
            var attachment =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Data.Index, "ZCH-xiaobi-Q2");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Attachment = attachment;
            var attachment2 =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Data.Index, "ZCH-xiaobi-H2");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Attachment = attachment2;
        }
        else
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
            var skin = spineAnimation.skeleton.Data.FindSkin("default");
            var attachment =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Data.Index, "ZCH-xiaobi-Q1");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Attachment = attachment;
            var attachment2 =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Data.Index, "ZCH-xiaobi-H1");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Attachment = attachment2;
        }
    }
    
    private void Update()
    {
        ChangeDirection(transform.localScale.x > 0);
    }
}
