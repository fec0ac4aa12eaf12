/*
 * Handles a click on the blood image. It plays a sound, shows the crack and key objects and
 * records task 300565. It then stops the image taking raycasts so it cannot be clicked again, and
 * calls the optional callback stored by SetContent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChorusBlood : ClickableUI
{
    #region Field

    public Image bloodImage;
    public GameObject crackObj, keyObj;

    private Util.NoneParamFunction callback;
    #endregion

    #region Callback

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/tear off");
        crackObj.SetActiveFast(true);
        keyObj.SetActiveFast(true);
        QA.taskMan.AddTaskId(300565);
        bloodImage.raycastTarget = false;
        callback?.Invoke();
    }
    #endregion

    #region Function

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

    #endregion
}
