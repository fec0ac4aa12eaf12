/*
 * Shows a bonus pickup as a blinking UI image, gives the chick a camera shot when the chick's
 * trigger stays on it while it is shown, and maps each bonus kind to a score through GetHit.
 * Enabling the object always starts it hidden. Show raises hasItem, turns the image on and starts
 * the blink loop. Hide clears the flag and stops that loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pooyan
{
    public class PooyanBonusItem : MonoBehaviour
    {
        /// <summary>
        /// Cached half-second wait that every blink step reuses, so no new wait object is made per
        /// cycle.
        /// </summary>
        private WaitForSeconds twinkleInterval;
        private Image image;
        private Coroutine coroutine;
        private bool hasItem;
        private BonusItemType type;

        private void OnEnable()
        {
            if (!image)
            {
                image = GetComponent<Image>();
            }

            Hide();
        }

        private void Show(BonusItemType type)
        {
            this.hasItem = true;
            this.image.enabled = true;
            this.type = type;
            // The handle is kept so Hide can stop this exact blink loop; without it the image
            // would keep toggling after the item is gone.
            this.coroutine = StartCoroutine(Twinkle());
        }

        private void Hide()
        {
            this.hasItem = false;
            this.image.enabled = false;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        private IEnumerator Twinkle()
        {
            if (twinkleInterval == null)
            {
                twinkleInterval = new WaitForSeconds(0.5f);
            }
            while (true)
            {
                // Each pass waits 0.5 s, hides, waits 0.5 s and shows again, so one full blink
                // takes a second; the loop ends only when Hide stops it.
                yield return twinkleInterval;
                image.enabled = false;
                yield return twinkleInterval;
                image.enabled = true;

            }
        }

        public void GetHit()
        {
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
                case BonusItemType.Caterpillar:
                    PooyanGameController.instance.GetPoints(10000);
                    break;
                case BonusItemType.Marshmallow:
                    PooyanGameController.instance.GetPoints(20000);
                    break;
                case BonusItemType.Feed:
                    PooyanGameController.instance.GetPoints(4000);
                    break;
                case BonusItemType.Bread:
                    PooyanGameController.instance.GetPoints(8000);
                    break;
                // Milk is the one kind that also changes lives: 80000 points plus three chick HP,
                // then UpdateChickHP refreshes the display.
                case BonusItemType.Milk:
                    PooyanGameController.instance.GetPoints(80000);
                    PooyanGameController.instance.chickHP += 3;
                    PooyanGameController.instance.UpdateChickHP();
                    break;
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            PooyanChick chick = collision.gameObject.GetComponent<PooyanChick>();
            if (chick != null)
            {
                // hasItem gates the pickup, so a chick that rests in the trigger over many frames
                // collects only once per showing.
                if (hasItem)
                {
                    chick.GetCamera();
                    Hide();
                }                
            }
        }

    }
}
