/*
 * Runs a timed hiding challenge in which the checkClickQTEUI click test must be kept up while
 * shadows and a boss monster approach in scripted waves. Begin plays the entry cutscene and sets
 * READY. The HideTeachingMessage handler then switches to GAMING and calls Wave, which reads one
 * wave entry, starts its movers and counts their callbacks through MonsterMoveOver until WaveOver
 * moves on. Errors reported by the UI go to SetErrorState, which calls Fail at maxErrorCount, and
 * finishing the last wave calls Success. Begin must run after Start, because Start looks up the
 * camera and effects that Begin uses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;
using LitJson;
using System;
using Cysharp.Threading.Tasks;

public class ToiletGameController : MonoBehaviour
{
    public List<ShadowMonster> shadowList;
    public SpriteRenderer zcySpriteRenderer;
    public Monster wangyaoMonster;
    public Transform cameraPosTransform;
    public List<Transform> shadowPosList;
    public List<Transform> warningPosTransform;

    public float wySpeed = 8f;
    public float shadowSpeed = 5;
    public int maxErrorCount = 10;

    /// <summary>
    /// Number of movers still running in the current wave. Wave sets it, and MonsterMoveOver
    /// decrements it.
    /// </summary>
    private int finishedCount;
    private ToiletGameType gameType;
    /// <summary>
    /// Wave table with eleven entries, each holding a delay range in seconds (minTime, maxTime)
    /// stored as strings, an optional ghost count and an optional boss flag. An entry with both
    /// ghost and boss empty is a pause. Start parses it once.
    /// </summary>
    private string jsonStr = @"[{""minTime"":""7"",""maxTime"":""9"",""ghost"":"""",""boss"":""""},{""minTime"":""4"",""maxTime"":""8"",""ghost"":"""",""boss"":""1""},{""minTime"":""2"",""maxTime"":""2"",""ghost"":"""",""boss"":""""},{""minTime"":""2"",""maxTime"":""4"",""ghost"":""1"",""boss"":""""},{""minTime"":""3"",""maxTime"":""5"",""ghost"":""1"",""boss"":""1""},{""minTime"":""2"",""maxTime"":""2"",""ghost"":"""",""boss"":""1""},{""minTime"":""2"",""maxTime"":""2"",""ghost"":"""",""boss"":""""},{""minTime"":""1"",""maxTime"":""1"",""ghost"":""1"",""boss"":""""},{""minTime"":""1"",""maxTime"":""1"",""ghost"":""2"",""boss"":""""},{""minTime"":""4"",""maxTime"":""6"",""ghost"":""2"",""boss"":""1""},{""minTime"":""3"",""maxTime"":""3"",""ghost"":"""",""boss"":""""}]";
    private JsonData waveJsonList;
    /// <summary>
    /// Index of the current entry in waveJsonList. WaveOver advances it, and play succeeds once it
    /// equals the entry count.
    /// </summary>
    private int waveIndex;

    private bool isSmallSize;
    private CameraControl cameraControl;
    private Camera mainCamera;

    private float doorMaxRotate = 5f;
    private Transform doorTransform;
    private float[] warningPosX = new float[2];
    /// <summary>
    /// Local door rotations. Begin turns the door to [2] first, then to [1].
    /// </summary>
    private List<Quaternion> doorQuaternionList = new List<Quaternion> { new Quaternion(0, 0, 0, 1), new Quaternion(0, 0, -0.2430225f, 0.9700207f), new Quaternion(0, 0, 0.1322564f, 0.9912156f) };

    private CameraFilterPack_NightVisionFX nightVisionFX;
    private CameraFilterPack_Colors_Adjust_ColorRGB colorRGB;
    private TinyMessenger.TinyMessageSubscriptionToken token;
    private TempScript.SkipCanvas skipCanvas;

    void Start()
    {
        skipCanvas = GameController.manager.FindSkipCanvasAndHideButton(TempScript.SkipCanvas.SkipType.ToiletGame);

        // The message only starts play in READY, which Begin sets after its cutscene, so messages
        // that arrive earlier or during play are ignored.
        token = QA.msgHub.Subscribe<HideTeachingMessage>((m) =>
        {
            if(gameType == ToiletGameType.READY)
            {
                gameType = ToiletGameType.GAMING;
                skipCanvas.ShowButton();
                GameController.manager.qteUI.checkClickQTEUI.Show(maxErrorCount);
                // The first wave starts half a second of real time after the message.
                Util.DelayExecuteWithSecondsRealtime(0.5f, () =>
                {
                    Wave();
                });
            }
        });

        GameController.manager.qteUI.checkClickQTEUI.SetEnvironmentEffect((duration) =>
        {
            // Each call flips between binocular sizes 0.5 and 0.57, tweened over the duration the
            // UI passes in.
            isSmallSize = !isSmallSize;
            if (isSmallSize)
            {
                DOTween.To(() => nightVisionFX._Binocular_Size, x => nightVisionFX._Binocular_Size = x, 0.5f, duration).SetEase(Ease.OutExpo);
            }
            else
            {
                DOTween.To(() => nightVisionFX._Binocular_Size, x => nightVisionFX._Binocular_Size = x, 0.57f, duration).SetEase(Ease.OutExpo);
            }
        });

        GameController.manager.qteUI.checkClickQTEUI.SetErrorState((errorCount) =>
        {
            SetErrorState(errorCount);
        });

        doorTransform = GameObject.Find("ShaoNG_wsj(nv)_tieTu1_dunBian_Men_DJ").transform;

        waveJsonList = JsonMapper.ToObject(jsonStr);
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        nightVisionFX = mainCamera.GetComponent<CameraFilterPack_NightVisionFX>();
        colorRGB = mainCamera.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>();

        // The effect starts fully on at size 1, which are the same values Success tweens back to
        // at the end.
        nightVisionFX.OnOff = 1f;
        nightVisionFX._Binocular_Size = 1f;

        warningPosX[0] = warningPosTransform[0].position.x;
        warningPosX[1] = warningPosTransform[1].position.x;

        for (int i = 0; i < shadowList.Count; i++)
        {
            shadowList[i].gameObject.SetActiveFast(false);
            // Every shadow shares the same list of path points.
            shadowList[i].shadowPosList = shadowPosList;
        }

        // A zero-length fade hides the sprite until Begin fades it in.
        zcySpriteRenderer.DOFade(0, 0);

        wangyaoMonster.gameObject.SetActiveFast(false);
    }

    public async void Begin()
    {
        SoundManager.instance.PlayMusic(@"Music/5 Background/Before Wang Yao Chases the Toilet1");

        // Camera control stays off for the scripted camera move and is only turned back on in
        // Success. Fail leaves it off and reloads the scene.
        cameraControl = mainCamera.GetComponent<CameraControl>();
        cameraControl.enabled = false;
        DOTween.To(() => nightVisionFX.OnOff, x => nightVisionFX.OnOff = x, 0.1f, 2f).SetEase(Ease.Linear);
        DOTween.To(() => nightVisionFX._Binocular_Size, x => nightVisionFX._Binocular_Size = x, 0.574f, 2f).SetEase(Ease.Linear);
        mainCamera.transform.DOMove(cameraPosTransform.position, 2f).SetEase(Ease.Linear);

        SoundManager.instance.PlayEffect(@"Music/2 ChapterTwo/Section 2/Toilet door");
        doorTransform.DOLocalRotateQuaternion(doorQuaternionList[2], 0.1f).SetEase(Ease.Linear);
        // The 2.2-second wait covers the 2-second camera move and effect tweens, while the door
        // swings to pose [2] in 0.1 seconds.
        await UniTask.Delay(TimeSpan.FromSeconds(2.2f));

        PlayerControl.instance.Hide();
        zcySpriteRenderer.DOFade(1, 0.3f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(0.3f));

        SoundManager.instance.PlayEffect(@"Music/2 ChapterTwo/Section 2/Toilet door");
        // Awaiting the tween holds monster activation until the door reaches pose [1].
        await doorTransform.DOLocalRotateQuaternion(doorQuaternionList[1], 0.38f).SetEase(Ease.Linear);

        wangyaoMonster.gameObject.SetActiveFast(true);
        for (int i = 0; i < shadowList.Count; i++)
        {
            shadowList[i].gameObject.SetActiveFast(true);
        }
        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        // READY lets the HideTeachingMessage handler start play. Update still does nothing in this
        // state.
        gameType = ToiletGameType.READY;
        QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string> { { "type", "ToiletGhost" } });
    }

    private void SetErrorState(int errorCount)
    {
        // Flashes the red channel up to 0.4 and back to 0, taking 0.2 seconds each way.
        DOTween.To(() => colorRGB.Red, x => colorRGB.Red = x, 0.4f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            DOTween.To(() => colorRGB.Red, x => colorRGB.Red = x, 0f, 0.2f).SetEase(Ease.Linear);
        });

        if (errorCount >= maxErrorCount)
        {
            Fail();
        }
        else
        {
            // Adds a tilt on the world axis in proportion to the error count. Multiplying
            // errorCount by 1f makes the division floating-point: 4 errors with doorMaxRotate 5
            // and maxErrorCount 10 add 4 * 5 / 10 = 2 degrees. The additions build up, so reports
            // of 1 and then 2 errors turn the door 0.5 + 1 = 1.5 degrees in total.
            doorTransform.DOLocalRotate(new Vector3(0f, 0f, errorCount * 1f * doorMaxRotate / maxErrorCount), 0.3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear);
        }
    }

    void OnDisable()
    {
        // Releases the subscription made in Start so the handler no longer runs for this object.
        QA.msgHub.Unsubscribe(token);
    }

    private void Wave()
    {
        JsonData item = waveJsonList[waveIndex];
        finishedCount = 0;

        // Invariant culture makes decimal text parse the same way under any locale.
        float minTime = float.Parse((string)item["minTime"], System.Globalization.CultureInfo.InvariantCulture);
        float maxTime = float.Parse((string)item["maxTime"], System.Globalization.CultureInfo.InvariantCulture);

        string ghost = (string)item["ghost"];
        string boss = (string)item["boss"];

        //空拍
        if (string.IsNullOrEmpty(boss) && string.IsNullOrEmpty(ghost))
        {
            // Pause wave: with no movers, WaveOver is scheduled directly after a random delay
            // between minTime and maxTime. For example, the third entry waits exactly 2 seconds.
            Util.DelayExecuteWithSecondsRealtime(UnityEngine.Random.Range(minTime, maxTime), () =>
            {
                WaveOver();
            });
            return;
        }

        if (!string.IsNullOrEmpty(boss))
        {
            // finishedCount must end up equal to the number of Move calls, because each mover's
            // callback decrements it once.
            finishedCount++;
            wangyaoMonster.Move(minTime, maxTime, wySpeed, MonsterMoveOver);
        }

        if (!string.IsNullOrEmpty(ghost))
        {
            int count = int.Parse(ghost);
            finishedCount += count;
            // All shadows in this wave share one travel time drawn from the range.
            float aveTime = UnityEngine.Random.Range(minTime, maxTime);
            //不能全出
            int index = UnityEngine.Random.Range(0, 3);
            // index is 0, 1 or 2, because integer Random.Range excludes 3. With count 1 only
            // shadowList[index] moves. With any other count every shadow except that one moves:
            // count 2 with index 1 moves shadows 0 and 2. Count 3 sets index to -1, so no shadow
            // is skipped.
            if(count == 3)
            {
                index = -1;
            }

            for (int i = 0; i < shadowList.Count; i++)
            {
                var temp = shadowList[i];
                bool shouldMove = false;
                if (count == 1)
                {
                    if(i == index)
                    {
                        shouldMove = true;
                    }
                }
                else
                {
                    if(i != index)
                    {
                        shouldMove = true;
                    }
                }
                
                if (shouldMove)
                {
                    // The loop index is passed as the shadow's slot, and MonsterMoveOver is the
                    // completion callback.
                    temp.Move(i, aveTime, shadowSpeed, MonsterMoveOver);
                }
            }
        }

    }

    private void MonsterMoveOver()
    {
        // The last mover to finish ends the wave. Pause waves never reach this method.
        finishedCount--;
        if (finishedCount == 0)
        {
            WaveOver();
        }
    }

    void Update()
    {
        // Does nothing while READY or in any state at or after GAME_FAIL in ToiletGameType order.
        if (gameType == ToiletGameType.READY || gameType >= ToiletGameType.GAME_FAIL)
        {
            return;
        }

        // The volume is rebuilt every frame from which movers stand between the two warning X
        // positions, ends included: 0.15 per shadow plus 0.2 for the boss. Two shadows and the
        // boss give 0.5.
        float speedUpVolume = 0;
        float warningPosLeft = warningPosX[0];
        float warningPosRight = warningPosX[1];

        for (int i = 0; i < shadowList.Count; i++)
        {
            float shadowX = shadowList[i].transform.position.x;
            if (shadowX >= warningPosLeft && shadowX <= warningPosRight)
            {
                speedUpVolume += 0.15f;
            }
        }

        float wangyaoX = wangyaoMonster.transform.position.x;

        if (wangyaoX >= warningPosLeft && wangyaoX <= warningPosRight)
        {
            speedUpVolume += 0.2f;
        }

        GameController.manager.qteUI.checkClickQTEUI.speedUpVolume = speedUpVolume;
    }

    private void WaveOver()
    {
        waveIndex++;
        // The equality test works because waveIndex rises by exactly one per finished wave.
        if (waveIndex == waveJsonList.Count)
        {
            Success();
        }
        else
        {
            Wave();
        }
    }

    private void Fail()
    {
        // Fail and Success both return once either end state is set, so only the first ending
        // runs.
        if (gameType == ToiletGameType.GAME_FAIL || gameType == ToiletGameType.GAME_SUCCESS)
        {
            return;
        }
        if (skipCanvas)
        {
            skipCanvas.HideButton();
        }
        gameType = ToiletGameType.GAME_FAIL;
        // Stays fixed at 0.6 after failure, because GAME_FAIL makes Update return before it
        // overwrites the value.
        GameController.manager.qteUI.checkClickQTEUI.speedUpVolume = 0.6f;

        for (int i = 0; i < shadowList.Count; i++)
        {
            shadowList[i].CatchZcy(i);
        }

        // The door jolt, the 5-second wait, the end screen and the scene load all run only after
        // the boss's catch callback fires.
        wangyaoMonster.CatchZcy(() =>
        {
            doorTransform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear);
            Util.DelayExecuteWithSecondsRealtime(5f, () =>
            {
                GameController.manager.qteUI.checkClickQTEUI.Hide();

                SoundManager.instance.StopMusic();
                GameController.manager.gameEndUI.Show(() =>
                {
                    // Any current task found in this list is removed before the scene is reloaded.
                    int[] taskList = { 10803, 10805, 10806 };
                    for (int i = 0; i < GameController.manager.envInfo.curTaskIdList.Count; i++)
                    {
                        int taskId = GameController.manager.envInfo.curTaskIdList[i];
                        if (taskList.Contains(taskId))
                        {
                            QA.taskMan.RemoveTask(taskId);
                        }
                    }

                    SoundManager.instance.PlayMusic(@"Music/5 Background/Explore background music", 0.5f);
                    GameController.manager.sceneLoadingUI.Show(() =>
                    {
                        GameController.manager.gameEndUI.Hide();
                        QA.sceneLoadMan.LoadScene("202", "212");
                    });
                });
            });
        });
    }

    public void Success()
    {
        if (gameType == ToiletGameType.GAME_FAIL || gameType == ToiletGameType.GAME_SUCCESS)
        {
            return;
        }
        if (skipCanvas)
        {
            skipCanvas.HideButton();
        }
        GameController.manager.qteUI.checkClickQTEUI.Hide();
        gameType = ToiletGameType.GAME_SUCCESS;
        wangyaoMonster.gameObject.SetActiveFast(false);
        for (int i = 0; i < shadowList.Count; i++)
        {
            shadowList[i].gameObject.SetActiveFast(false);
        }
        // The effects tween back to their Start values. Restoring the player and camera control
        // and finishing event I9 wait until the size tween completes.
        DOTween.To(() => nightVisionFX.OnOff, x => nightVisionFX.OnOff = x, 1f, 2f).SetEase(Ease.Linear);
        DOTween.To(() => nightVisionFX._Binocular_Size, x => nightVisionFX._Binocular_Size = x, 1f, 2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            zcySpriteRenderer.DOFade(0, 0.2f);
            PlayerControl.instance.Show(PlayerControl.instance.transform.position);
            cameraControl.enabled = true;
            QA.eventTriggerCtrl.FinishEvent("I9");
        });
    }
}
