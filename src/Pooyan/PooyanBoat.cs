/*
 * Boat trigger: when a pooled apple touches it, it plays a sound and calls the apple's GetHit,
 * which explodes the apple and awards that apple's 100 points.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pooyan
{
    public class PooyanBoat : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {

            if (collision.gameObject.GetComponent<PooyanApple>() != null)
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/UpFastmono");

                collision.gameObject.GetComponent<PooyanApple>().GetHit();
            }
        }
    }
}
