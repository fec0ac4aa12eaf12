/*
 * Drives the player chick: it moves up and down a rope from a move delta set from outside, fires
 * either a normal bullet or a one-shot camera, wears a helmet that absorbs hits, and loses a life
 * by falling. Update moves it only while canControl is true. Any hit disables control and the
 * collider and runs Drop. Drop then either ends the game when chickHP reaches zero or calls Init
 * to reset position, rope, helmet and attack state for the next life.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pooyan
{
    public class PooyanChick : MonoBehaviour
    {
        /// <summary>
        /// Sprites are indexed by helmetHP, so helmet values 3 down to 0 pick slots 3 to 0 of the
        /// four-entry arrays.
        /// </summary>
        public Sprite[] normalSprites = new Sprite[4];
        public Sprite[] attackSprites = new Sprite[4];
        /// <summary>
        /// Drop uses slot 1 while the helmet still has HP and slot 0 once it is gone.
        /// </summary>
        public Sprite[] dieSprites = new Sprite[2];
        public RectTransform ropeLongRectTrans;
        public Transform ropeShortTrans;
        public float ropeHieghtDistance;
        public float ropePositionDistance;
        public Transform attackPositionTrans;
        public int helmetHP = 3;
        public float attackInterval = 0.5f;
        public bool canAttack = true;
        
        private Rigidbody2D rbody;
        private BoxCollider2D boxCollider;
        private Tweener tweener;
        public float dropSpeed = 800f;
        public GameObject helmet;
        private bool canControl = true;

        private Coroutine coroutineAttack;
        private BulletType bulletType;
        /// <summary>
        /// Countdown shared by both directions, so a move sound plays at most once every 0.3 s
        /// while input is held.
        /// </summary>
        private float moveSoundInterval = 0.3f;
        private float speed;
        private float moveDelta;

        void Awake()
        {
            rbody = GetComponent<Rigidbody2D>();
            boxCollider = GetComponent<BoxCollider2D>();
        }

        public void Init()
        {
            transform.localPosition = PooyanGameController.instance.chickDefaultPosition;
            ropeShortTrans.localPosition = PooyanGameController.instance.ropeDefaultPosition;
            ropeLongRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, PooyanGameController.instance.ropeDefaultHeight);

            canAttack = true;
            helmetHP = 3;
            speed = PooyanGameController.instance.chickSpeed;
            // With helmetHP just reset to 3, this shows the full-helmet sprite.
            GetComponent<Image>().sprite = normalSprites[helmetHP];
            boxCollider.enabled = true;

            canControl = true;
        }

        private void Move(MoveDirection direction)
        {
            // Step size is speed times frame time; for example, speed 200 at 0.02 s per frame
            // moves 4 units.
            float deta = speed * Time.deltaTime;
            moveSoundInterval -= Time.deltaTime;
            if (direction == MoveDirection.Up)
            {
                if (moveSoundInterval < 0)
                {
                    moveSoundInterval = 0.3f;
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/UiClickDown15UP", false, 0.5f, 0, null);
                }

                // A step that would pass ChickPositionUP is skipped whole rather than clamped, so
                // the chick can stop up to one step short of the limit.
                if (transform.localPosition.y + deta > PooyanGameController.instance.ChickPositionUP)
                {
                    return;
                }
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + deta, transform.localPosition.z);
                // Going up shortens the long rope by the same amount and moves the short rope
                // piece with the chick, which keeps the rope attached.
                ropeLongRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ropeLongRectTrans.sizeDelta.y - deta);
                ropeShortTrans.localPosition = new Vector3(ropeShortTrans.localPosition.x, ropeShortTrans.localPosition.y + deta, ropeShortTrans.localPosition.z);
            }
            else if (direction == MoveDirection.Down)
            {
                if (moveSoundInterval < 0)
                {
                    moveSoundInterval = 0.3f;
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/UiClickDown15down", false, 0.5f, 0, null);
                }
                if (transform.localPosition.y - deta < PooyanGameController.instance.ChickPositionDown)
                {
                    return;
                }
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - deta, transform.localPosition.z);
                // Going down lengthens the long rope by the step.
                ropeLongRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ropeLongRectTrans.sizeDelta.y + deta);
                ropeShortTrans.localPosition = new Vector3(ropeShortTrans.localPosition.x, ropeShortTrans.localPosition.y - deta, ropeShortTrans.localPosition.z);
            }
        }

        public void GetCamera()
        {
            // Only the next shot uses the camera; Attack switches back to Normal when it fires
            // one.
            bulletType = BulletType.Camera;
        }

        public void GetHelmetHit()
        {
            helmetHP--;
            // Each helmet hit lowers helmetHP by one. Values 2, 1 and 0 swap sprites, and the
            // fourth hit from full reaches -1 and becomes a real hit.
            if (helmetHP >= 0 && helmetHP < normalSprites.Length)
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/BrightHighermono");
                GetComponent<Image>().sprite = normalSprites[helmetHP];
            }
            if (helmetHP == -1)
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/BrightHighermono", false, 1, 0,
                    ()=> {
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/USBKick 12");
                    }
                );                
                GetHit();
            }
        }

        public void GetHit()
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/DeepZapmono");
            StartCoroutine(Drop());

            // UpdateChickHP runs here at the moment of the hit, and again in Drop after chickHP is
            // lowered.
            PooyanGameController.instance.UpdateChickHP();
        }

        private IEnumerator Attack()
        {
            if (canAttack)
            {
                // canAttack stays false for attackInterval seconds, which limits the fire rate and
                // keeps the attack sprite up.
                canAttack = false;
                GetComponent<Image>().sprite = attackSprites[helmetHP];
                if(bulletType == BulletType.Normal)
                {
                    ObjectPool.instance.GetItem("PooyanGame/Bullet").GetComponent<PooyanBullet>().Init(attackPositionTrans.position);
                }
                else if(bulletType == BulletType.Camera)
                {
                    bulletType = BulletType.Normal;
                    ObjectPool.instance.GetItem("PooyanGame/Camera").GetComponent<PooyanCamera>().Init(attackPositionTrans.position);
                }
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/TapGlidemono");
                yield return new WaitForSeconds(attackInterval);
                canAttack = true;
                GetComponent<Image>().sprite = normalSprites[helmetHP];
            }
        }

        private IEnumerator Drop()
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/AppearFadingmono");
            canControl = false;
            if(coroutineAttack != null)
            {
                // If an attack was mid-wait when stopped, canAttack stays false until Init sets it
                // back.
                StopCoroutine(coroutineAttack);
            }
            // Disabling the collider keeps further trigger hits from starting a second Drop during
            // the fall.
            boxCollider.enabled = false;
            if (helmetHP > 0)
            {
                GetComponent<Image>().sprite = dieSprites[1];
            }
            else
            {
                GetComponent<Image>().sprite = dieSprites[0];
            }
            float targetPosition = PooyanGameController.instance.YPositionDown;
            if (tweener != null)
            {
                tweener.Kill();
            }
            float moveDistance = Mathf.Abs(transform.localPosition.y - targetPosition);
            // Falls at dropSpeed units per second; 400 units at 800 takes 0.5 s.
            tweener = transform.DOLocalMoveY(targetPosition, moveDistance / this.dropSpeed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();

            yield return new WaitForSeconds(0.5f);

            PooyanGameController.instance.chickHP--;
            PooyanGameController.instance.UpdateChickHP();

            // At zero remaining lives the game ends; otherwise Init restores control and position
            // for the next life.
            if (PooyanGameController.instance.chickHP <= 0)
            {
                PooyanGameController.instance.GameOver();
            }
            else
            {
                Init();
            }

        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // An apple is used up by the hit as well; a rock only hurts the chick.
            if (collision.gameObject.GetComponent<PooyanApple>() != null)
            {
                GetHit();
                collision.gameObject.GetComponent<PooyanApple>().GetHit();
            }
            else if (collision.gameObject.GetComponent<PooyanRock>() != null)
            {
                GetHit();
            }
        }
        public void UpdateMoveDelta(float delta)
        {
            moveDelta = delta;
        }

        void Update()
        {
            // Approximately treats a near-zero delta as no input; the sign picks the direction.
            if (canControl && !Mathf.Approximately(moveDelta, 0))
            {
                if (moveDelta > 0)
                {
                    Move(MoveDirection.Up);
                }
                else
                {
                    Move(MoveDirection.Down);
                }
            }
        }

        public void ChickAttack()
        {
            // No firing while falling after a hit.
            if(!canControl)
            {
                return;
            }
            if (canAttack)
            {
                coroutineAttack =  StartCoroutine(Attack());
            }
        }
    }
}
