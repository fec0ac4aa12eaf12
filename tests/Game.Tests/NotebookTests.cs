using System;
using Xunit;

public class NotebookTests : IDisposable
{
    // The booted game goes with the test, so no later test meets its player.
    public void Dispose() => TestGame.DestroyAll();

    [Fact]
    public void TheFirstDialogsTaskOpensTheFirstNoteAndItsEndTaskClosesItAndOpensTheNext()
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

        // A8's task closes it and opens the note it leads to.
        QA.taskMan.AddTaskId(10008);
        Assert.True(user.noteDict[700001].isCompleted);
        Assert.Equal(new[] { 700001, 700002 }, user.noteDict.Keys);
        Assert.False(user.noteDict[700002].isCompleted);
        Assert.Empty(faults);
    }
}
