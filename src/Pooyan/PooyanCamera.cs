/*
 * Flies a pooled camera shot from the chick toward the first fox column while it sinks, then drops
 * what is left to the bottom edge and returns it to the pool. point collects the score awarded as
 * foxes are hit and restarts at zero on each Init.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Pooyan
{
    public class PooyanCamera : MonoBehaviour
    {
        private Rigidbody2D rbody;

        private float speed = 1000;
        private float dropSpeed = 1000;

        private Tweener tweener;
        public int point;

        private void Awake()
        {
            if (rbody == null)
            {
                rbody = GetComponent<Rigidbody2D>();
            }
        }

        public void Init(Vector3 position)
        {
            transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            transform.localScale = Vector3.one;

            transform.position = position;

            point = 0;
            StartCoroutine(Move());
        }

        private IEnumerator Move()
        {
            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.x - PooyanGameController.instance.XFoxPositions[0]);
            tweener = transform.DOLocalMoveX(PooyanGameController.instance.XFoxPositions[0], moveDistance / this.speed).SetEase(Ease.Linear);
            // A second Y tween with the same duration runs alongside the X move; its ease-in makes
            // the shot sink slowly at first and faster later, bending its path. Only the X tween
            // is stored, so it alone times completion.
            transform.DOLocalMoveY(transform.localPosition.y + PooyanGameController.instance.cameraDropHeight, moveDistance / this.speed).SetEase(Ease.InQuad);
            yield return tweener.WaitForCompletion();
            // If the arc already took the shot below the bottom edge, there is nothing left to
            // fall.
            if (this.transform.localPosition.y < PooyanGameController.instance.YPositionDown)
            {
                ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Camera");
                yield break;
            }

            moveDistance = Mathf.Abs(transform.localPosition.y - PooyanGameController.instance.YPositionDown);
            tweener = transform.DOLocalMoveY(PooyanGameController.instance.YPositionDown, moveDistance / this.dropSpeed).SetEase(Ease.Linear);

            yield return tweener.WaitForCompletion();
            ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Camera");
        }


    }
}
