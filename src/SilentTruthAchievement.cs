/*
 * After the base click handling, unlocks the achievement named "The Silenced Truth" through the
 * steamAchi component.
 */
using UnityEngine;

public class SilentTruthAchievement : ClickableUI
{
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        GameController.manager.steamAchi.UnlockAchievements("The Silenced Truth");
    }
}
