/*
 * A clickable box that, once the search task exists, unlocks an achievement, shows a dialog and
 * swaps itself for the open image, storing that in message info.
 */
using UnityEngine;

/// <summary>
/// 退烧药的盒子
/// </summary>
public class FebrifugeBox : ClickableUI
{
    /// <summary>
    /// 打开的图片
    /// </summary>
    public GameObject openImage;
    /// <summary>
    /// 按钮通用参数类
    /// </summary>
    CommonMidMsgInfo<bool> febrifugeBoxMidMsgInfo;
    void OnEnable()
    {
        febrifugeBoxMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("febrifugeBox");
        // When the box is already opened, the closed box deactivates itself and the open image
        // shows instead.
        this.gameObject.SetActiveFast(!febrifugeBoxMidMsgInfo.key);
        openImage.SetActiveFast(febrifugeBoxMidMsgInfo.key);
    }
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        // Clicks before that task is recorded do nothing beyond the base handling.
        if (QA.taskMan.HasTaskId((int)TaskList.SearchedFebrifugeBox))
        {
            GameController.manager.steamAchi.UnlockAchievements("Ulterior Motives");
            QA.dialogUI.ShowDialog((int)DialogContentID.FebrifugeBoxDialog);
            febrifugeBoxMidMsgInfo.key = true;
            this.gameObject.SetActiveFast(false);
            openImage.SetActiveFast(true);
        }
    }
}
