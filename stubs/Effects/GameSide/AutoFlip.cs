// Stand-in for Book Page Curl's AutoFlip, written from the game's calls; not the asset's code.
// Compiled with the game because it turns the game's BookPageCurl on its GameObject.
using UnityEngine;

/// <summary>Turns the book one spread at once (no curl animation); there is no turn past either end.</summary>
public class AutoFlip : MonoBehaviour
{
    public void FlipRightPage()
    {
        Turn(2);
    }

    public void FlipLeftPage()
    {
        Turn(-2);
    }

    private void Turn(int step)
    {
        BookPageCurl book = GetComponent<BookPageCurl>();
        int page = book.currentPage + step;
        if (page < 0 || page >= book.bookPages.Length)
        {
            return;
        }

        book.currentPage = page;
        book.Left.sprite = book.bookPages[page];
        book.Right.sprite = page + 1 < book.bookPages.Length ? book.bookPages[page + 1] : null;
    }
}
