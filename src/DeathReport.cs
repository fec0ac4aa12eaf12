/*
 * On enable, reads the shared phone-shadow state under the key marriageMobile and shows the shadow
 * instead of the phone. Once a base UI layer is found for this transform, it hooks Escape, the
 * right mouse button and the Action2 control to CloseUI.
 */
using TinyMessenger;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 讣告
/// </summary>
public class DeathReport : MonoBehaviour
{
    public GameObject mobile;  //手机
    public GameObject shadow;  //阴影

    //是否提醒提交信息 用于反复提交的提示
    private bool isTip;
    MobileShadowMidMsgInfo mobileShadowInfo;

    private KeystrokeLayer layer;

    void OnEnable()
    {
        mobileShadowInfo = DataUtil.GetMidMsgInfo<MobileShadowMidMsgInfo>("marriageMobile");

        mobile.SetActiveFast(false);
        shadow.SetActiveFast(true);

        //加UI驱动
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer?.RegisterKey(KeyCode.Escape, CloseUI);
            layer?.RegisterMouse(1, CloseUI);
            layer?.RegisterHandle(InControl.InputControlType.Action2, (inputControl) =>
            {
                CloseUI();
            });
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }

    private void CloseUI()
    {
        // If the death phone has been placed and the warning not yet shown, the first close only
        // shows a tip. The next close hides the page and adds tool 1200087; without the phone, the
        // page closes at once.
        if (!isTip && mobileShadowInfo.hasDeathMobile)
        {
            QA.dialogUI.ShowTip("100005_common_31");
            isTip = true;
        }
        else
        {
            QA.interfaceUIMan.HidePage("ChapterThreeDeathreport");
            DataUtil.AddTool(1200087);
        }
    }
}
