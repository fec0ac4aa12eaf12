/*
 * Moves a pooled bullet straight to the left edge and returns it to the pool, or on Bounce turns
 * it so it falls to the bottom edge instead.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Pooyan
{
    public class PooyanBullet : MonoBehaviour
    {
        private float speed = 1500;
        private Tweener tweener;
        private Coroutine coroutineMove;

        public void Init(Vector3 position)
        {
            // Parenting without keeping world position, then resetting scale and setting the world
            // position, places a reused bullet correctly whatever its previous parent was.
            transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            transform.localScale = Vector3.one;

            transform.position = position;

            coroutineMove = StartCoroutine(Move());
        }

        private IEnumerator Move()
        {
            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.x - PooyanGameController.instance.XPositionLeft);
            // Duration is distance over speed, so the bullet travels at 1500 units per second; a
            // bullet 750 units from the edge takes 0.5 s.
            tweener = transform.DOLocalMoveX(PooyanGameController.instance.XPositionLeft, moveDistance / this.speed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Bullet");
        }

        private IEnumerator Drop()
        {
            // Stopping the horizontal coroutine and killing its tween first keeps Move from also
            // returning the bullet to the pool mid-fall.
            if (coroutineMove != null)
            {
                StopCoroutine(coroutineMove);
            }
            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.y - PooyanGameController.instance.YPositionDown);
            tweener = transform.DOLocalMoveY(PooyanGameController.instance.YPositionDown, moveDistance / this.speed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Bullet");

        }

        public void Destroy()
        {
            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Bullet");

        }

        public void Bounce()
        {
            if (this.gameObject.activeSelf)
            {
                StartCoroutine(Drop());
            }
        }

    }
}
