/*
 * Drops the rock to endPosition with an overshooting OutBack ease. In parallel it tweens
 * animPercent linearly from 0 to 1 over the same duration, so callers can read drop progress.
 * tweener is exposed for completion hooks and speed changes.
 */
using DG.Tweening;
using UnityEngine;

public class ComboClickQTERock : MonoBehaviour
{
      public Vector3 endPosition;
      [HideInInspector]
      public Tweener tweener;

      [HideInInspector]
      public float animPercent;
      public void StartDrop(float duration)
      {
            animPercent = 0;
            tweener = transform.DOLocalMove(endPosition, duration).SetEase(Ease.OutBack);
            DOTween.To(() => animPercent, x =>
            {
                  animPercent = x;
                  
            }, 1f, duration).SetEase(Ease.Linear);
      }
}
