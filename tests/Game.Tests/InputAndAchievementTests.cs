/*
 * Tests on the PageTest fixture check three GameController behaviours: the input mode switching
 * between console and standalone, the post-processing effects a room volume gets from the graphics
 * level, and reading back an unlocked achievement. Objects built through New are destroyed by the
 * fixture after each test.
 */
using InControl;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

// The input mode, the room's post-processing and the achievements, on the example's GameController.
public class InputAndAchievementTests : PageTest
{
    [Fact]
    public void AGamepadButtonSwitchesToConsoleAndAKeyboardKeyBackToStandalone()
    {
        // A virtual gamepad whose Action1 press should put the controller into console mode.
        var pad = new InputDevice("Gamepad");
        InputManager.AttachDevice(pad);
        // The puppet theater's gamepad hint, whose selector is hidden.
        TheaterHandleSelect hint = New("Hint").AddComponent<TheaterHandleSelect>();
        (hint.handleSelectUI, hint.posBtn) = (New("Selector").AddComponent<HandleSelectUI>(), New("Button").AddComponent<Image>());
        hint.handleSelectUI.gameObject.SetActive(false);
        // The finally block releases W and detaches the pad even when an assert fails, so no later
        // test sees held input.
        try
        {
            pad.GetControl(InputControlType.Action1).SetValue(1f);
            Run(0.1f);
            Assert.Equal(OperatingMode.Console, gc.operatingMode);
            Assert.False(hint.posBtn.gameObject.activeSelf);
            // Once the selector shows and a frame runs, the button hint is expected to show too.
            hint.handleSelectUI.gameObject.SetActive(true);
            Run(0.1f);
            Assert.True(hint.posBtn.gameObject.activeSelf);
            // The pad button is released before W goes down, so the next frames see only keyboard
            // input.
            pad.GetControl(InputControlType.Action1).SetValue(0f);
            Input.SetKey(KeyCode.W, true);
            Run(0.1f);
            Assert.Equal(OperatingMode.Standalone, gc.operatingMode);
        }
        finally
        {
            Input.SetKey(KeyCode.W, false);
            InputManager.DetachDevice(pad);
        }
    }

    [Fact]
    public void ARoomWithTheSceneProfileGetsTheEffectsOfTheGraphicsLevel()
    {
        (GameObject.Find("Main Camera") ?? New("Main Camera")).AddComponent<PostProcessLayer>(); // a booted game's room may have left its camera
        GameObject room = New("PostProcess");
        PostProcessVolume volume = room.AddComponent<PostProcessVolume>();
        // The level is set before Init; at level 1, vignette and depth of field should be on and
        // bloom and motion blur off.
        gc.settingInfo.graphicsLevel = 1;
        room.AddComponent<AddPostProcessVolume>().Init();
        PostProcessProfile profile = volume.profile;
        Assert.True(profile.GetSetting<Vignette>().active && profile.GetSetting<DepthOfField>().active);
        Assert.False(profile.GetSetting<Bloom>().active || profile.GetSetting<MotionBlur>().active);
    }

    [Fact] // achievements
    public void AnUnlockedAchievementReadsBackFromSteam()
    {
        // The achievement starts locked, so the later read reflects the unlock.
        Assert.False(gc.steamAchi.GetAchievement("The Diary"));
        gc.steamAchi.UnlockAchievements("The Diary");
        Assert.True(gc.steamAchi.GetAchievement("The Diary"));
    }
}
