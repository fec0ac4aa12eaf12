/*
 * Clickable text that jitters constantly; a click fades it out over one second, waits for a
 * dialog, then calls HideAllPage. Update drives the jitter: each Shake call starts one 0.02 s
 * move, and isShaking blocks further calls until that move ends.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FoxLier : BasePointer
{
    Text text;

    Vector3 centerPos = Vector3.zero;
    Vector3 direction;
    bool isShaking = false;

    public override async void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        GetComponent<Text>().DOFade(0, 1).SetEase(Ease.Linear);
        await QA.dialogUI.AsyncShowDialog(500580);
        QA.interfaceUIMan.HideAllPage(null);
    }

    private void Update()
    {
        if (isShaking)
        {
            return;
        }
        Shake();
    }

    private async void Shake()
    {
        if (direction == Vector3.zero)
        {
            direction = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward) * Vector3.up;
        }
        else
        {
            // Turning the offset by 150 to 209 degrees roughly reverses it, so successive moves
            // bounce back and forth across centerPos.
            direction = Quaternion.AngleAxis(Random.Range(150, 210), Vector3.forward) * direction;
        }
        isShaking = true;
        await transform.DOLocalMove(centerPos + direction * 3, 0.02f).SetEase(Ease.Linear);
        isShaking = false;
    }
}
