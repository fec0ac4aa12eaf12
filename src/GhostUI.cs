/*
 * Plays a ghost walking toward a target when this UI opens. The side is chosen from the player
 * model's facing. The ghost's Spine animation is frozen, a footstep sound plays after 1 s, and at
 * 1.3 s the animation resumes while DOTween moves the ghost to its target's local position over 2
 * s. When the move ends, the whole UI is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class GhostUI : BaseNormalUI
{
    public GameObject ghostLeft;

    public GameObject ghostRight;

    public GameObject leftTarget;

    public GameObject rightTarget;

    public override void Show(Dictionary<string, string> dict = null)
    {
        base.Show(dict);
        ResetGhost();
        // A model localScale.x of 0 or below picks the left ghost; a positive value picks the
        // right one.
        if (PlayerControl.instance.playerAnimControl.playerModel.transform.localScale.x <= 0)
        {
            ghostLeft.SetActiveFast(true);
            GhostMove(ghostLeft, leftTarget);
        }
        else
        {
            ghostRight.SetActiveFast(true);
            GhostMove(ghostRight, rightTarget);
        }
    }

    void ResetGhost()
    {
        ghostLeft.SetActiveFast(false);
        ghostRight.SetActiveFast(false);
    }

    void GhostMove(GameObject moveGameObject, GameObject target)
    {
        var skeleton = moveGameObject.GetComponent<SkeletonGraphic>();
        // A timeScale of 0 freezes the animation until the delayed step sets it back to 1.
        skeleton.timeScale = 0;
        Util.DelayExecuteWithSecond(1, () =>
        {
            SoundManager.instance.PlayEffect("Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome", false);
        });
        Util.DelayExecuteWithSecond(1.3f, () =>
        {
            skeleton.timeScale = 1;
            DOTween.To(() => moveGameObject.transform.localPosition, x => moveGameObject.transform.localPosition = x, target.transform.localPosition, 2).OnComplete(() =>
            {
                gameObject.SetActiveFast(false);
            });
        });
    }
}
