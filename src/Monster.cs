/*
 * Moves a Spine-animated monster along the x axis. Move picks a random total time and three to
 * seven legs around the centre point monsterPosList[2], walking each leg at the given speed and
 * idling one to two seconds after it. It then exits to monsterPosList[0] or [1], waiting first if
 * time remains, and calls overCallback. CatchZcy cancels that sequence through the shared token
 * and walks to zhuTransform instead. Footstep events from the animation play sounds whose volume
 * falls with distance from zhuTransform.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Monster : MonoBehaviour
{
    public string idleStr;

    public string walkStr;

    public MonsterFootstep monsterFootstep;
    public SkeletonAnimation animation;

    public Transform zhuTransform;

    public List<Transform> monsterPosList;
    private CancellationTokenSource cts = new CancellationTokenSource();

    private string footstepName;
    private float mosterScale;

    private void Start()
    {
        switch (monsterFootstep)
        {
            case MonsterFootstep.Wy:
                footstepName = "Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome";
                break;
            case MonsterFootstep.Zds:
                footstepName = "Music/6 FootStep/3 ChapterThree/ZYPfootsteps 3/";
                break;
        }

        animation.AnimationState.Event += HandleAnimationEventFinish;
        animation.timeScale = 0.8f;
        // The absolute x scale is kept so that Direction can set facing by sign alone.
        mosterScale = Mathf.Abs(animation.transform.localScale.x);
    }

    private void OnDestroy()
    {
        animation.AnimationState.Event -= HandleAnimationEventFinish;
    }

    public async void Move(float minTime, float maxTime, float speed, Util.NoneParamFunction overCallback)
    {
        try
        {
            float time = UnityEngine.Random.Range(minTime, maxTime);
            var residueTime = time;
            var centerPos = monsterPosList[2].transform.position.x;
            var curMoveToPos = centerPos;
            // Integer Random.Range excludes its upper bound, giving 3 to 7 legs; legs stop early
            // once residueTime has gone negative.
            int cycleCount = UnityEngine.Random.Range(3, 8);
            Transform monsterTransform = transform;
            for (int i = 0; i < cycleCount; i++)
            {
                var curMonsterPosX = monsterTransform.position.x;
                if (residueTime < 0)
                {
                    break;
                }

                var moveFromPos = transform.position.x;
                if (i == 0)
                {
                    // The first leg shifts at most 3 units either side of the centre.
                    curMoveToPos += UnityEngine.Random.Range(-3f, 3f);
                }
                else
                {
                    var radomdistance = UnityEngine.Random.Range(4f, 10f);
                    var radomEnd1 = curMoveToPos - radomdistance;
                    var radomEnd2 = curMoveToPos + radomdistance;
                    // Later legs step 4 to 10 units from the previous target toward whichever side
                    // ends closer to the centre; for example, a target of centre+2 with a step of
                    // 5 gives centre-3 or centre+7, so centre-3 is chosen.
                    curMoveToPos = Mathf.Abs(radomEnd1 - centerPos) < Mathf.Abs(radomEnd2 - centerPos)
                        ? radomEnd1
                        : radomEnd2;
                }

                // Walk time is this leg's distance divided by speed, and it is charged against the
                // remaining time.
                float distance = Mathf.Abs(curMonsterPosX - curMoveToPos);
                float moveTime = distance / speed;
                residueTime -= moveTime;
                Direction(curMoveToPos > moveFromPos);
                animation.SetAnimation(walkStr, true);
                await transform.DOMoveX(curMoveToPos, moveTime).SetEase(Ease.Linear).WithCancellation(cts.Token);
                animation.SetAnimation(idleStr, true);
                float idleTime = UnityEngine.Random.Range(1f, 2f);
                // The idle wait is subtracted from residueTime as well.
                residueTime -= idleTime;
                await UniTask.Delay(TimeSpan.FromSeconds(idleTime), false,
                    PlayerLoopTiming.Update, cts.Token);
            }

            animation.SetAnimation(walkStr, true);
            var rightOrLeft = UnityEngine.Random.Range(0, 2) == 0 ? monsterPosList[0] : monsterPosList[1];
            var finalPosX = rightOrLeft.position.x;
            float finalDistance = Mathf.Abs(transform.position.x - finalPosX);
            float finalTime = finalDistance / speed;
            // Any time left over is waited out before the exit walk, with the walk animation
            // already set; for example, 3 s left and an exit 10 units away at speed 5 gives a 1 s
            // wait, then a 2 s walk.
            if (residueTime - finalTime > 0)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(residueTime - finalTime), false,
                    PlayerLoopTiming.Update, cts.Token);
            }

            Direction(finalPosX > transform.position.x);
            await transform.DOMoveX(finalPosX, finalTime).SetEase(Ease.Linear).WithCancellation(cts.Token);
            animation.SetAnimation(idleStr, true);
            overCallback?.Invoke();
        }
        catch (Exception e)
        {
            // A cancel from CatchZcy ends here, so overCallback is not invoked.
            Debug.LogError("王瑶抓住朱朝阳unitask" + e);
        }
    }

    public void CatchZcy(Util.NoneParamFunction callback)
    {
        cts.Cancel();
        animation.SetAnimation(walkStr, true);
        var finalDistance = Mathf.Abs(zhuTransform.position.x - transform.position.x);
        // The chase runs at a fixed 12 units per second regardless of Move's speed, and the
        // callback runs once the monster reaches zhuTransform's x.
        var time = finalDistance / 12;
        transform.DOMoveX(zhuTransform.position.x, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            animation.SetAnimation(idleStr, true);
            callback?.Invoke();
        });
    }

    private void Direction(bool isRight)
    {
        transform.DOScaleX(isRight ? mosterScale : -mosterScale, 0);
    }

    private void HandleAnimationEventFinish(Spine.TrackEntry trackentry, Spine.Event e)
    {
        float xlimit = 17;
        float distance = Mathf.Abs(Vector2.Distance(new Vector2(transform.position.x, 0),
            new Vector2(zhuTransform.position.x, 0)));
        // Volume falls linearly to zero at 17 units of horizontal distance; for example, 8.5 units
        // away plays at 0.5.
        float value = 1 - distance / xlimit;
        if (value < 0f)
        {
            value = 0;
        }

        if (e.Data.Name == "rsound")
        {
            // Integer Random.Range picks a suffix from 1 to 5, and both foot events play the same
            // way.
            string name = footstepName + UnityEngine.Random.Range(1, 6);
            SoundManager.instance.PlayEffect(name, false, value);
        }
        else if (e.Data.Name == "lsound")
        {
            string name = footstepName + UnityEngine.Random.Range(1, 6);

            SoundManager.instance.PlayEffect(name, false, value);
        }
    }
}
