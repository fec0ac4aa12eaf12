/*
 * Forwards apple hits on the helmet collider to the chick and to the apple; other colliders are
 * ignored.
 */
using UnityEngine;

namespace Pooyan
{
    public class PooyanHelmet : MonoBehaviour
    {
        public PooyanChick chick;
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.GetComponent<PooyanApple>() != null)
            {
                chick.GetHelmetHit();
                collision.gameObject.GetComponent<PooyanApple>().GetHit();
            }
        }
    }
}
