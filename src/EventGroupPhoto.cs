/*
 * Shows the upset photo in chapter 100001 and the smiling one in any other chapter, turning the
 * other photo off.
 */
using UnityEngine;

public class EventGroupPhoto : ClickableObject
{
    public GameObject upsetPhoto;
    public GameObject smilePhoto;

    private void Start()
    {
        if (GameController.manager.envInfo.curChapter == 100001)
        {
            upsetPhoto.gameObject.SetActiveFast(true);
            smilePhoto.gameObject.SetActiveFast(false);
        }
        else
        {
            upsetPhoto.gameObject.SetActiveFast(false);
            smilePhoto.gameObject.SetActiveFast(true);
        }
    }
}
