/*
 * Acts as a clickable switch that slides up and then asks ElectricBrake.instance whether the
 * current answer is correct. On success it plays sounds, lights the scene object
 * "ElectricBrakeLight", records that state and adds a task id. On failure it shows fire briefly,
 * slides back and shows a tip. The isTweening flag blocks new clicks until the sequence finishes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ElectricBrakeSwitch : ClickableUI {

    public GameObject fire;
    public Image backgroundImage;

    private bool isTweening;
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // A click is ignored while the flag is set; otherwise the flag is raised and the sequence
        // starts.
        if(isTweening)
        {
            return;
        } else
        {
            isTweening = true;
        }
        gameObject.transform.DOLocalMove(new Vector3(2.8f, 302f, 0), 1).OnComplete(() =>
        {

            if (ElectricBrake.instance.GetAnswer())
            {

                // The follow-up actions run in the completion callback of the success sound, so
                // isTweening is cleared only after that sound ends.
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Power on succeeded", false, 1f, 0f, ()=> {

                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Bulb explosion",false,1,0);

                    GameObject.Find("ElectricBrakeLight").transform.GetChild(0).gameObject.SetActiveFast(true);

                    // Registering the model state records that the light is on, separately from
                    // the object being activated.
                    GameController.manager.envInfo.RegisterModelState("ElectricBrakeLight", true);

                    QA.taskMan.AddTaskId(300503);

                    isTweening = false;
                });

            }
            else
            {

                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Power on failure",false,1,0);

                fire.SetActiveFast(true);

                // The fire stays visible for 0.4 s. The switch then moves back to y 216 over 1 s,
                // and clicks are accepted again only after that move ends.
                Util.DelayExecuteWithSecond(0.4f, ()=> {

                    fire.SetActiveFast(false);

                    gameObject.transform.DOLocalMove(new Vector3(2.8f, 216f, 0), 1).OnComplete(() =>
                    {
                        isTweening = false;
                    });

                    QA.dialogUI.ShowTip("100004_common_195", null);


                });

            }

        });

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            // In Console mode, hovering shows the background at full alpha, and OnPointerExit sets
            // it back to zero.
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1.0f);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }
    }
}
