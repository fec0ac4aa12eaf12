/*
 * Drives a fox that walks in from the right edge to a push position and knocks chicks with a
 * trigger collider. Init resets the position and collider and starts the walk coroutine, and Hide
 * stops it. The collider is enabled only between StartPush and FinishPush. FinishPush also freezes
 * the animator for pushInterval seconds before re-enabling it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
namespace Pooyan
{
    public class PooyanPushFox :MonoBehaviour
    {
        private Animator animator;
        private Tweener tweener;
        private BoxCollider2D boxCollider;
        private Coroutine coroutineMove;
        private float pushInterval = 3f;
        private float moveSpeed = 100f;
        private void Awake()
        {
            animator = GetComponent<Animator>();
            boxCollider = GetComponent<BoxCollider2D>();
        }

        public void Init()
        {
            this.gameObject.SetActiveFast(true);
            // The collider stays off for the walk, so no trigger fires until StartPush turns it
            // on.
            boxCollider.enabled = false;
            transform.localPosition = new Vector3(PooyanGameController.instance.XPositionRight, transform.localPosition.y, 0);
            coroutineMove = StartCoroutine(Move());
        }

        public void Hide()
        {
            if (coroutineMove != null)
            {
                StopCoroutine(coroutineMove);
            }
            this.gameObject.SetActiveFast(false);
        }

        IEnumerator Move()
        {
            animator.enabled = true;
            animator.Play("FoxWalkAnim");
            // Duration is distance over moveSpeed, so a 250-unit walk takes 2.5 s at constant
            // speed.
            float distance = Mathf.Abs((this.transform.localPosition.x - PooyanGameController.instance.XPushPosition));
            tweener = this.transform.DOLocalMoveX(PooyanGameController.instance.XPushPosition, distance / moveSpeed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            animator.Play("FoxPushAnim");
        }

        public void StartPush()
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Access Granted 01");
            boxCollider.enabled = true;
        }

        public void FinishPush()
        {
            boxCollider.enabled = false;
            animator.enabled = false;
            Util.DelayExecuteWithSecond(pushInterval, () => { animator.enabled = true; });
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanChick>() != null)
            {
                collision.gameObject.GetComponent<PooyanChick>().GetHit();
                Transform tr = PooyanGameController.instance.pushFoxRightTrans;
                // A hit chick also hides every child of the right push-fox transform.
                for (int i = 0; i < tr.childCount; i++)
                {
                    tr.GetChild(i).gameObject.SetActiveFast(false);
                }
            }
        }


    }
}
