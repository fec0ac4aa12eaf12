/*
 * Plays a scripted light sequence with DOTween. It disables LightFlicker, drops the intensity to
 * 0, then ramps it to 4.5. Next it runs BigFlicker around 4.5 and then in its low mode around 2.5.
 * The light is toggled four times while ShowGhostMessage is published, then kept off for 5 s.
 * Finally it is restored and LightFlicker is re-enabled. OnEnable starts this only in section
 * 200006 when task 10507 is listed and 10505 is not. BigFlicker loops while isFlicker or
 * isSmallFlicker is set, so those flags end it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Day05F4Light104 : MonoBehaviour
{
    // 光源
    public Light curLight;
    // 光源闪烁脚本
    public LightFlicker lightFlicker;
    // 是否光源闪烁
    private bool isFlicker;
    // 只有餐桌灯闪烁
    private bool isSmallFlicker;
    private float curIntensity = 4.5f;

    private void OnEnable()
    {
        EnvironmentInfo envInfo = GameController.manager.envInfo;
        // 触发过任务10507 且未完成任务10505
        // 通过日期以及任务未执行判断
        if (envInfo.curSection == 200006 &&
            envInfo.curTaskIdList.Contains(10507) && !envInfo.curTaskIdList.Contains(10505))
        {
            // 开始动画
            StartAnimation();
        }
    }

    public void StartAnimation()
    {
        this.lightFlicker.enabled = false;
        this.StartCoroutine("BigFlicker");
        Sequence sequence = DOTween.Sequence();
        sequence.Append(this.curLight.DOIntensity(0f, 0.01f));
        // 持续1s
        sequence.Append(this.curLight.DOIntensity(4.5f, 1f).OnComplete(() => { this.isFlicker = true; this.StartCoroutine("BigFlicker"); })
            .SetEase(Ease.Linear));
        // 保持持续0.1s
        sequence.Append(this.curLight.DOIntensity(4.5f, 0.1f).OnComplete(() =>
        {
            this.isFlicker = false;
            // BigFlicker picks its base intensity only on start, so it is stopped and restarted to
            // switch from 4.5 to 2.5.
            this.StopCoroutine("BigFlicker");
            // BigFlicker restarts at the small level and runs until the final stop below.
            this.isSmallFlicker = true;
            this.StartCoroutine("BigFlicker");
            Util.DelayExecuteWithSecond(0.5f, () =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/zzGYxn");
            });
        }).SetEase(Ease.Linear));
        // 间隔1秒
        sequence.AppendInterval(1f);
        for (int i = 1; i <= 4; ++i)
        {
            // Copy for the closure. Steps 1 to 4 give: off (true,1), on (false,2), off (true,2),
            // on (false,3), since intI/2+1 uses integer division.
            int intI = i;
            // 持续0.1秒  关闭 开启灯光
            sequence.Append(this.curLight.DOIntensity(2.5f, 0.1f).OnComplete(() =>
            {
                this.curLight.enabled = intI % 2 == 0;
                QA.msgHub.Publish(new ShowGhostMessage(intI % 2 == 1, intI / 2 + 1));
            }).SetEase(Ease.Linear));
            // 间隔0.1秒 第4次闪烁结束间隔1秒
            sequence.AppendInterval((float)((i != 4) ? 0.1f : 1f));
        }

        // 持续0.1秒  关闭灯光
        sequence.Append(this.curLight.DOIntensity(2.5f, 0.1f).OnComplete(() =>
        {
            this.curLight.enabled = false;
            // Leaves the light off for the 5 s interval that follows.
            QA.msgHub.Publish(new ShowGhostMessage(true, 3));
        }).SetEase(Ease.Linear));
        // 间隔5秒
        sequence.AppendInterval(5f);
        // 持续0.1秒  灯光强度变回原来的
        sequence.Append(this.curLight.DOIntensity(4.5f, 0.1f).OnComplete(() =>
        {
            // Stopped and flags cleared before LightFlicker is re-enabled; its OnEnable takes the
            // light's current intensity as its base.
            this.StopCoroutine("BigFlicker");
            this.isFlicker = false;
            this.curLight.enabled = true;
            isSmallFlicker = false;
            // 光源闪烁开启
            this.lightFlicker.enabled = true;
        }).SetEase(Ease.Linear));
        sequence.Play();
    }
    
    // 闪烁
    private IEnumerator BigFlicker()
    {
        if (isFlicker)
        {
            curIntensity = 4.5f;
            
        }else if (isSmallFlicker)
        {
            curIntensity = 2.5f;
        }

        while (isFlicker || isSmallFlicker)
        {
            // Each value is held for 0.02 to 0.1 s. Low mode gives 1.35 to 2.0 around 2.5; big
            // mode gives 4.35 to 4.65 around 4.5.
            float time = UnityEngine.Random.Range(0.02f, 0.1f);
            float shift = UnityEngine.Random.Range(-1.15f, -0.5f);
            if (isFlicker)
            {
                shift =UnityEngine.Random.Range(-0.15f, 0.15f);
            }
            this.curLight.intensity = this.curIntensity + shift;
            yield return new WaitForSeconds(time);
        }
    }
}
