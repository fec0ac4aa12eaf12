/*
 * Controls one pooled fox from entry to exit. It walks in from the left edge to an assigned
 * column, spawns its umbrella, and floats vertically while throwing apples. It leaves either by
 * finishing the float or by falling after a camera shot hits it. MoveToTarget starts Float and
 * Throw, Float stops Throw when the float ends, and Drop stops both. Every way out returns the fox
 * to the pool and raises the controller's finished-fox count, so that count covers both escaped
 * and shot-down foxes.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Pooyan
{
    public class PooyanFox : MonoBehaviour
    {
        /// <summary>
        /// Set in Init: Up foxes start at the bottom edge and float up, and Down foxes start at the
        /// top edge and float down.
        /// </summary>
        public FoxType foxType;
        public Sprite floatSprite;
        public Sprite getHitSprite;
        public Sprite dieSprite;
        public Transform umbrellaPositionTrans;
        private Animator animator;
        public float speed;
        private Tweener tweener;
        private bool isSpecial;
        private float targetPosition;
        private float moveSpeed = 160;
        private float dropSpeed = 800f;
        private BoxCollider2D boxCollider;
        private int umbrellaHP;
        private int umbrellaType;
        private Coroutine coroutineFloat;
        private Coroutine coroutineThrow;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            boxCollider = GetComponent<BoxCollider2D>();
        }

        public void Init(int positionIndex, bool isSpecialFox, int foxHP, int foxUmbrellType)
        {
            transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            transform.localScale = Vector3.one;
            float positionY;
            // Even stages outside bonus rounds use rising foxes; odd stages and every bonus round
            // use falling ones.
            if (PooyanGameController.instance.curStage % 2 == 0 && !PooyanGameController.instance.isBonus)
            {
                foxType = FoxType.Up;
                positionY = PooyanGameController.instance.YPositionDown;
            }
            else
            {
                foxType = FoxType.Down;
                positionY = PooyanGameController.instance.YPositionUp;
            }
            float positionX = PooyanGameController.instance.XPositionLeft;
            transform.localPosition = new Vector3(positionX, positionY);

            this.isSpecial = isSpecialFox;
            this.speed = PooyanGameController.instance.foxSpeed;
            if (this.isSpecial)
            {
                // Special foxes float 30% faster, so foxSpeed 100 becomes 130, and get a pink
                // tint; others have their tint reset to white because the object is reused.
                this.speed *= 1.3f;
                GetComponent<Image>().color = new Color(1,0.8f,0.8f,1);
            }
            else
            {
                GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }


            this.umbrellaHP = foxHP;
            this.umbrellaType = foxUmbrellType;

            targetPosition = PooyanGameController.instance.XFoxPositions[positionIndex];
            // The collider stays off while the fox walks in, so shots cannot hit it until it has
            // begun to float.
            boxCollider.enabled = false;
            StartCoroutine(MoveToTarget());
        }

        private IEnumerator MoveToTarget()
        {
            animator.enabled = true;
            animator.Play("FoxWalkAnim");

            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.x - targetPosition);
            // Walk time is distance over 160; for example, 320 units takes 2 s.
            tweener = transform.DOLocalMoveX(targetPosition, moveDistance / this.moveSpeed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            coroutineFloat = StartCoroutine(Float());
            coroutineThrow = StartCoroutine(Throw());
        }

        private IEnumerator Float()
        {
            // Moving to the first sibling draws the fox behind the other children of the pool
            // transform.
            transform.SetAsFirstSibling();
            // The umbrella receives this fox plus the HP and type passed to Init.
            ObjectPool.instance.GetItem("PooyanGame/Umbrella").GetComponent<PooyanUmbrella>().Init(umbrellaPositionTrans.position, this, umbrellaHP, umbrellaType);

            animator.enabled = false;
            GetComponent<Image>().sprite = floatSprite;

            float targetPosition = 0;
            if (foxType == FoxType.Up)
            {
                targetPosition = PooyanGameController.instance.YPositionUp;
            }
            else if (foxType == FoxType.Down)
            {
                targetPosition = PooyanGameController.instance.YPositionDown;
            }

            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.y - targetPosition);
            tweener = transform.DOLocalMoveY(targetPosition, moveDistance / this.speed).SetEase(Ease.Linear);
            // WaitForPosition waits until the tween has run 0.1 s, and only then does the collider
            // turn on.
            yield return tweener.WaitForPosition(0.1f);
            boxCollider.enabled = true;
            yield return tweener.WaitForCompletion();

            // Reaching the end of the float stops apple throwing before the fox leaves.
            if (coroutineThrow != null)
            {
                StopCoroutine(coroutineThrow);
            }

            if (foxType == FoxType.Up)
            {
                ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Fox");

                PooyanGameController.instance.curFinishedFoxCount++;
                PooyanGameController.instance.UpdateFoxCount();

                // A rising fox that reaches the top sets the rock moving.
                PooyanGameController.instance.rock.Move();
            }
            else if (foxType == FoxType.Down)
            {
                animator.enabled = true;
                animator.Play("FoxWalkAnim");

                moveDistance = Mathf.Abs(transform.localPosition.x - PooyanGameController.instance.XPositionRight);
                // A falling fox walks off to the right edge at the same 160 units per second
                // before it is pooled.
                tweener = transform.DOLocalMoveX(PooyanGameController.instance.XPositionRight, moveDistance / this.moveSpeed).SetEase(Ease.Linear);
                yield return tweener.WaitForCompletion();
               
                ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Fox");

                PooyanGameController.instance.curFinishedFoxCount++;
                PooyanGameController.instance.UpdateFoxCount();
                if (!PooyanGameController.instance.isBonus)
                {
                    Transform PooyanPushFoxPool = PooyanGameController.instance.pushFoxRightTrans;
                    // Outside bonus rounds, this activates the first inactive pusher fox under
                    // pushFoxRightTrans; if none is free, nothing is spawned.
                    for (int i = 0; i < PooyanPushFoxPool.childCount; i++)
                    {
                        if (!PooyanPushFoxPool.GetChild(i).gameObject.activeSelf)
                        {
                            PooyanPushFoxPool.GetChild(i).gameObject.GetComponent<PooyanPushFox>().Init();
                            break;
                        }
                    }
                }
            }
        }

        private IEnumerator Throw()
        {
            while (true)
            {
                // Once per second an integer from 0 to 99 is drawn, and the fox throws when it is
                // below the stage's apple value, so apple 30 gives about a 30% chance each second.
                yield return new WaitForSeconds(1);
                int value = UnityEngine.Random.Range(0, 100);
                if (value < PooyanGameController.instance.curStageInfo.apple)
                {
                    //扔苹果
                    ObjectPool.instance.GetItem("PooyanGame/Apple").GetComponent<PooyanApple>().Init(transform.position);
                }
            }
        }

        private IEnumerator Drop()
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Beep Electronic 18");
            // Stopping Float and Throw first keeps the float path from also pooling or counting
            // this fox.
            if (coroutineFloat != null)
            {
                StopCoroutine(coroutineFloat);
            }
            if (coroutineThrow != null)
            {
                StopCoroutine(coroutineThrow);
            }

            animator.enabled = false;
            boxCollider.enabled = false;
            GetComponent<Image>().sprite = getHitSprite;
            float targetPosition = PooyanGameController.instance.YPositionDown;

            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.y - targetPosition);
            // Falls at 800 units per second, then shows the die sprite for one second before it is
            // pooled.
            tweener = transform.DOLocalMoveY(targetPosition, moveDistance / this.dropSpeed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            GetComponent<Image>().sprite = dieSprite;
            yield return new WaitForSeconds(1f);
            ObjectPool.instance.ReturnToPool(this.gameObject, "PooyanGame/Fox");

            PooyanGameController.instance.curFinishedFoxCount++;
            PooyanGameController.instance.UpdateFoxCount();
        }

        public void GetHit()
        {
            // Coroutines cannot start on an inactive object, so a fox that is already pooled
            // ignores the hit.
            if (this.gameObject.activeSelf)
            {
                StartCoroutine(Drop());
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanBullet>() != null)
            {
                // A normal bullet does not hurt the fox; it is turned into a falling bullet.
                collision.gameObject.GetComponent<PooyanBullet>().Bounce();
                
            }
            else if(collision.gameObject.GetComponent<PooyanCamera>() != null)
            {
                // point grows by 200 per fox before it is awarded, so one camera shot that hits
                // three foxes scores 200, 400 and 600.
                collision.gameObject.GetComponent<PooyanCamera>().point += 200;
                PooyanGameController.instance.GetPoints(collision.gameObject.GetComponent<PooyanCamera>().point);

                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Counter Going Down 2");
                GetHit();
            }
        }
    }
}
