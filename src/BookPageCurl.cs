using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notebook's copy of the page-curl book: bookPages are shown a spread at a time, currentPage
/// on Left and the next one on Right.
/// </summary>
public class BookPageCurl : MonoBehaviour
{
    public Sprite[] bookPages;
    public Image Left;
    public Image Right;
    public int currentPage;
    /// <summary>
    /// False while a page is turning; the notebook waits for it before closing or switching tabs.
    /// Pages here change at once, so it stays true.
    /// </summary>
    public bool EnableExit = true;

    public void ResetPages()
    {
        currentPage = 0;
        Left.sprite = bookPages.Length > 0 ? bookPages[0] : null;
        Right.sprite = bookPages.Length > 1 ? bookPages[1] : null;
    }
}
