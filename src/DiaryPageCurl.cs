using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The diary's copy of the page-curl book: bookPages are shown a spread at a time, currentPage on
/// LeftNext and the next one on RightNext; DiaryAutoFlip turns them.
/// </summary>
public class DiaryPageCurl : MonoBehaviour
{
    public Sprite[] bookPages;
    public Image LeftNext;
    public Image RightNext;
    public int currentPage;

    /// <summary>
    /// RightToLeft turns forward one spread, LeftToRight back; there is no turn past either end.
    /// </summary>
    public void Flip(FlipMode mode)
    {
        int page = mode == FlipMode.RightToLeft ? currentPage + 2 : currentPage - 2;
        if (page < 0 || page >= bookPages.Length)
        {
            return;
        }

        currentPage = page;
        LeftNext.sprite = bookPages[page];
        RightNext.sprite = page + 1 < bookPages.Length ? bookPages[page + 1] : null;
    }
}
