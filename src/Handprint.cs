/*
 * Each handprint fades out over one second after a single left click, showing a fingerprint at its
 * spot meanwhile. A static counter shared by all handprints counts finished wipes, and the third
 * adds task 300318 and allows exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Handprint : BasePointer
{
    public static int index;
    public Image handprint;
    public GameObject fingerPrintObj;

    private bool hasClick;
    
    private void OnEnable()
    {
        // Any handprint being enabled resets the shared counter to zero.
        index = 0;
    }
    
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Button 0 is InputButton.Left; hasClick keeps the fade from starting twice.
        if (eventData.button != 0 || hasClick) return;
        hasClick = true;
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Wipe the phone");
        fingerPrintObj.SetActiveFast(true);
        fingerPrintObj.transform.localPosition = transform.localPosition;
        handprint.DOFade(0,1).SetEase(Ease.Linear).OnComplete(() =>
        {
            fingerPrintObj.SetActiveFast(false);
            handprint.gameObject.SetActiveFast(false);
            index++;
            if (index == 3)
            {
                QA.taskMan.AddTaskId(300318);
                QA.interfaceUIMan.SetExitState(true);
            }
        });
    }
}
