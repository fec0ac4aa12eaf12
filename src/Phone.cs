/*
 * Drives a public-phone UI. Inserting a card through the slot plays a card and handset animation
 * and sets the phoneCard flag. After that, the keypad keys build a number on the screen and '#'
 * dials it. Start wires every TelephoneKey and the card slot to closures that share numberList,
 * curNumber and the flag, and ShowTextContent keeps curNumber and the screen in step with
 * numberList. Task ids decide whether the automatic dialing runs, which controls show, and whether
 * closing the phone loads another scene.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Phone : MonoBehaviour
{
    public List<TelephoneKey> telephoneKeyList = new List<TelephoneKey>();
    public Text screenText;
    public ICCardSlot cardSlot;
    public Image wireImage;
    public Image voiceTubeImage;
    public Image maskImage;
    public Image ICCardImage;
    public Transform ICCardTarget;
    public GameObject cardUIItem;
    public GameObject handleSelectGroup;

    /// <summary>
    /// key becomes true once a card is fully inserted and is reloaded in each OnEnable. Keypad
    /// input is ignored while it is false.
    /// </summary>
    private CommonMidMsgInfo<bool> phoneMidMsgInfo;

    private string curNumber = "";
    /// <summary>
    /// numberList holds one string per digit pressed. curNumber is rebuilt from it by
    /// ShowTextContent and is what '#' dials.
    /// </summary>
    private List<string> numberList = new List<string>();
    /// <summary>
    /// Indices into telephoneKeyList, pressed in this order by the automatic dialing. Every value
    /// must be below telephoneKeyList.Count, so the largest value, 8, needs at least nine keys.
    /// </summary>
    private int[] zypNum = new int[] { 1, 8, 4, 6, 2, 5, 1, 7, 6, 7, 7 };
    private KeystrokeLayer layer;
    private void OnDisable()
    {
        // All effects stop first, so only the hang-up sound remains. The scene then loads only
        // while task 300433 is present and 11104 is absent.
        SoundManager.instance.StopAllEffect();
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Put down the public phone");
        if (QA.taskMan.HasTaskId(300433) && !QA.taskMan.HasTaskId(11104))
        {
            GameController.manager.sceneLoadingUI.Show(() =>
            {
                QA.sceneLoadMan.LoadScene("301","304");
            });
        }
    }

    private void OnEnable()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Public telephone microphones");
        layer = KeystrokeManager.FindBaseUILayer(transform);
        // Zero-duration fades reset the handset images instantly before the saved card state is
        // applied.
        voiceTubeImage.DOFade(1,0);
        wireImage.DOFade(0,0);
        phoneMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("phoneCard");
        // If the card was inserted on an earlier visit, the card snaps to its target and the
        // handset fades replay without a callback.
        if (phoneMidMsgInfo.key)
        {
            ICCardImage.DOFade(1,0);
            ICCardImage.transform.localPosition = ICCardTarget.transform.localPosition;
            HandleMicrophoneAnim();
        }
        // cardUIItem and handleSelectGroup are shown mutually exclusively, switched by task
        // 300433.
        cardUIItem.SetActiveFast(!QA.taskMan.HasTaskId(300433));
        handleSelectGroup.SetActiveFast(QA.taskMan.HasTaskId(300433));
    }

    private void Start()
    {
        for (int i = 0; i < telephoneKeyList.Count; i++)
        {
            telephoneKeyList[i].SetContent(async(keyNum) =>
            {
                if (!phoneMidMsgInfo.key)
                {
                    return;
                }
                if (keyNum == "#")
                {
                    // Exiting is disabled while the dial tone and call play, and re-enabled only
                    // after the display is reset at the end of this callback.
                    QA.interfaceUIMan.SetExitState(false,layer);
                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/dudu", false,1,0, async () =>
                    {
                        
                        // curNumber holds the digits joined in order, so pressing 1, 1, 0 then '#'
                        // matches "110".
                        switch (curNumber)
                        {
                            case "110":
                                // The first call to a number shows its own dialog and then a busy
                                // line. Once that dialog id is in the finished list, dialog 500854
                                // shows instead.
                                if (!GameController.manager.envInfo.finishedDialogIdList.Contains(500489))
                                {
                                    await QA.dialogUI.AsyncShowDialog(500489);
                                    await SoundManager.instance.AsyncPlayEffect("Music/0 Prologue/busyLine");
                                }
                                else
                                {
                                    await QA.dialogUI.AsyncShowDialog(500854);
                                }
                                break;
                            case "120":
                                if (!GameController.manager.envInfo.finishedDialogIdList.Contains(500491))
                                {
                                    await QA.dialogUI.AsyncShowDialog(500491);
                                    await SoundManager.instance.AsyncPlayEffect("Music/0 Prologue/busyLine");
                                }
                                else
                                {
                                    await QA.dialogUI.AsyncShowDialog(500854);
                                }
                                break;
                            case "119":
                                if (!GameController.manager.envInfo.finishedDialogIdList.Contains(500492))
                                {
                                    await QA.dialogUI.AsyncShowDialog(500492);
                                    await SoundManager.instance.AsyncPlayEffect("Music/0 Prologue/busyLine");
                                }
                                else
                                {
                                    await QA.dialogUI.AsyncShowDialog(500854);
                                }
                                break;
                            case "19900001234":
                                if (!GameController.manager.envInfo.finishedDialogIdList.Contains(500488))
                                {
                                    await QA.dialogUI.AsyncShowDialog(500488);
                                    await SoundManager.instance.AsyncPlayEffect("Music/0 Prologue/busyLine");
                                }
                                else
                                {
                                    await QA.dialogUI.AsyncShowDialog(500854);
                                }
                                // The achievement unlock runs on every dial of this number, in
                                // both branches.
                                GameController.manager.steamAchi.UnlockAchievements("The Secret");
                                break;
                            default:
                                // Any other number, including an empty one, only shows a tip.
                                QA.dialogUI.ShowTip("100004_common_32", null);
                                break;
                        }
                        numberList.Clear();
                        screenText.text = "";
                        QA.interfaceUIMan.SetExitState(true,layer);
                    });
                }
                else if (keyNum == "*")
                {
                    // '*' removes the last digit. On an empty list it only refreshes the display.
                    if (numberList.Count > 0)
                    {
                        numberList.RemoveAt(numberList.Count - 1);
                    }
                    ShowTextContent();
                }
                else
                {
                    numberList.Add(keyNum);
                    ShowTextContent();
                }
            });
        }

        cardSlot.SetContent(() =>
        {
            // The mask blocks input and exiting is disabled for the insert animation.
            maskImage.gameObject.SetActiveFast(true);
            QA.interfaceUIMan.SetExitState(false,layer);
            InsertCardAnim(() =>
            {
                // The automatic dialing runs only while task 11102 is present and 11103 is absent.
                if (QA.taskMan.HasTaskId(11102) && !QA.taskMan.HasTaskId(11103))
                {
                    cardUIItem.SetActiveFast(false);
                    // index is shared by the step closures and advances only in the delayed
                    // release. Each step shows the pressed sprite and plays that digit's sound.
                    // 0.5 s later the step restores the sprite, appends the digit and increments
                    // index.
                    int index = 0;
                    Util.LoopExecuteWithSeconds(0.5f, zypNum.Length, () =>
                    {
                        telephoneKeyList[zypNum[index]].gameObject.GetComponent<Image>().sprite = telephoneKeyList[zypNum[index]].keySpriteList[1];
                        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Phone button" + zypNum[index]);
                        Util.DelayExecuteWithSecond(0.5f, () =>
                        {
                            telephoneKeyList[zypNum[index]].gameObject.GetComponent<Image>().sprite = telephoneKeyList[zypNum[index]].keySpriteList[0];
                            // The appended text is the array value itself, not the key's keyNum.
                            numberList.Add(zypNum[index].ToString());
                            ShowTextContent();
                            index++;
                        });
                    }, () =>
                    {
                        // The second delegate shows dialog 500486. When the dialog closes, it
                        // marks task 300433, removes the mask, shows the handle group, clears the
                        // display and re-enables exiting.
                        QA.dialogUI.ShowDialog(500486, () =>
                        {
                            QA.taskMan.AddTaskId(300433);
                            maskImage.gameObject.SetActiveFast(false);
                            handleSelectGroup.SetActiveFast(true);
                            numberList.Clear();
                            screenText.text = "";
                            QA.interfaceUIMan.SetExitState(true,layer);
                        });
                    });
                }
            });
        });
    }

    /// <summary>
    /// Rebuilds curNumber from scratch on every change. For example, ["1","2"] followed by '*'
    /// leaves ["1"], and the screen shows "1".
    /// </summary>
    private void ShowTextContent()
    {
        curNumber = "";
        for (int i = 0; i < numberList.Count; i++)
        {
            curNumber = curNumber + numberList[i];
        }
        screenText.text = curNumber;
    }

    /// <summary>
    /// Fades the card in over 1 s, then slides it to the target over 1.38 s. It then sets key and
    /// runs the 2 s handset animation, so the callback fires about 4.38 s after insertion.
    /// </summary>
    private void InsertCardAnim(Util.NoneParamFunction callback = null)
    {
        ICCardImage.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
       {
           DOTween.To(() => ICCardImage.transform.localPosition,
                       x => ICCardImage.transform.localPosition = x,
                       ICCardTarget.localPosition, 1.38f).SetEase(Ease.Linear).OnComplete(() =>
                       {
                           // The flag is set only after the card reaches its target, so keys
                           // pressed during the slide are still ignored.
                           phoneMidMsgInfo.key = true;
                           HandleMicrophoneAnim(() =>
                           {
                               callback?.Invoke();
                           });
                       });
       });
    }

    /// <summary>
    /// Fades the voice tube out over 1 s, then fades the wire in over 1 s, then invokes the
    /// callback if one is given.
    /// </summary>
    private void HandleMicrophoneAnim(Util.NoneParamFunction callback = null)
    {
        voiceTubeImage.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            wireImage.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                callback?.Invoke();
            });
        });
    }
}
