/*
 * Pooled projectile that flies a three-stage path and explodes when it touches a bullet, the
 * camera object or a boat. Init re-parents and resets the pooled object and starts Move. Any hit
 * goes through GetHit, which stops Move and its tweens, shows the explosion, fades out, awards 100
 * points and returns the object to the pool. If nothing hits it, Move returns it to the pool
 * without points.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Pooyan
{
    public class PooyanApple : MonoBehaviour
    {
        public Sprite normalSprite;
        public Sprite explodeSprite;

        /// <summary>
        /// Horizontal speed in local units per second; each stage lasts its x distance divided by
        /// this value.
        /// </summary>
        private float speed = 300f;
        private Tweener tweenerX;
        private Tweener tweenerY;
        private Coroutine coroutineMove;

        private BoxCollider2D boxCollider;

        void Awake()
        {
            if (boxCollider == null)
            {
                boxCollider = GetComponent<BoxCollider2D>();
            }
        }

        public void Init(Vector3 position)
        {
            transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            transform.localScale = Vector3.one;
            transform.position = position;

            // A pooled apple may come back with its collider off, the explosion sprite and zero
            // alpha from an earlier Destroy, so all three are reset before Move starts.
            boxCollider.enabled = true;
            GetComponent<Image>().sprite = normalSprite;
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            coroutineMove = StartCoroutine(Move());
        }

        System.Collections.IEnumerator Move()
        {
            if (tweenerX != null)
            {
                tweenerX.Kill();
            }

            if (tweenerY != null)
            {
                tweenerY.Kill();
            }

            //向右抛物线投射
            float targetPositionX = transform.localPosition.x + PooyanGameController.instance.appleThrowWidth;
            // Stage 1 rises while moving right by appleThrowWidth. The y tween shares the x
            // duration, so waiting on x alone covers both. For example, a width of 150 gives 150 /
            // 300 = 0.5 s.
            float distance = Mathf.Abs(transform.localPosition.x - targetPositionX);

            tweenerX = transform.DOLocalMoveX(targetPositionX, distance / speed).SetEase(Ease.Linear);
            tweenerY = transform.DOLocalMoveY(transform.localPosition.y + PooyanGameController.instance.appleThrowHeight, distance / speed).SetEase(Ease.OutQuad);

            yield return tweenerX.WaitForCompletion();

            // Stage 2 glides level to appleThrowWidth short of the chick's x at the same speed. If
            // the apple is already there, a distance of 0 gives a zero-length tween.
            targetPositionX = PooyanGameController.instance.chickObj.transform.localPosition.x - PooyanGameController.instance.appleThrowWidth;
            distance = Mathf.Abs(transform.localPosition.x - targetPositionX);

            tweenerX = transform.DOLocalMoveX(targetPositionX, distance / speed).SetEase(Ease.Linear);

            yield return tweenerX.WaitForCompletion();

            //向右抛物线投射
            targetPositionX = transform.localPosition.x + PooyanGameController.instance.appleThrowWidth;
            distance = Mathf.Abs(transform.localPosition.x - targetPositionX);

            tweenerX = transform.DOLocalMoveX(targetPositionX, distance / speed).SetEase(Ease.Linear);
            tweenerY = transform.DOLocalMoveY(transform.localPosition.y - PooyanGameController.instance.appleThrowHeight, distance / speed).SetEase(Ease.InQuad);

            yield return tweenerX.WaitForCompletion();

            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Apple");
        }

        public void GetHit()
        {
            StartCoroutine(Destroy());
        }

        System.Collections.IEnumerator Destroy()
        {
            // Turning the collider off first stops further triggers from starting a second Destroy
            // during the fade.
            boxCollider.enabled = false;

            if (coroutineMove != null)
            {
                StopCoroutine(coroutineMove);
            }

            if (tweenerX != null)
            {
                tweenerX.Kill();
            }

            if (tweenerY != null)
            {
                tweenerY.Kill();
            }

            GetComponent<Image>().sprite = explodeSprite;
            // The fade is stored in tweenerX so a later Move or Destroy can kill it.
            tweenerX = GetComponent<Image>().DOFade(0f, 0.5f).SetEase(Ease.Linear);
            yield return tweenerX.WaitForCompletion();

            PooyanGameController.instance.GetPoints(100);
            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Apple");
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanBullet>() != null)
            {
                collision.gameObject.GetComponent<PooyanBullet>().Destroy();
                GetHit();
            }
            else if (collision.gameObject.GetComponent<PooyanCamera>() != null)
            {
                GetHit();
            }
        }
    }
}
