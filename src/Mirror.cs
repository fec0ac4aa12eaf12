/*
 * Sets up the mirror scene by giving every Hand on the mirror, and the towel, callbacks that drive
 * the eye images, camera squint effects and section-specific follow-ups. Using the towel closes
 * the eyes and shows a hand. Finishing a wipe opens the eyes and records the current section in
 * the "mirror" message info. In sections 200001 and 200004 it also plays a scare sound and later
 * triggers event B8 or D10. Exit stays blocked while the section's wash-basin task exists without
 * its towel task.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mirror : MonoBehaviour
{
    //镜子上的所有拖拽组件
    public List<Hand> handList = new List<Hand>();

    public Image zchShadow;
    public Image zchHand;
    public Image zcyHand;
    public Image openEyes;
    public Image closeEyes;
    public Image closeEyes2;
    public GameObject schedule;
    public Towel towel;
    public TipUI tipUI;
    private CommonMidMsgInfo<int> mirrorMidMsgInfo;

    private void OnEnable()
    {
        mirrorMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<int>>("mirror");

        zchShadow.gameObject.SetActiveFast(false);
        // The towel is hidden once the mirror key equals the current section, which the wipe
        // callback sets, so it shows only in a section not yet finished here.
        towel.gameObject.SetActiveFast(!(mirrorMidMsgInfo.key == GameController.manager.envInfo.curSection));

        // Exit is allowed if the basin has not been used in this section or the towel already has
        // been. For example, in section 200002 with task 300148 but not 300150, exit is blocked.
        QA.interfaceUIMan.SetExitState(!QA.taskMan.HasTaskId(GetWashBasinTaskId()) || QA.taskMan.HasTaskId(GetTowelTaskId()));
    }

    /// <summary>
    /// Both lookups return 0 outside chapter 100002 or for a section without a case.
    /// </summary>
    private int GetWashBasinTaskId()
    {
        if (GameController.manager.envInfo.curChapter != 100002)
            return 0;
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                return 300132;
            case 200002:
                return 300148;
            case 200004:
                return 300168;
            case 200005:
                return 300187;
            case 200006:
                return 300209;
            default:
                return 0;
        }
    }
    private int GetTowelTaskId()
    {
        if (GameController.manager.envInfo.curChapter != 100002)
            return 0;
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                return 300133;
            case 200002:
                return 300150; 
            case 200004:
                return 300169; 
            case 200005:
                return 300188; 
            case 200006:
                return 300210;
            default:
                return 0;
        }
    }

    private void Start()
    {
        GameController.manager.cameraEffect.PlaySquintEffect(true, 0, 0, 0, 0, 0, 0.5f, null, RalnoVik.CameraType.UI_CAMERA);

        schedule.SetActiveFast(GameController.manager.envInfo.curSection == 200002);

        openEyes.gameObject.SetActiveFast(true);

        for (int i = 0; i < handList.Count; i++)
        {
            // Each hand gets the same callback, which Hand runs after its wipe time is reached and
            // its own squint effect ends.
            handList[i].SetContent(() =>
            {
                openEyes.gameObject.SetActiveFast(true);
                closeEyes.gameObject.SetActiveFast(false);
                closeEyes2.gameObject.SetActiveFast(false);

                Util.DelayExecuteWithSecond(1f, () =>
                {
                    GameController.manager.cameraEffect.PlaySquintEffect(false, 0, 0.75f, 0, 0.75f, 13f, 0.5f, null, RalnoVik.CameraType.UI_CAMERA);
                    // Stored before the section branches, so re-enabling the mirror in this
                    // section keeps the towel hidden.
                    mirrorMidMsgInfo.key = GameController.manager.envInfo.curSection;
                    schedule.GetComponent<Image>().raycastTarget = true;

                    if (GameController.manager.envInfo.curSection == 200001)
                    {
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/terror003", false, 1, 0f);
                        zchShadow.gameObject.SetActiveFast(true);
                        Util.Vibrate(0.8f, 0.3f);

                        // The two nested delays add up to 4.5 seconds between the scare and event
                        // B8.
                        Util.DelayExecuteWithSecond(0.5f, () =>
                        {
                            Util.DelayExecuteWithSecond(4f, () =>
                            {
                                QA.virtualMouseUI.SetFadeState(1, 0);
                                QA.interfaceUIMan.HideAllPage();
                                QA.interfaceUIMan.SetExitState(true);
                                GameController.manager.eventTriggerController.HandleEventWithId("B8");
                            });
                        });
                    }
                    else if (GameController.manager.envInfo.curSection == 200004)
                    {
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/terror003", false, 1, 0f);

                        Util.DelayExecuteWithSecond(2f, () =>
                        {
                            QA.virtualMouseUI.SetFadeState(1, 0);
                            QA.interfaceUIMan.SetExitState(true);
                            QA.interfaceUIMan.HideAllPage();
                            QA.eventTriggerCtrl.HandleEventWithId("D10");
                        });
                    }
                    else
                    {
                        QA.virtualMouseUI.SetFadeState(1, 0);
                        QA.interfaceUIMan.SetExitState(true);
                    }
                });
            });
        }

        towel.SetContent(() =>
        {
            tipUI.gameObject.SetActiveFast(false);
            // While the towel is in use the schedule image stops catching raycasts, and the wipe
            // callback turns it back on.
            schedule.GetComponent<Image>().raycastTarget = false;
            GameController.manager.cameraEffect.PlaySquintEffect(false, 0.64f, 1, 0.65f, 1f, 13f, 0.5f, null, RalnoVik.CameraType.UI_CAMERA);

            if (GameController.manager.envInfo.curSection == 200004)
            {
                zchHand.gameObject.SetActiveFast(true);
                closeEyes2.gameObject.SetActiveFast(true);
                openEyes.gameObject.SetActiveFast(false);
                zchShadow.gameObject.SetActiveFast(true);
            }
            else
            {
                zcyHand.gameObject.SetActiveFast(true);
                closeEyes.gameObject.SetActiveFast(true);
                openEyes.gameObject.SetActiveFast(false);
            }
        });
    }

    /// <summary>
    /// Leaving the mirror closes all interface pages, shows the tip again and sets the virtual
    /// mouse fade back to 0.
    /// </summary>
    private void OnDisable()
    {
        QA.interfaceUIMan.HideAllPage();

        tipUI.gameObject.SetActiveFast(true);
        QA.virtualMouseUI.SetFadeState(0, 0);
    }
}
