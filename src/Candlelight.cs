/*
 * Animates a candle flame by cycling a sprite list forward and back. It blows the flame out by
 * sliding it toward a target while shrinking it, then deactivates it and notifies the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Candlelight : MonoBehaviour
{
    public Transform target;
    public float interval = 0.1f;
    public List<Sprite> candlelightSpriteList = new List<Sprite>();
    Image candlelightImage;
    void Start()
    {
        candlelightImage = GetComponent<Image>();
    }
    public void PlayCandlelight()
    {
        gameObject.SetActiveFast(true);
        StartCoroutine(PlayCandlelightAnim());
    }
    public void StopCandlelight(Util.NoneParamFunction callback = null)
    {
        SoundManager.instance.PlayEffect("Music/0 Prologue/poof");
        DOTween.To(() => transform.localPosition, x => transform.localPosition = x, target.localPosition, 2.2f).SetEase(Ease.Linear);
        // Both tweens last 2.2 seconds, so the callback fires after the move and the shrink to 30%
        // scale have both finished.
        DOTween.To(() => candlelightImage.transform.localScale, x => candlelightImage.transform.localScale = x, Vector3.one * 0.3f, 2.2f).SetEase(Ease.Linear).OnComplete
        (
            () =>
            {
                StopCoroutine(PlayCandlelightAnim());
                gameObject.SetActiveFast(false);
                callback?.Invoke();
            }
        );
    }
    /// <summary>
    /// With three sprites the order is 0,1,2,2,1,0 and then repeats, so each end frame holds for
    /// two intervals; each sprite is set only after its wait.
    /// </summary>
    IEnumerator PlayCandlelightAnim()
    {
        while (true)
        {
            for (int i = 0; i < candlelightSpriteList.Count; i++)
            {
                yield return new WaitForSeconds(interval);
                candlelightImage.sprite = candlelightSpriteList[i];
            }
            for (int i = candlelightSpriteList.Count - 1; i >= 0; i--)
            {
                yield return new WaitForSeconds(interval);
                candlelightImage.sprite = candlelightSpriteList[i];
            }
        }
    }
}
