using UnityEngine;

/// <summary>
/// The diary's copy of the page-curl auto flipper; it turns the DiaryPageCurl on its GameObject.
/// </summary>
public class DiaryAutoFlip : MonoBehaviour
{
    public void FlipRightPage()
    {
        GetComponent<DiaryPageCurl>().Flip(FlipMode.RightToLeft);
    }

    public void FlipLeftPage()
    {
        GetComponent<DiaryPageCurl>().Flip(FlipMode.LeftToRight);
    }
}
