/*
 * Pooled balloon that rises from a lane in XBalloonPositions to YPositionBeyondUp and can be shot.
 * Init resets and places it and starts Float. If it reaches the top, it swaps to the burst sprite
 * and goes back to the pool with no points. A bullet hit runs Destroy instead, which stops Float,
 * fades the burst sprite out over 0.5 s, awards 100 points and returns the balloon to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Pooyan
{
    public class PooyanBalloon : MonoBehaviour
    {
        public Sprite[] normalSprite = new Sprite[4];

        public Sprite[] boomSprite = new Sprite[4];

        private float speed = 150f;
        private Coroutine coroutineFloat;
        private Tweener tweener;

        private BoxCollider2D boxCollider;

        /// <summary>
        /// Sprite index into normalSprite and boomSprite; a value outside normalSprite's range
        /// leaves the current sprite unchanged.
        /// </summary>
        private int type;

        void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }

        public void Init(int positionIndex, int balloonType)
        {
            transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            transform.localScale = Vector3.one;
            // positionIndex must be a valid index into XBalloonPositions; all balloons start at
            // the same YPositionBalloonDown.
            transform.localPosition = new Vector3(PooyanGameController.instance.XBalloonPositions[positionIndex],
                                                  PooyanGameController.instance.YPositionBalloonDown, 0f);

            boxCollider.enabled = true;

            type = balloonType;

            if (type >= 0 && type < normalSprite.Length)
            {
                GetComponent<Image>().sprite = normalSprite[type];
            }

            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            coroutineFloat = StartCoroutine(Float());
        }

        System.Collections.IEnumerator Float()
        {
            float yPosition = PooyanGameController.instance.YPositionBeyondUp;

            if (tweener != null)
            {
                tweener.Kill();
            }

            // Duration scales with distance to keep a constant 150 units per second, so a 600-unit
            // climb takes 4 s.
            float distance = Mathf.Abs(transform.localPosition.y - yPosition);
            tweener = transform.DOLocalMoveY(yPosition, distance / speed);
            tweener.SetEase(Ease.Linear);

            yield return tweener.WaitForCompletion();

            if (type >= 0 && type < normalSprite.Length)
            {
                GetComponent<Image>().sprite = boomSprite[type];
            }

            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Balloon");
        }

        System.Collections.IEnumerator Destroy()
        {
            if (coroutineFloat != null)
            {
                StopCoroutine(coroutineFloat);
            }

            if (tweener != null)
            {
                tweener.Kill();
            }

            // The collider is turned off before the fade so a second bullet cannot restart Destroy
            // or be destroyed by this balloon.
            boxCollider.enabled = false;

            if (type >= 0 && type < normalSprite.Length)
            {
                GetComponent<Image>().sprite = boomSprite[type];
            }

            tweener = GetComponent<Image>().DOFade(0f, 0.5f);
            tweener.SetEase(Ease.Linear);

            yield return tweener.WaitForCompletion();

            PooyanGameController.instance.GetPoints(100);
            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Balloon");
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanBullet>() != null)
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Animation Electronic 28");

                collision.gameObject.GetComponent<PooyanBullet>().Destroy();

                StartCoroutine(Destroy());
            }
        }
    }
}
