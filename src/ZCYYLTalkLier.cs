/*
 * Clickable text that clears its highlight, fades out over one second, waits for a dialog to
 * finish and then calls HideAllPage. In console operating mode, pointer enter and exit show and
 * hide a highlight behind the text.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZCYYLTalkLier : BasePointer
{
    public Image backgroundImage;
    Text text;

    Vector3 centerPos = Vector3.zero;
    Vector3 direction;
    bool isShaking = false;

    public override async void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // Applies the same color as pointer exit, so the highlight clears even while the pointer
        // is still over the text.
        backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);

        GetComponent<Text>().DOFade(0, 1).SetEase(Ease.Linear);
        await QA.dialogUI.AsyncShowDialog(500580);
        QA.interfaceUIMan.HideAllPage(null);
    }


    /// <summary>
    /// Picks an offset direction, random at first and then turned 150 to 209 degrees to roughly
    /// reverse it. It then moves 3 units from centerPos in 0.02 s, holding isShaking until the move
    /// ends.
    /// </summary>
    private async void Shake()
    {
        if (direction == Vector3.zero)
        {
            direction = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward) * Vector3.up;
        }
        else
        {
            direction = Quaternion.AngleAxis(Random.Range(150, 210), Vector3.forward) * direction;
        }
        isShaking = true;
        await transform.DOLocalMove(centerPos + direction * 3, 0.02f).SetEase(Ease.Linear);
        isShaking = false;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if(GameController.manager.operatingMode == OperatingMode.Console)
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
    }
}
