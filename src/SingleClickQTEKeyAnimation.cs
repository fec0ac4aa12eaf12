/*
 * Animates a key hint image. The Normal type flips between the normal and check sprites every 0.04
 * seconds in a coroutine started on each enable. The Press type instead switches to the check
 * sprite when Space goes down and back to the normal sprite when it comes up.
 */
using UnityEngine.UI;
using UnityEngine;

public class SingleClickQTEKeyAnimation : MonoBehaviour
{
    public SingleClickKeyAnimationType type;
    public Image keyImage;
    public Sprite normalSprite;
    public Sprite checkSprite;

    private void OnEnable()
    {
        if (type == SingleClickKeyAnimationType.Normal)
        {
            StartCoroutine(PlayNormalAnimation());
        }
    }

    private void Update()
    {
        if (type == SingleClickKeyAnimationType.Press)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                keyImage.sprite = checkSprite;
            }
            else if (Input.GetKeyUp(KeyCode.Space))
            {
                keyImage.sprite = normalSprite;
            }
        }
    }

    private System.Collections.IEnumerator PlayNormalAnimation()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so a lower Time.timeScale slows the flashing.
            yield return new WaitForSeconds(0.04f);
            keyImage.sprite = checkSprite;
            yield return new WaitForSeconds(0.04f);
            keyImage.sprite = normalSprite;
        }
    }
}
