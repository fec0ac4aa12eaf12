/*
 * Shows an interaction prompt that follows one ClickableObject on screen. PromptPointUI creates it
 * and calls SetTarget before Start runs; Start wires the button to PlayerControl.HandleInteraction
 * and plays the show animation, which ends in an endless arrow bob. Update keeps the prompt at the
 * target's screen position and destroys it at once when the target, the player or its current
 * feedback is gone. Once the player no longer contacts the target, Update plays the hide
 * animation, which ends by destroying the prompt.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PromptPointItem : MonoBehaviour
{
    // 监测目标
    public ClickableObject targetObj;
    public Button interactBtn;
    public CanvasGroup keyCodeImageCg;
    public Text showText;
    public Image arrowImage;
    public Transform arrowStartPosTrans;
    public Transform arrowEndPosTrans;
    public Transform backgroundTrans;
    public GameObject keycodeImage;
    public GameObject consoleImage;
    public Transform keycodePosTrans;
    public Transform consolePosTrans;

    /// <summary>
    /// Looping arrow bob, created at the end of the show tween and killed in PlayHideTween.
    /// </summary>
    private Sequence shakeSeq;
    /// <summary>
    /// Set once the hide tween starts, so Update stops repositioning and cannot start a second
    /// hide.
    /// </summary>
    private bool isHiding;

    /// <summary>
    /// Must run before Start, because Start and PlayShowTween read targetObj.id.
    /// </summary>
    public void SetTarget(ClickableObject target)
    {
        targetObj = target;
        var info = QA.articleMan.GetCurFeedback(targetObj.id);
    }

    private void Start()
    {
        interactBtn.onClick.AddListener(() => { PlayerControl.instance.HandleInteraction(targetObj); });

        PlayShowTween();
    }

    private void PlayShowTween()
    {
        var curInfo = QA.articleMan.GetCurFeedback(targetObj.id);

        // The title is looked up by the target id in articleBaseInfoDict, so that id must be a key
        // there.
        showText.text = I18NManager.instance.GetText(QA.articleMan.articleBaseInfoDict[targetObj.id].title);
        // Starts collapsed: text, key image and arrow are fully transparent with their RGB kept,
        // and the prompt is squashed to zero width so the 0.2 s x-scale tween unfolds it.
        showText.color = new Color(showText.color.r, showText.color.g, showText.color.b, 0);
        keyCodeImageCg.alpha = 0;
        transform.localScale = new Vector3(0, 1, 1);
        arrowImage.color = new Color(arrowImage.color.r, arrowImage.color.g, arrowImage.color.b, 0);

        DOTween.To(() => transform.localScale, (x) => transform.localScale = x, Vector3.one, 0.2f).OnComplete(() =>
        {
            DOTween.To(() => showText.color, (x) => showText.color = x, new Color(showText.color.r, showText.color.g, showText.color.b, 1), 0.1f);
            DOTween.To(() => keyCodeImageCg.alpha, (x) => keyCodeImageCg.alpha = x, 1, 0.1f);
            // After the unfold, everything fades in over 0.1 s while the arrow slides from its
            // start anchor to its end anchor.
            arrowImage.transform.localPosition = arrowStartPosTrans.transform.localPosition;
            DOTween.To(() => arrowImage.transform.localPosition, (x) => arrowImage.transform.localPosition = x, arrowEndPosTrans.transform.localPosition, 0.1f).OnComplete(() =>
            {
                // The bob runs between the arrow's resting point and 1.5 units below it, 0.25 s
                // each way, repeating forever (-1 loops). With the end anchor at y = 40, the arrow
                // swings between 38.5 and 40.
                var startPos = arrowImage.transform.localPosition - new Vector3(0, 1.5f, 0);
                var endPos = arrowImage.transform.localPosition;
                shakeSeq = DOTween.Sequence();
                var t1 = DOTween.To(() => arrowImage.transform.localPosition, x => arrowImage.transform.localPosition = x, startPos, 0.25f);
                var t2 = DOTween.To(() => arrowImage.transform.localPosition, x => arrowImage.transform.localPosition = x, endPos, 0.25f);
                shakeSeq.Append(t1);
                shakeSeq.Append(t2);
                shakeSeq.SetLoops(-1);
                shakeSeq.PlayForward();
            });
            DOTween.To(() => arrowImage.color, (x) => arrowImage.color = x, new Color(arrowImage.color.r, arrowImage.color.g, arrowImage.color.b, 1), 0.1f);
        });
    }

    private void PlayHideTween()
    {
        // Stops the endless bob first so it does not keep moving the arrow during the slide back.
        // The hide then reverses the show: the arrow fades and returns over 0.1 s, the text and
        // key image fade, and the x-scale shrinks to 0 over 0.2 s before the GameObject is
        // destroyed.
        shakeSeq.Kill();
        DOTween.To(() => arrowImage.color, (x) => arrowImage.color = x, new Color(arrowImage.color.r, arrowImage.color.g, arrowImage.color.b, 0), 0.1f);
        DOTween.To(() => arrowImage.transform.localPosition, (x) => arrowImage.transform.localPosition = x, arrowStartPosTrans.transform.localPosition, 0.1f).OnComplete(() =>
        {
            DOTween.To(() => showText.color, (x) => showText.color = x, new Color(showText.color.r, showText.color.g, showText.color.b, 0), 0.1f);
            DOTween.To(() => keyCodeImageCg.alpha, (x) => keyCodeImageCg.alpha = x, 0, 0.1f);
            DOTween.To(() => transform.localScale, (x) => transform.localScale = x, new Vector3(0, 1, 1), 0.2f).OnComplete(() => { Destroy(transform.gameObject); });
        });
    }

    private void Update()
    {
        if (isHiding)
        {
            return;
        }

        // Losing the target or the player, or a missing or NONE feedback, removes the prompt
        // immediately without the hide animation.
        if (targetObj == null || PlayerControl.instance == null)
        {
            Destroy(gameObject);
            return;
        }

        var curInfo = QA.articleMan.GetCurFeedback(targetObj.id);
        if (curInfo == null || curInfo.type == ArticleFeedbackType.NONE)
        {
            Destroy(gameObject);
            return;
        }

        // Follows the target's click point in screen space every frame until hiding begins.
        transform.localPosition = Util.GetScreenPosition(targetObj.clickPosGo);

        // 消失提示
        if (!PlayerControl.instance.contactObjList.Contains(targetObj))
        {
            // Leaving contact starts the one-time hide, and this frame still updates the mode
            // layout below.
            isHiding = true;
            PlayHideTween();
        }

        // 模式切换
        if (GameController.manager.operatingMode == OperatingMode.Standalone)
        {
            // Standalone moves the background to the keyboard slot and shows the key image.
            // Console uses the console slot and image. Any other mode leaves the layout as it was.
            backgroundTrans.localPosition = keycodePosTrans.localPosition;
            keycodeImage.SetActiveFast(true);
            consoleImage.SetActiveFast(false);
        }
        else if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundTrans.localPosition = consolePosTrans.localPosition;
            keycodeImage.SetActiveFast(false);
            consoleImage.SetActiveFast(true);
        }
    }
}
