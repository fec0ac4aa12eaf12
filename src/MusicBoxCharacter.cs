/*
 * Makes a UI piece bob endlessly between its starting local position and a point 20 units below
 * it.
 */
using DG.Tweening;
using UnityEngine;

public class MusicBoxCharacter : MonoBehaviour
{
    private Vector3 originalPos;
    private Vector3 target;
    
    /// <summary>
    /// Must run before PlayPersonAnim, which moves toward these stored points.
    /// </summary>
    private void Start()
    {
        originalPos = this.gameObject.transform.localPosition;
        target = originalPos - new Vector3(0, 20, 0);
        
    }

    public void PlayPersonAnim(float distance,float downTime, float upTime,float rotationTime, Ease downType=Ease.Linear ,Ease upType=Ease.Linear)
    {
        Tween tween1 = transform.DOLocalMove(target, downTime).SetEase(Ease.Linear);
        Tween tween2 = transform.DOLocalMove(originalPos, upTime).SetEase(Ease.Linear);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tween1);
        sequence.Append(tween2);
        // A loop count of -1 repeats forever, so the sequence ends only when the tween is killed.
        sequence.SetLoops(-1);
    }
}
