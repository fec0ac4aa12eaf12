/*
 * Drives a bell-timer panel whose week, hour and minute selectors respond only in manual mode.
 * Each selector button advances its own index and redraws from timeSpriteList or the localized
 * week keys. Cancel resets to week 5, hour 0, minute 0, and confirm checks for week 3, hour 4,
 * minute 3. A wrong confirm, or any selector press in auto mode, goes through PlayWrongTween,
 * which sets the isChecking lock that every handler tests first. On disable the current indices
 * are published as a BellMessage, which BellBox mirrors.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Bell : MonoBehaviour
{
    #region Field

    public Image redLightImage;

    public Button toggleBtn, cancelBtn, affirmBtn, weekBtn, hourBtn, minuteBtn;

    public Text modelText, weekText, toggleBtnText, toggleBtnText2, 
                cancelBtnText, affirmBtnText, weekBtnText, hourBtnText, 
                minuteBtnText, redLightText, greenLightText;
    public Image hourUnitImage, hourDecadeImage, minuteImage;
    public List<Sprite> timeSpriteList = new List<Sprite>();

    /// <summary>
    /// Index into weekNameList, range 0..6. It starts at 5 to match the week key that cancel
    /// restores.
    /// </summary>
    private int weekIndex = 5;
    /// <summary>
    /// Hour step 0..5, drawn by CheckHour across two images. Minute step 0..5 indexes
    /// timeSpriteList directly.
    /// </summary>
    private int hourIndex;
    private int minuteIndex;
    /// <summary>
    /// While true, which is the start state, every selector, cancel and confirm press is rejected
    /// through PlayWrongTween. Only the toggle button flips it.
    /// </summary>
    private bool isAutoModel = true;
    /// <summary>
    /// Input lock shared by all six handlers. It is set while the error flash runs, and after a
    /// correct confirm it stays set, since nothing in this class clears it on that path.
    /// </summary>
    private bool isChecking;
    /// <summary>
    /// Localized text keys, one per week index; weekIndex selects the entry.
    /// </summary>
    private List<string> weekNameList = new List<string> { "100003_game_10", "100003_game_12", "100003_game_13", "100003_game_14", "100003_game_15",
        "100003_game_16", "100003_game_17" };

    #endregion

    #region Callback

    private void Start()
    {
        toggleBtn.onClick.AddListener(() =>
        {
            // Toggling is blocked while the lock is held, so the mode cannot change mid-flash or
            // after success.
            if (isChecking)
            {
                return;
            }

            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback");
            isAutoModel = !isAutoModel;
            modelText.text = isAutoModel ? I18NManager.instance.GetText("100003_game_5") : I18NManager.instance.GetText("100003_game_6");
        });

        cancelBtn.onClick.AddListener(() =>
        {
            if (isChecking)
            {
                return;
            }

            if (isAutoModel)
            {
                PlayWrongTween();
                return;
            }

            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback");
            // Resets display and indices together. weekNameList[5] is the same key as the text set
            // here, so the shown week and weekIndex stay in step.
            hourUnitImage.sprite = timeSpriteList[0];
            hourDecadeImage.sprite = timeSpriteList[0];
            minuteImage.sprite = timeSpriteList[0];
            weekText.text = I18NManager.instance.GetText("100003_game_16");
            weekIndex = 5;
            hourIndex = 0;
            minuteIndex = 0;
        });

        affirmBtn.onClick.AddListener(async () =>
        {
            if (isChecking)
            {
                return;
            }

            if (isAutoModel)
            {
                PlayWrongTween();
                return;
            }

            // From the default (week 5, hour 0, minute 0) this takes 5 week presses (6, 0, 1, 2,
            // 3), 4 hour presses and 3 minute presses.
            if (hourIndex == 4 && minuteIndex == 3 && weekIndex == 3)
            {
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback");
                // Locks input before the first await, so further presses cannot start this
                // sequence a second time.
                isChecking = true;
                redLightImage.enabled = false;

                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback001");
                QA.taskMan.AddTaskId(300348);
                // From here the steps run in a fixed order: exit off, pause, bell sound, hide
                // pages, pause, awaited tip, then the G6_1 event.
                QA.interfaceUIMan.SetExitState(false);
                await UniTask.Delay(TimeSpan.FromSeconds(1));

                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Class bell");
                QA.interfaceUIMan.HideAllPage(null);
                await UniTask.Delay(TimeSpan.FromSeconds(1.2));

                await QA.dialogUI.AsyncShowTip("100003_common_69");
                GameController.manager.eventTriggerController.HandleEventWithId("G6_1");
            }
            else
            {
                PlayWrongTween();
            }
        });

        weekBtn.onClick.AddListener(() =>
        {
            if (isChecking)
            {
                return;
            }

            if (isAutoModel)
            {
                PlayWrongTween();
                return;
            }

            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback");
            CheckWeek();
        });

        hourBtn.onClick.AddListener(() =>
        {
            if (isChecking)
            {
                return;
            }

            if (isAutoModel)
            {
                PlayWrongTween();
                return;
            }

            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback");
            CheckHour();
        });

        minuteBtn.onClick.AddListener(() =>
        {
            if (isChecking)
            {
                return;
            }

            if (isAutoModel)
            {
                PlayWrongTween();
                return;
            }

            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ring button feedback");
            CheckMinute();
        });
    }

    #endregion

    #region Function

    private void PlayWrongTween()
    {
        // Sets the lock before the flash and relies on the completion callback to clear it. The
        // inner action hides the red light and re-enables it 0.1 s later.
        isChecking = true;
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Class bell error");
        Util.LoopExecuteWithSeconds(0.3f, 3, () =>
        {
            redLightImage.enabled = false;
            Util.DelayExecuteWithSecond(0.1f, () =>
            {
                redLightImage.enabled = true;
            });
        }, () =>
        {
            isChecking = false;
        });
    }

    /// <summary>
    /// Advances the hour step, wrapping 5 to 0. Each step sets only the images it changes, so steps
    /// 1 and 2 keep the decade sprite that step 0 set. This relies on the step only ever advancing
    /// by one or being reset by cancel. timeSpriteList needs at least nine entries because index 8
    /// is used.
    /// </summary>
    public void CheckHour()
    {   
        hourIndex++;
        if (hourIndex > 5)
        {
            hourIndex = 0;
        }

        switch (hourIndex)
        {
            case 0:
                hourUnitImage.sprite = timeSpriteList[0];
                hourDecadeImage.sprite = timeSpriteList[0];
                break;
            case 1:
                hourUnitImage.sprite = timeSpriteList[4];
                break;
            case 2:
                hourUnitImage.sprite = timeSpriteList[8];
                break;
            case 3:
                hourDecadeImage.sprite = timeSpriteList[1];
                hourUnitImage.sprite = timeSpriteList[2];
                break;
            case 4:
                hourDecadeImage.sprite = timeSpriteList[1];
                hourUnitImage.sprite = timeSpriteList[6];
                break;
            case 5:
                hourDecadeImage.sprite = timeSpriteList[2];
                hourUnitImage.sprite = timeSpriteList[0];
                break;
        }
    }

    public void CheckMinute()
    {
        // Wraps 5 to 0 and uses the step itself as the sprite index, so minute step 3 shows
        // timeSpriteList[3].
        minuteIndex++;
        if (minuteIndex > 5)
        {
            minuteIndex = 0;
        }

        minuteImage.sprite = timeSpriteList[minuteIndex];
    }

    public void CheckWeek()
    {
        // Wraps 6 to 0, matching the seven entries of weekNameList.
        weekIndex++;
        if (weekIndex > 6)
        {
            weekIndex = 0;
        }

        weekText.text = I18NManager.instance.GetText(weekNameList[weekIndex]);
    }

    #endregion

    #region Life cycle

    private void OnDisable()
    {
        // Publishing on disable hands the final setting to BellBox, which redraws its own display
        // from these three indices.
        QA.msgHub.Publish<BellMessage>(new BellMessage(weekIndex, hourIndex, minuteIndex));
    }

    #endregion
}
