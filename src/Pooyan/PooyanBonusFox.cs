/*
 * Moves the fox back and forth along YPositionUp and drops bonus items while it is active. Init
 * activates it at XPositionLeft and starts Move, which loops between XBalloonPositions[3] and
 * XFoxPositions[0] and flips the x scale on each turn to mirror the sprite. Hide stops that loop
 * and deactivates the fox. Update only runs while the object is active, and each time its timer
 * runs out it spawns a pooled bonus at the fox's position.
 */
using UnityEngine;
using DG.Tweening;

namespace Pooyan
{
    public class PooyanBonusFox : MonoBehaviour
    {
        private float moveSpeed = 100;
        /// <summary>
        /// Seconds until the next drop. It starts at 4, is refilled with a random 2 to 4 s after
        /// each drop, and is not reset by Init or Hide.
        /// </summary>
        private float bonusTimer = 4f;
        private Tweener tweener;
        private Coroutine coroutineMove;

        public void Init()
        {
            GameObjectExtension.SetActiveFast(gameObject, true);

            GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
            transform.localPosition = new Vector3(PooyanGameController.instance.XPositionLeft, PooyanGameController.instance.YPositionUp, 0f);
            coroutineMove = StartCoroutine(Move());
        }

        public void Hide()
        {
            if (coroutineMove != null)
            {
                StopCoroutine(coroutineMove);
            }

            if (tweener != null)
            {
                tweener.Kill();
            }

            GameObjectExtension.SetActiveFast(gameObject, false);
        }

        System.Collections.IEnumerator Move()
        {
            float tartgetX = PooyanGameController.instance.XBalloonPositions[3];

            while (true)
            {
                float distance = Mathf.Abs(transform.localPosition.x - tartgetX);

                tweener = transform.DOLocalMoveX(tartgetX, distance / moveSpeed);
                tweener.SetEase(Ease.Linear);

                yield return tweener.WaitForCompletion();

                // tartgetX only holds values copied from XBalloonPositions[3] or XFoxPositions[0],
                // so this check picks the other one as the next target.
                if (tartgetX == PooyanGameController.instance.XBalloonPositions[3])
                {
                    tartgetX = PooyanGameController.instance.XFoxPositions[0];
                    GetComponent<Transform>().localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    tartgetX = PooyanGameController.instance.XBalloonPositions[3];
                    GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
                }
            }
        }

        private void Update()
        {
            bonusTimer = bonusTimer - Time.deltaTime;

            if (bonusTimer < 0f)
            {
                bonusTimer = Random.Range(2f, 4f);
                GameObject bonusItem = ObjectPool.instance.GetItem("PooyanGame/Bonus");
                bonusItem.GetComponent<PooyanBonus>().Init(transform.position);
            }
        }
    }
}
