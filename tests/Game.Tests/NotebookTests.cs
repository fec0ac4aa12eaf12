using System;
using NoteBook;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class NotebookTests : IDisposable
{
    // The booted game goes with the test, so no later test meets its player.
    public void Dispose() => TestGame.DestroyAll();

    private static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineLoop.Frame(1f / 30f);
        Input.SetKey(key, false);
        EngineLoop.Frame(1f / 30f);
    }

    private static void Click(Component c)
    {
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        EngineLoop.Frame(1f / 30f);
    }

    private static string Shown(GameObject part, string name) => part.activeSelf ? part.transform.Find(name).GetComponent<Text>().text : null;

    [Fact]
    public void TheFirstDialogsTaskOpensTheFirstNoteStoryAndFoxTheNotebookButtonShowsThemAndTheNotesEndTaskOpensTheNext()
    {
        TestGame.BootNewGame();
        using var faults = new Faults();
        UserInfo user = GameController.manager.userInfo;
        Assert.Empty(user.noteDict);

        // The prologue's first dialog gives task 390000, on which the shipped rows open a note, the
        // prologue's story page and a character entry.
        Assert.True(TestGame.ReadDialogsUntil(() => QA.taskMan.HasTaskId(390000), 120f));
        Assert.Equal(new[] { 700001 }, user.noteDict.Keys);
        Assert.False(user.noteDict[700001].isCompleted);
        I18NManager.instance.GetText(user.noteDict[700001].title); // a missing key is a fault
        Assert.Equal(new[] { 710001 }, user.storyDict.Keys);
        Assert.Equal(new[] { 720008 }, user.characterDict.Keys);

        // The tip page that comes next is clicked away; Tab opens the backpack, its notebook button
        // the book on the story tab.
        Assert.True(EngineLoop.RunUntil(() => QA.normalUIMan.GetPage(NormalUIType.TeachingUI)?.gameObject.activeSelf == true, 5f));
        EngineLoop.RunUntil(() => false, 1.5f);
        Press(KeyCode.Mouse0);
        Press(KeyCode.Tab);
        Click(GameUI.instance.toolUI.notebookBtn);
        var notebook = (NotebookUI)QA.normalUIMan.GetPage(NormalUIType.NotebookUI);
        NotebookPage page = notebook.page;
        NotebookPage right = notebook.bookObj.GetComponentsInChildren<NotebookPage>(true)[1];
        Assert.Equal(I18NManager.instance.GetText("story_title_710001"), Shown(page.storyObj, "TitleText"));
        Assert.Equal(I18NManager.instance.GetText("story_710001"), Shown(page.storyObj, "ContentText"));
        Assert.False(right.gameObject.activeSelf);
        Click(notebook.characterButton);
        Assert.Equal(I18NManager.instance.GetText("character_name_fox"), Shown(page.characterObj, "CharacterText"));
        Assert.Equal(I18NManager.instance.GetText("character_text_720008"), Shown(page.characterObj, "ContentText"));
        Click(notebook.noteButton);
        Assert.Equal(I18NManager.instance.GetText("notebook_title_700001"), Shown(page.noteObjList[0], "TitleText"));
        Assert.False(page.noteObjList[1].activeSelf);

        // One spread: neither arrow shows and D turns no page.
        Assert.Single(notebook.notePageList);
        Press(KeyCode.D);
        Assert.Equal(0, notebook.bookObj.GetComponent<BookPageCurl>().currentPage);
        Assert.False(notebook.leftArrowButton.gameObject.activeSelf || notebook.rightArrowButton.gameObject.activeSelf);
        Press(KeyCode.Escape);
        Assert.True(EngineLoop.RunUntil(() => !notebook.gameObject.activeSelf, 1f));

        // A8's task closes it and opens the note it leads to.
        QA.taskMan.AddTaskId(10008);
        Assert.True(user.noteDict[700001].isCompleted);
        Assert.Equal(new[] { 700001, 700002 }, user.noteDict.Keys);
        Assert.False(user.noteDict[700002].isCompleted);

        // B0's finish task opens the second story: the book shows it on the spread's right page.
        QA.taskMan.AddTaskId(390100);
        Click(GameUI.instance.toolUI.notebookBtn);
        Assert.Equal(I18NManager.instance.GetText("story_title_710001"), Shown(page.storyObj, "TitleText"));
        Assert.Equal(I18NManager.instance.GetText("story_title_710002"), Shown(right.storyObj, "TitleText"));
        Assert.Equal(I18NManager.instance.GetText("story_710002"), Shown(right.storyObj, "ContentText"));
        Assert.False(notebook.rightArrowButton.gameObject.activeSelf);
        Assert.Empty(faults);
    }
}
