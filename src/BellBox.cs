/*
 * Mirrors the bell panel's setting on a box display and shows or hides the box cover. Start sets
 * default texts and subscribes to BellMessage, redrawing the minute, week and hour images from the
 * indices Bell publishes when it is disabled. OnDestroy drops that subscription. OnEnable hides
 * the cover when task 300382, which BellBoxBuckle records, is present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;

public class BellBox : MonoBehaviour
{
    #region Field

    public Text modelText, weekText;
    public Image hourDecadeImage, hourUnitImage, minuteDecadeImage;
    public List<Sprite> timeSpriteList = new List<Sprite>();
    public GameObject boxClose;

    private List<string> weekNameList = new List<string> { "100003_game_10", "100003_game_12", "100003_game_13", "100003_game_14", "100003_game_15",
        "100003_game_16", "100003_game_17" };
    private TinyMessageSubscriptionToken token;
    #endregion

    #region Callback

    private void Start()
    {
        // These defaults match Bell's starting state: the auto-mode text and weekNameList[5].
        modelText.text = I18NManager.instance.GetText("100003_game_5");
        weekText.text = I18NManager.instance.GetText("100003_game_16");
        // The subscription starts in Start, so this display reflects only messages published after
        // that point.
        token = QA.msgHub.Subscribe<BellMessage>((m) =>
        {
            minuteDecadeImage.sprite = timeSpriteList[m.minuteIndex];
            weekText.text = I18NManager.instance.GetText(weekNameList[m.weekIndex]); 
            // Uses the same hour-step-to-sprite mapping as Bell.CheckHour, so both displays show
            // the same images for a given step.
            switch (m.hourIndex)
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
        });
    }

    private void OnDestroy()
    {
        // Releases the Start subscription so the hub no longer calls into this component's images.
        QA.msgHub.Unsubscribe(token);
    }

    private void OnEnable()
    {
        // Checked on every enable, so the cover follows the task list whenever the box is shown
        // again.
        if (QA.taskMan.HasTaskId(300382))
        {
            boxClose.SetActiveFast(false);
        }
        else
        {
            boxClose.SetActiveFast(true);
        }
    }
    #endregion
}
