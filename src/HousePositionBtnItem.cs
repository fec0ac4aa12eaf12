/*
 * Acts as a map location button: every click fades in its first child's image. A wrong location
 * shows a tip and fades the image back out. The home location runs the registered callback, plays
 * a dialog and then returns control to the player character and camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HousePositionBtnItem : BasePointer
{
    public bool isHome;
    public Util.NoneParamFunction callback;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        Image image = transform.GetChild(0).GetComponent<Image>();
        image.DOFade(1f, 1f);
        if (!isHome)
        {
            QA.dialogUI.ShowTip("100004_common_68", () =>
            {
                image.DOFade(0f, 1f);
            });
        }
        else
        {
            callback?.Invoke();
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/huaqq", false, 1f);
            QA.dialogUI.ShowDialog(500525, () =>
            {
                // Requires a CanvasGroup on the parent. The async steps run in order, so the
                // camera is enabled only after the player is shown.
                transform.parent.GetComponent<CanvasGroup>().DOFade(0f, 1f).OnComplete(async () =>
                {
                    GameObject.Find("Event6ZCYSit").transform.GetChild(0).gameObject.SetActiveFast(false);
                    await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position, 1f, 0f);
                    GameObject.Find("Main Camera").GetComponent<Camera>().GetComponent<CameraControl>().enabled = true;
                    Util.MoveToBackpack(PlayerControl.instance.transform, 1200094, true);
                    await QA.interfaceUIMan.AsyncHideAllPage();
                });
            });
        }
    }

    public void SetCallBack(Util.NoneParamFunction callback)
    {
        // Replaces any earlier callback rather than adding to it.
        this.callback = callback;
    }
}
