/*
 * Once start is set, the next physics step clears it and tips the umbrella 90 degrees about local
 * z over 0.5 s, then plays the fall sound and shows a dialog. The umbrella is hidden at start if
 * task 10535 already exists.
 */
using DG.Tweening;
using UnityEngine;

/*
    任务10535：第5天，雨伞坠地
    雨伞类
*/
public class Day05Umbrella : MonoBehaviour
{
    public bool start;

    private void Start()
    {
        if (QA.taskMan.HasTaskId(10535))
        {
            gameObject.SetActiveFast(false);
        }
    }
    
    private void OnCollisionEnter(Collision other)
    {
        if (!start)
        {
            return;
        }

        // A collision arriving before the next FixedUpdate clears start, so the fall never plays.
        start = false;
    }

    private void FixedUpdate()
    {
        if (!start)
        {
            return;
        }
        
        start = false;
        transform.DOLocalRotate(new Vector3(0f, 0f, -90f), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuart).OnComplete(() =>
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/The umbrella fell");
            QA.dialogUI.ShowDialog(500183);
        });
    }
}
