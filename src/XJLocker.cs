/*
 * Combination-lock panel driven by XJLockerNumber keys. Each key tick flashes the red light.
 * Holding key 4 long enough to reach three ticks unlocks it: clicks stop, exit is disabled, and
 * task 300421 is added. After a sound and a knob turn, the parent page is hidden. ResetNumber is
 * called on every key release, so the three ticks must come from one continuous hold.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class XJLocker : MonoBehaviour
{
    public GameObject redLight;
    public GameObject greenLight;
    public Transform knobTrans;

    public bool isClickable = true;
    private int numCounter;

    KeystrokeLayer layer;
    private void OnEnable()
    {
        redLight.SetActiveFast(false);
        greenLight.SetActiveFast(true);
        numCounter = 0;
        // The base UI layer may not exist yet on enable, so registration waits until
        // FindBaseUILayer returns non-null.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            layer.RegisterHandle(InControl.InputControlType.Action1, inputControl =>
            {
                QA.virtualMouseUI.ClickMouse(inputControl);
            }, null);
        }, () => KeystrokeManager.FindBaseUILayer(this.transform) != null);
    }

    public void ResetNumber()
    {
        numCounter = 0;
    }

    /// <summary>
    /// Key 4 pressed once gives ticks at 1.5, 3.0 and 4.5 s of holding. The third tick brings
    /// numCounter to 3 and unlocks. Releasing earlier resets the count to 0.
    /// </summary>
    public async void GetNumber(int number)
    {
        Light();
        if (number == 4) numCounter++;
        if (numCounter >= 3)
        {
            // Clearing isClickable ends every running Press loop and makes further key presses
            // return early.
            isClickable = false;
            QA.interfaceUIMan.SetExitState(false);
            await UniTask.Delay(TimeSpan.FromSeconds(1));

            redLight.SetActiveFast(false);
            greenLight.SetActiveFast(true);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/The sound of unlocking");

            QA.taskMan.AddTaskId(300421);

            await knobTrans.DOLocalRotate(new Vector3(0, 0, -90), 0.8f);

            await UniTask.Delay(TimeSpan.FromSeconds(1));

            QA.interfaceUIMan.HidePage(this.transform.parent.name);
        }
    }

    /// <summary>
    /// Flashes red for 0.2 s and then returns to green.
    /// </summary>
    public async void Light()
    {
        redLight.SetActiveFast(true);
        greenLight.SetActiveFast(false);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        redLight.SetActiveFast(false);
        greenLight.SetActiveFast(true);
    }

    /// <summary>
    /// Stops the key sound in case the panel is hidden while a key is still held.
    /// </summary>
    private void OnDisable()
    {
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 5/Key feedback sound");
    }
}
