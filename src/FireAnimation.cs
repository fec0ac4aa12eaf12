/*
 * Plays a short sprite flipbook on the image each time the object is enabled: fires[0] is shown,
 * then the sprite advances every 0.08 s until fires[2] is reached, after which the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireAnimation : MonoBehaviour
{

    private float waitTime = 0.08f;
    public List<Sprite> fires;
    public Image selfImage;

    private int currentIndex = 0;

    private void OnEnable()
    {
        currentIndex = 0;
        selfImage.sprite = fires[currentIndex];
        StartCoroutine(ChangeSprite());
    }

    IEnumerator ChangeSprite()
     {
         while (true)
         {
             yield return new WaitForSeconds(waitTime);
             currentIndex++;

            // The sprite moves to index 1 at 0.08 s and index 2 at 0.16 s. At 0.24 s the index
            // becomes 3 and the loop exits, so only the first three sprites are ever shown.
            if (currentIndex > 2)
            {
                yield break;
            }
            selfImage.sprite = fires[currentIndex];
         }
     }


}
