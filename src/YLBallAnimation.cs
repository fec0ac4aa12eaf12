/*
 * AsyncShow plays a sound, starts the ball turning one degree around z per frame in Update, and
 * awaits a three-second local move to targetPos, so the spin speed depends on frame rate.
 */
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;

public class YLBallAnimation : MonoBehaviour
{
    public GameObject targetPos;

    public bool startRotate;

    public async UniTask AsyncShow()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/qiuqiu");
        startRotate = true;
        await transform.DOLocalMove(targetPos.transform.localPosition, 3);
    }

    private void Update()
    {
        if (startRotate)
        {
            transform.Rotate(new Vector3(0, 0, 1));
        }
    }
}
