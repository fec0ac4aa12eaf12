using NoteBook;
using UnityEngine;

/// <summary>
/// The notebook's copy of the page-curl book: it shows a spread of two descriptors of its
/// NotebookUI's notePageList, the one at currentPage on the NotebookUI's page (the left one) and
/// the next on the book's second NotebookPage (the right one), which is hidden when there is none.
/// </summary>
public class BookPageCurl : MonoBehaviour
{
    public int currentPage;
    /// <summary>
    /// False while a page is turning; the notebook waits for it before closing or switching tabs.
    /// Pages here change at once, so it stays true.
    /// </summary>
    public bool EnableExit = true;

    public void ResetPages()
    {
        currentPage = 0;
        ShowPage();
    }

    public void ShowPage()
    {
        NotebookUI notebook = GetComponentInParent<NotebookUI>();
        notebook.page.Show(notebook.notebookUIType, notebook.notePageList[currentPage]);
        NotebookPage right = GetComponentsInChildren<NotebookPage>(true)[1];
        right.gameObject.SetActive(currentPage + 1 < notebook.notePageList.Count);
        if (right.gameObject.activeSelf)
        {
            right.Show(notebook.notebookUIType, notebook.notePageList[currentPage + 1]);
        }
        notebook.UpdateArrow(currentPage);
    }
}
