/*
 * Animates a Spine bird. A coroutine re-rolls a random idle loop every five seconds, and dialog
 * callbacks switch it to a looping speak animation for three dialog lines, then back to idle. The
 * field idleAnimationIndex holds the current idle number 1 to 3, or 4 while speaking, and that
 * value blocks the timer's calls. The callbacks are subscribed in Start and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Bird309Object : ClickableObject
{
    public SkeletonAnimation birdSkeleton;
    /// <summary>
    /// Starts at 10, outside 1 to 3, so the first roll always sets an idle animation.
    /// </summary>
    private int idleAnimationIndex = 10;

    private void Start()
    {
        QA.dialogUI.startSpeakCallback += StartSpeak;
        QA.dialogUI.stopSpeakCallback += StopSpeak;
        StartCoroutine(BirdAnimationTimer());
    }

    private void StartSpeak(DialogContentInfo info)
    {
        if (info.id == 602755 || info.id == 602760 || info.id == 602763)
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/Zhang Dongsheng's Family Birds Sing");
            ChangeAnimation(true, true);
        }
    }

    private void StopSpeak(DialogContentInfo info)
    {
        if (info.id == 602755 || info.id == 602760 || info.id == 602763)
        {
            ChangeAnimation(false, true);
        }
    }

    /// <summary>
    /// isAuto marks calls from the dialog callbacks, which skip the speaking guard. StopSpeak can
    /// therefore always end the speak loop, because any roll of 1 to 3 differs from 4.
    /// </summary>
    public void ChangeAnimation(bool isSpeak, bool isAuto = false)
    {
        // Index 4 is only set while the speak animation is playing.
        if (idleAnimationIndex == 4 && !isAuto)
        {
            Debug.LogError("正在叭叭");
            return;
        }

        if (isSpeak)
        {
            idleAnimationIndex = 4;
            birdSkeleton.SetAnimation("speak", true);
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so this yields 1, 2 or 3. If the
            // roll matches the current index nothing changes: with idle-2 playing, a roll of 2
            // keeps it.
            int birdAnimationIndex = Mathf.FloorToInt(Random.Range(1, 4));
            if (birdAnimationIndex != idleAnimationIndex)
            {
                idleAnimationIndex = birdAnimationIndex;
                birdSkeleton.SetAnimation("idle-" + idleAnimationIndex, true);
            }
        }
    }

    private IEnumerator BirdAnimationTimer()
    {
        while (true)
        {
            // Every 5 seconds an idle animation may be re-rolled; the call is ignored while the
            // bird is speaking.
            ChangeAnimation(false);
            yield return new WaitForSeconds(5);
        }
    }

    private void OnDestroy()
    {
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.stopSpeakCallback -= StopSpeak;
    }
}
