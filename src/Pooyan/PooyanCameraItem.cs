/*
 * Runs an endless pickup cycle: the item stays hidden for cameraInterval seconds, then shows and
 * blinks until the chick touches it. That touch gives the chick a camera shot and hides the item
 * again, which restarts the wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pooyan
{
    public class PooyanCameraItem : MonoBehaviour
    {
        private bool hasItem;
        /// <summary>
        /// Created on first use, so the cameraInterval value read then stays in effect for this
        /// object.
        /// </summary>
        private WaitForSeconds wait;
        private WaitForSeconds twinkleInterval;
        private Image image;

        private void OnEnable() {

            if (!image)
            {
                image = GetComponent<Image>();
            }

            Hide();
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            PooyanChick chick = collision.gameObject.GetComponent<PooyanChick>();
            if(chick != null )
            {
                if (hasItem)
                {
                    chick.GetCamera();
                    Hide();
                }                
            }
        }

        private void Show()
        {
            hasItem = true;
            image.enabled = true;
            // Started by name so Hide can stop it with StopCoroutine by the same name.
            StartCoroutine("Twinkle");
        }

        private void Hide()
        {
            hasItem = false;
            image.enabled = false;
            // Hide both stops blinking and schedules the next Show, so the call in OnEnable is
            // what starts the cycle.
            StartCoroutine("WaitForCameraItem");
            StopCoroutine("Twinkle");
        }

        private IEnumerator WaitForCameraItem()
        {
            if(wait == null)
            {
                wait = new WaitForSeconds(PooyanGameController.instance.cameraInterval);
            }
            yield return wait;
            Show();
        }

        private IEnumerator Twinkle()
        {
            if(twinkleInterval == null)
            {
                twinkleInterval = new WaitForSeconds(0.5f);
            }
            while(true)
            {
                yield return twinkleInterval;
                image.enabled = false;
                yield return twinkleInterval;
                image.enabled = true;

            }
        }


    }
}
