using NoteBook;
using UnityEngine;

/// <summary>
/// The notebook's copy of the page-curl book: it shows the descriptor at currentPage of its
/// NotebookUI's notePageList on the NotebookUI's page, a spread of two descriptors at a time.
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
        notebook.UpdateArrow(currentPage);
    }
}
