/*
 * A chapter board that fades its end image in over 0.2 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TheaterChapterBoard : TheaterMoveObject
{
    public int index;
    public Image endImage;
    
    public void ShowEnd()
    {
        endImage.DOFade(1, 0.2f);
    }
}
