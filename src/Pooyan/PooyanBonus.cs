/*
 * Pooled bonus item that falls from a given world position to YPositionDown and pays out when
 * shot. Init rolls a random item type, sets its sprite and starts Drop. A bullet hit runs Destroy,
 * which stops the fall, fades the item out over 0.5 s, awards points by type and returns it to the
 * pool. An item that reaches the bottom goes back to the pool with no points.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Pooyan
{
    public class PooyanBonus : MonoBehaviour
    {
        public Sprite orangeSprite;
        public Sprite pearSprite;
        public Sprite bananaSprite;
        public Sprite cantaloupeSprite;
        public Sprite cashSprite;

        private float speed = 150f;
        private Tweener tweener;
        private Coroutine coroutineDrop;
        private BoxCollider2D boxCollider;
        /// <summary>
        /// Set once per Init by the roll below, and read again in Destroy to choose the payout.
        /// </summary>
        private BonusItemType type;

        void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }

        public void Init(Vector3 position)
        {
            transform.SetParent(PooyanGameController.instance.objPoolTrans, false);
            transform.localScale = Vector3.one;
            transform.position = position;

            // Random.Range with int arguments excludes the upper bound, so 0..75 gives 76 equal
            // outcomes: Cash 1/76, Cantaloupe 5/76, Banana 10/76, Pear 20/76 and Orange 40/76
            // (values 36..75).
            int randomNumber = Random.Range(0, 76);

            if (randomNumber < 1)
            {
                type = BonusItemType.Cash;
            }
            else if (randomNumber < 6)
            {
                type = BonusItemType.Cantaloupe;
            }
            else if (randomNumber < 16)
            {
                type = BonusItemType.Banana;
            }
            else if (randomNumber < 36)
            {
                type = BonusItemType.Pear;
            }
            else
            {
                type = BonusItemType.Orange;
            }

            switch (type)
            {
                case BonusItemType.Orange:
                    GetComponent<Image>().sprite = orangeSprite;
                    break;
                case BonusItemType.Pear:
                    GetComponent<Image>().sprite = pearSprite;
                    break;
                case BonusItemType.Banana:
                    GetComponent<Image>().sprite = bananaSprite;
                    break;
                case BonusItemType.Cantaloupe:
                    GetComponent<Image>().sprite = cantaloupeSprite;
                    break;
                case BonusItemType.Cash:
                    GetComponent<Image>().sprite = cashSprite;
                    break;
            }

            // A reused item may still have its collider off and zero alpha from an earlier
            // Destroy, so both are reset here.
            boxCollider.enabled = true;
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            coroutineDrop = StartCoroutine(Drop());
        }

        System.Collections.IEnumerator Drop()
        {
            if (tweener != null)
            {
                tweener.Kill();
            }

            // Fall time is distance divided by 150 units per second, so an item 300 units above
            // YPositionDown takes 2 s.
            float distance = Mathf.Abs(transform.localPosition.y - PooyanGameController.instance.YPositionDown);
            tweener = transform.DOLocalMoveY(PooyanGameController.instance.YPositionDown, distance / speed);
            tweener.SetEase(Ease.Linear);

            yield return tweener.WaitForCompletion();

            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Bonus");
        }

        System.Collections.IEnumerator Destroy()
        {
            if (coroutineDrop != null)
            {
                StopCoroutine(coroutineDrop);
            }

            if (tweener != null)
            {
                tweener.Kill();
            }

            // Turning the collider off before the fade stops a second bullet from starting another
            // Destroy and paying out twice.
            boxCollider.enabled = false;

            tweener = GetComponent<Image>().DOFade(0f, 0.5f);
            tweener.SetEase(Ease.Linear);

            yield return tweener.WaitForCompletion();

            // Points are awarded only after the fade completes. With the odds above, payouts of
            // 100/200/400/800/2000 average 18000 / 76, about 237 points per item shot.
            switch (type)
            {
                case BonusItemType.Orange:
                    PooyanGameController.instance.GetPoints(100);
                    break;
                case BonusItemType.Pear:
                    PooyanGameController.instance.GetPoints(200);
                    break;
                case BonusItemType.Banana:
                    PooyanGameController.instance.GetPoints(400);
                    break;
                case BonusItemType.Cantaloupe:
                    PooyanGameController.instance.GetPoints(800);
                    break;
                case BonusItemType.Cash:
                    PooyanGameController.instance.GetPoints(2000);
                    break;
            }

            ObjectPool.instance.ReturnToPool(gameObject, "PooyanGame/Bonus");
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanBullet>() != null)
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/SFXCoinRetro01");

                collision.gameObject.GetComponent<PooyanBullet>().Destroy();

                StartCoroutine(Destroy());
            }
        }
    }
}
