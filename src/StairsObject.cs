/*
 * On click, a ladder covers the scene with the loading UI, hides the player and plays a climb
 * sound. When the sound ends, it shows the player at a marker under this object's parent and hides
 * the loading UI. The position field picks the direction.
 */
using UnityEngine;

public class StairsObject : ClickableObject
{
    public GameObject stairs;

    public int position;

    public override void PointerClickDetailOperation()
    {
        GameController.manager.sceneLoadingUI.Show(() =>
        {
            PlayerControl.instance.Hide();

            // 0 climbs up to UpPos facing -1 and 1 climbs down to DownPos facing 1. Any other
            // value leaves the player hidden and the loading UI shown.
            if (position == 0)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Go up the ladder", false, 1, 0, () =>
                {
                    PlayerControl.instance.Show(transform.parent.Find("UpPos").position, -1);
                    GameController.manager.sceneLoadingUI.Hide();
                });
            }
            else if (position == 1)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Descend the ladder", false, 1, 0, () =>
                {
                    PlayerControl.instance.Show(transform.parent.Find("DownPos").position, 1);
                    GameController.manager.sceneLoadingUI.Hide();
                });
            }
        });
    }
}
