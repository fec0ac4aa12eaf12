// Stand-in for Book Page Curl's AutoFlip, written from the game's calls; not the asset's code.
// Compiled with the game because it turns the game's BookPageCurl on its GameObject.
using NoteBook;
using UnityEngine;

/// <summary>Turns the book a spread (two of NotebookUI.notePageList) at once, no curl animation; never past either end, as UpdateArrow shows.</summary>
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
        if (page < 0 || page >= GetComponentInParent<NotebookUI>().notePageList.Count)
        {
            return;
        }

        book.currentPage = page;
        book.ShowPage();
    }
}
