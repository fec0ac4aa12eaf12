/*
 * Sets the glass door each time the box is enabled, based on whether task 300342 is recorded. With
 * the task, the door shows open with raycasts and its click target turned off. Without it, the
 * door shows closed and stays clickable.
 */
using UnityEngine; using Cysharp.Threading.Tasks; using UnityEngine.UI; using DG.Tweening;
using InControl;
using TinyMessenger;

public class LostAndFoundBox : MonoBehaviour
{
    public Image glassDoor;

    public Sprite glassDoorCloseSprite;

    public Sprite glassDoorOpenSprite;

    public ClickableUI glassClick;

    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300342))
        {
            glassDoor.sprite = glassDoorOpenSprite;
            glassDoor.raycastTarget = false;
            glassClick.gameObject.SetActiveFast(false);
        }
        else
        {
            glassDoor.sprite = glassDoorCloseSprite;
            glassDoor.raycastTarget = true;
            glassClick.gameObject.SetActiveFast(true);
        }
    }
}
