/// <summary>
/// A click runs the base click handling, then unlocks the "The Diary" achievement.
/// </summary>
public class NoteBookAchievement : ClickableObject
{
    public override void PointerClickDetailOperation() {
        base.PointerClickDetailOperation();
        GameController.manager.steamAchi.UnlockAchievements("The Diary");
    }
}
