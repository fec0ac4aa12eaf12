/*
 * Makes a candle pulse by looping its CanvasGroup between half and full opacity, 0.5 s each way.
 * The first click stops the pulse and fades the candle out over 2 s, then lights the table's
 * candles and hides the candle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 晚餐蛋糕蜡烛，实现闪烁效果控制
/// </summary>
public class PrologueDinnerCakeCandle : BasePointer
{
    public PrologueDinnerTableUI tableUI;

    public CanvasGroup canvasGroup; // 绑定你的 UI 或者任何想要闪烁的对象的 CanvasGroup

    private Sequence sequence;

    private bool isClicked;

    void Start()
    {
        sequence = DOTween.Sequence();
        sequence.Append(canvasGroup.DOFade(0.5f, 0.5f).SetEase(Ease.Linear));
        sequence.Append(canvasGroup.DOFade(1f, 0.5f).SetEase(Ease.Linear));
        // -1 makes the pulse repeat without end until Kill is called on click.
        sequence.SetLoops(-1);
        sequence.Play();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // isClicked is set before the 2 s fade, so clicks during the fade cannot call LightCandles
        // again.
        if (isClicked == true)
        {
            return;
        }

        isClicked = true;

        sequence.Kill();
        canvasGroup.DOFade(0, 2f).OnComplete(() =>
        {
            tableUI.LightCandles();
            gameObject.SetActiveFast(false);
        });
    }
}
