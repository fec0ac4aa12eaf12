/*
 * Runs a six-step stair loop followed by a timed door-opening QTE. At each step the player picks
 * the left or right door, and a door on the same side as that step's eye pattern sets a failure
 * flag. After that the smile appears on the next transition and any door click calls Fail, which
 * spawns the chaser. Clearing all six steps, or holding task 300395 at Start, moves index past the
 * table, so the left door starts the QTE sequence. Tapping the QTE in time opens the iron gate and
 * loads the next scene; otherwise the chaser kills the character.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;
public class EnterNowhereController : MonoBehaviour
{
    public enum EyePositionType
    {
        NORMAL,//正常位置
        LEFT,//左边
        RIGHT,//右边
    }
    public List<GameObject> zjjAvatarList;
    public List<Transform> birthPosList;
    public List<EnterNowhereDoor> doors;
    public List<Light> lights;
    public Material eyeMat;//两个衣帽架中间的眼睛
    public GameObject weirSmileObj;
    [Header("拉门QTE")]
    public GameObject wyObj;//网药的物体
    public List<Transform> wyPosList;
    public SkeletonAnimation zcyOpenDoorSkeletonAnimation;
    
    /// <summary>
    /// Current step, used to index eyePositionTypeArr; a value equal to its length (6) marks the
    /// final door stage, which ClickDoor and EnterNextLoop check.
    /// </summary>
    private int index;
    /// <summary>
    /// Set by a wrong door choice; while it is true every door click goes to Fail and Update steers
    /// the eye material toward the player.
    /// </summary>
    private bool gameFail;
    /// <summary>
    /// Guards Fail so that repeated clicks start only one failure sequence.
    /// </summary>
    private bool isPlayFailAnimation; 
    /// <summary>
    /// Loop condition of PlayHighHeelsSound; clearing it lets that coroutine end at its next 0.8 s
    /// check.
    /// </summary>
    private bool isPlayHighHeels;
    /// <summary>
    /// Keeps Update from swapping the step-5 avatar while the loading screen is coming up.
    /// </summary>
    private bool isHiding;//是否正在过渡

    private WangyaoController200013 wyMoveController;
    /// <summary>
    /// Eye side expected at each step; the correct door is the opposite side, and NORMAL accepts
    /// either door. Its length, 6, is the number of steps before the door stage.
    /// </summary>
    private EyePositionType[] eyePositionTypeArr = new EyePositionType[]
    {
        EyePositionType.NORMAL,
        EyePositionType.LEFT,
        EyePositionType.RIGHT,
        EyePositionType.LEFT,
        EyePositionType.LEFT,
        EyePositionType.RIGHT
    };
    public List<float> lightIntensityList = new List<float>();
    private Animator animator;

    private BeautifyEffect.Beautify beautify;
    public enum OpenDoorGameType
    {
        NONE,//未开始
        GAMEING,//mini游戏进行中
        SUCCESS,//游戏胜利
        FAIL,//游戏失败
    }
    /// <summary>
    /// Moves from NONE to GAMEING, then to SUCCESS or FAIL; it gates the QTE success callback.
    /// </summary>
    private OpenDoorGameType openDoorGameType;
    private List<GameObject> ironGateList = new List<GameObject>();
    /// <summary>
    /// Cancelled on QTE success, which stops the door sequence at its pending delay and cancels the
    /// light tweens bound to it.
    /// </summary>
    private CancellationTokenSource cts = new CancellationTokenSource();
    private Material eyeMoveMat;
    /// <summary>
    /// GameObject.Find only returns active objects with exactly these names, so both mirrors must
    /// exist and be active when Start runs.
    /// </summary>
    void Start()
    {
        eyeMoveMat = weirSmileObj.GetComponent<MeshRenderer>().material;
        eyeMoveMat.SetFloat("_Range",0);
        beautify = Camera.main.GetComponent<BeautifyEffect.Beautify>();

        GameObject leftMirror = GameObject.Find("ShaoNG_zl_kong_louTi(zl4\\zl5)_DJ_Interaction");
        leftMirror.SetActiveFast(false);

        GameObject rightMirror = GameObject.Find("ShaoNG_zl_kong_louTi(zl4\\zl3)_DJ_Interaction");
        rightMirror.SetActiveFast(false);

        zjjAvatarList[0].SetActiveFast(true);
        // Reads the first three lights, so lights needs at least three entries; the light methods
        // below also use a fourth.
        for (int i = 0; i < 3; i++)
        {
            lightIntensityList.Add(lights[i].intensity);
        }

        if (QA.taskMan.HasTaskId(300395))
        {
            ReadyOpenDoorGame();
        }
        else
        {
            QA.dialogUI.ShowTip("100003_dialog_389", null);
        }
    }

    /// <summary>
    /// Increments index behind the loading screen, then either ends the loop at 6 by adding task
    /// 300395 and preparing the door stage, or shows the avatar for the new step (the smile instead
    /// after a wrong choice). The player respawns at birthPosList[1] facing +1 after a left door,
    /// otherwise at birthPosList[0] facing -1, and movement stays locked until the screen hides.
    /// </summary>
    private async void EnterNextLoop(bool isLeft)
    {
        GameController.manager.disablePlayerMove = true;
        index++;
        isHiding = true;
        await GameController.manager.sceneLoadingUI.AsyncShow();
        isHiding = false;
        if (index == eyePositionTypeArr.Length)
        {
            isPlayHighHeels = false;
            StopCoroutine("PlayHighHeelsSound");
            QA.taskMan.AddTaskId(300395);
            ReadyOpenDoorGame();
        }
        else
        {
            for (int i = 0; i < zjjAvatarList.Count; i++)
            {
                zjjAvatarList[i].SetActiveFast(false);
            }

            if (gameFail)
            {
                StopCoroutine("PlayHighHeelsSound");
                weirSmileObj.SetActiveFast(true);
            }
            else
            {
                if (eyePositionTypeArr[index] == EyePositionType.NORMAL)
                {
                    zjjAvatarList[0].SetActiveFast(true);
                }
                else if (eyePositionTypeArr[index] == EyePositionType.LEFT)
                {
                    zjjAvatarList[1].SetActiveFast(true);
                }
                else
                {
                    // Step 5 expects RIGHT but first shows the LEFT avatar; Update swaps in the
                    // RIGHT one once the player passes avatar 0.
                    if (index==5)
                    {
                        zjjAvatarList[1].SetActiveFast(true);
                    }
                    else
                    {
                        zjjAvatarList[2].SetActiveFast(true);
                    }
                }
            }
        }

        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
        PlayerControl.instance.Show(birthPosList[isLeft ? 1 : 0].position, (isLeft ? 1 : -1));
        await UniTask.Delay(TimeSpan.FromSeconds(2));
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
        await GameController.manager.sceneLoadingUI.AsyncHide();
        GameController.manager.disablePlayerMove = false;
        // High-heel steps start on arriving at step 2 and run until step 6, a failure or the door
        // sequence stops them.
        if (index == 2)
        {
            StartCoroutine("PlayHighHeelsSound");
        }
    }

    //点击门触发事件
    public void ClickDoor(bool isLeft)
    {
        //有失败的情况下，不管点了哪道门，都会失败
        if (gameFail)
        {
            Fail(isLeft);
            return;
        }

        // At the final stage only the left door is valid: the right one fails, and the left one
        // starts the QTE.
        if (!isLeft && index == eyePositionTypeArr.Length)
        {
            Fail(isLeft);
            return;
        }

        if (index == eyePositionTypeArr.Length)
        {
            PlayOpenDoorAnimation();
            return;
        }
        
        // Example: at step 1 (LEFT), the left door sets gameFail and the right door advances
        // cleanly; a NORMAL step sets nothing either way.
        if ((eyePositionTypeArr[index] == EyePositionType.LEFT && isLeft
            || eyePositionTypeArr[index] == EyePositionType.RIGHT && !isLeft))
        {
            gameFail = true;
        }
        
        //进入终局游戏，且在游戏途中，点击了走过去的门，直接失败
        if (gameFail && index == eyePositionTypeArr.Length-1)
        {
            // A wrong choice on the last step (5) stays at step 5 instead of advancing, so index
            // does not reach 6 with gameFail set; the transition shows only the smile, and the
            // next click fails.
            GameController.manager.disablePlayerMove = true;
            isHiding = true;
            GameController.manager.sceneLoadingUI.Show(async delegate
            {
                isHiding = false;
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
                PlayerControl.instance.Show(birthPosList[isLeft ? 1 : 0].position, (isLeft ? 1 : -1));
                for (int i = 0; i < zjjAvatarList.Count; i++)
                {
                    zjjAvatarList[i].SetActiveFast(false);
                }
                StopCoroutine("PlayHighHeelsSound");
                weirSmileObj.SetActiveFast(true);
                
                await UniTask.Delay(TimeSpan.FromSeconds(2));
                SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                GameController.manager.disablePlayerMove = false;
            });
            return;
        }
        
        EnterNextLoop(isLeft);
    }

    //失败方法
    public void Fail(bool isLeft)
    {
        if (isPlayFailAnimation) return;
        
        GameController.manager.disablePlayerMove = true;
        isPlayFailAnimation = true;
        isPlayHighHeels = false;
        Transform playerTransform = PlayerControl.instance.transform;
        
        // Narrows all three spotlights to zero and pushes the LUT to full over 0.2 s, keeping the
        // original LUT value for the restore below.
        DOTween.To(() => lights[0].spotAngle, x => lights[0].spotAngle = x, 0, 0.2f);
        BeautifyEffect.Beautify beautifySetting = Camera.main.GetComponent<BeautifyEffect.Beautify>();
        float sourceLutIntensity = beautifySetting.lutIntensity;
        // Also stops the high-heel coroutine along with every other coroutine on this object.
        StopAllCoroutines();
        DOTween.To(() => beautifySetting.lutIntensity, x => beautifySetting.lutIntensity = x, 1, 0.2f);
        DOTween.To(() => lights[1].spotAngle, x => lights[1].spotAngle = x, 0, 0.2f);
        DOTween.To(() => lights[2].spotAngle, x => lights[2].spotAngle = x, 0, 0.2f);
        // After 1.5 s of real time the chaser spawns 15 units along x, +x after the left door and
        // -x after the right, 1 unit further in z, turned toward the player.
        Util.DelayExecuteWithSecondsRealtime(1.5f, delegate
        {
            Vector3 generatePos = playerTransform.position;
            float xPos = playerTransform.position.x;
            xPos += isLeft ? 15 : -15;
            generatePos.x = xPos;
            generatePos.z = playerTransform.position.z + 1;
            
            wyMoveController = QA.npcMan.ShowWangyao(generatePos);
            wyMoveController.ChangeDirection(playerTransform);
            
            // Retrying from the game-over screen goes through ReplayWYChase204; being caught opens
            // the Wangyao game-over page.
            GameController.manager.gameEndUI.SetContent(ReplayWYChase204);
            wyMoveController.SetCatchCallback(delegate
            {
                QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string>
                {
                    { "type", "GameOverUIWY" }
                });
            });
            
            // Restores the LUT and the spot angles 132, 137 and 179, the same values that
            // SetLightOn uses.
            DOTween.To(() => beautifySetting.lutIntensity, x => beautifySetting.lutIntensity = x, sourceLutIntensity, 0.2f);
            DOTween.To(() => lights[0].spotAngle, x => lights[0].spotAngle = x, 132, 0.2f);
            DOTween.To(() => lights[1].spotAngle, x => lights[1].spotAngle = x, 137, 0.2f);
            DOTween.To(() => lights[2].spotAngle, x => lights[2].spotAngle = x, 179, 0.2f);
            // Movement is unlocked only when KillZcy starts, 0.8 s after the chaser appears.
            Util.DelayExecuteWithSecondsRealtime(0.8f, delegate
            {
                wyMoveController.KillZcy(PlayerControl.instance.transform);
                GameController.manager.disablePlayerMove = false;
            });
        });
    }
    /// <summary>
    /// Holds isPlayHighHeels true and idles in 0.8 s steps; it is started and stopped by name, so
    /// the StopCoroutine(string) calls match it.
    /// </summary>
    private IEnumerator PlayHighHeelsSound()
    {
        isPlayHighHeels = true;
        while (isPlayHighHeels)
        {
            yield return new WaitForSeconds(0.8f);
        }
    }
    /// <summary>
    /// Sets index to 6 so that ClickDoor routes to the door checks, matches SetLightOn's brightness
    /// of 0.42 and leaves only avatar 0 visible. It also shows and stores each child of the iron
    /// gate object, because OpenDoorSuccess rotates the second one.
    /// </summary>
    private void ReadyOpenDoorGame()
    {
        index = eyePositionTypeArr.Length;
        beautify.brightness = 0.42f;
        for (int i = 0; i < zjjAvatarList.Count; i++)
        {
            zjjAvatarList[i].SetActiveFast(i == 0);
        }

        //显示铁门
        GameObject go = GameObject.Find("ShaoNG_lt(1)_tieTu5");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            ironGateList.Add(child);
            child.SetActiveFast(true);
        }
    }


    
    
    
    private void OpenDoorSuccess()
    {
        // Swings the second gate child over 0.5 s to about 19.5 degrees around local z (2·asin
        // 0.169). Then, behind the loading screen, it loads the next scene, unlocks an achievement
        // and brings in new background music after one second.
        ironGateList[1].transform.DOLocalRotateQuaternion(new Quaternion(0, 0, 0.169f, 0.9855856f), 0.5f).SetEase(Ease.Linear).OnComplete(delegate
        {
            GameController.manager.sceneLoadingUI.Show(delegate
            {
                QA.sceneLoadMan.LoadScene("206", "207");   
                GameController.manager.steamAchi.UnlockAchievements("At Wits' End");
                SoundManager.instance.ChangeMusicVolume(0 , 1);
                Util.DelayExecuteWithSecond(1, delegate
                {
                    SoundManager.instance.PlayMusic("Music/5 Background/Dafengsheng");
                    SoundManager.instance.ChangeMusicVolume(1, 3);
                });
            });
        });
    }

    /// <summary>
    /// Zero-length tweens apply the dark state almost at once: brightness 0.25 and spot angles 0,
    /// with light 3 switched on when the last tween completes. They are tied to cts, so a QTE
    /// success cancels them.
    /// </summary>
    private void SetLightOff()
    {
        float time = 0;
        DOTween.To(() => beautify.brightness, x => beautify.brightness = x, 0.25f, time).ToUniTask(cancellationToken: cts.Token);
        DOTween.To(() => lights[0].spotAngle, x => lights[0].spotAngle = x, 0, time).ToUniTask(cancellationToken: cts.Token);
        DOTween.To(() => lights[1].spotAngle, x => lights[1].spotAngle = x, 0, time).ToUniTask(cancellationToken: cts.Token);
        DOTween.To(() => lights[2].spotAngle, x => lights[2].spotAngle = x, 0, time).OnComplete(delegate
        {
            lights[3].gameObject.SetActiveFast(true);
        }).ToUniTask(cancellationToken: cts.Token);
        
    }
    /// <summary>
    /// Reverses SetLightOff, except that light 3 is switched off immediately instead of after a
    /// tween.
    /// </summary>
    private void SetLightOn()
    {
        float time = 0;
        DOTween.To(() => beautify.brightness, x => beautify.brightness = x, 0.42f, time).ToUniTask(cancellationToken: cts.Token);
        DOTween.To(() => lights[0].spotAngle, x => lights[0].spotAngle = x, 132, time).ToUniTask(cancellationToken: cts.Token);
        DOTween.To(() => lights[1].spotAngle, x => lights[1].spotAngle = x, 137, time).ToUniTask(cancellationToken: cts.Token);
        DOTween.To(() => lights[2].spotAngle, x => lights[2].spotAngle = x, 179, time).ToUniTask(cancellationToken: cts.Token);
        lights[3].gameObject.SetActiveFast(false);
    }


    //展示闪灯画面
    private async void PlayOpenDoorAnimation()
    {
        // Once the gate has opened, further left-door clicks do nothing here.
        if (openDoorGameType == OpenDoorGameType.SUCCESS) return;
        
        PlayerControl.instance.Hide();
        await Util.AsyncFadeInSkeleton(zcyOpenDoorSkeletonAnimation.gameObject);
        zcyOpenDoorSkeletonAnimation.SetAnimation("ZCYopendoorNO2",true);
        
        QA.qteUI.singleClickQTEUI.ConfigData("001");
        // The success callback is ignored unless the state is GAMEING, which is set right after
        // Show returns.
        QA.qteUI.singleClickQTEUI.Show(60, new Vector3(0, 140, 0), delegate
        {
            if (openDoorGameType != OpenDoorGameType.GAMEING) return;
            
            // Cancelling cts throws at the sequence's pending UniTask.Delay, so the blackout and
            // kill steps below do not run after a success.
            cts.Cancel();
            openDoorGameType = OpenDoorGameType.SUCCESS;
            OpenDoorSuccess();
        },
        null,
        null,
        ClickQTEType.Door);
        
        
        index = eyePositionTypeArr.Length;
        openDoorGameType = OpenDoorGameType.GAMEING;

        //高跟鞋的声音
        StartCoroutine("PlayHighHeelsSound");
        
        // Timeline from here: 3 s lit, 0.8 s dark, 1.2 s lit with Wangyao at the first spot, 1 s
        // dark, 1.2 s lit at the second spot, then 1.8 s dark; about 9 s in all before the QTE
        // counts as failed.
        await UniTask.Delay(TimeSpan.FromSeconds(3), cancellationToken: cts.Token);
        SetLightOff();
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f), cancellationToken: cts.Token);
        SetLightOn();


        isPlayHighHeels = false;
        StopCoroutine("PlayHighHeelsSound");
        wyObj.transform.position = wyPosList[0].position;
        wyObj.SetActiveFast(true);
        await UniTask.Delay(TimeSpan.FromSeconds(1.2f), cancellationToken: cts.Token);
        
        SetLightOff();
        wyObj.SetActiveFast(false);
        
        
        //高跟鞋的声音
        StartCoroutine("PlayHighHeelsSound");
        
        await UniTask.Delay(TimeSpan.FromSeconds(1f), cancellationToken: cts.Token);
        SetLightOn();
        wyObj.transform.position = wyPosList[1].position;
        

        isPlayHighHeels = false;
        StopCoroutine("PlayHighHeelsSound");
        wyObj.SetActiveFast(true);
        await UniTask.Delay(TimeSpan.FromSeconds(1.2f), cancellationToken: cts.Token);

        SetLightOff();
        wyObj.SetActiveFast(false);
        
        //高跟鞋的声音
        StartCoroutine("PlayHighHeelsSound");
        
        
        await UniTask.Delay(TimeSpan.FromSeconds(1.8f), cancellationToken: cts.Token);
        
        // Reached only if no success cancelled the sequence; the QTE closes and the chaser spawns
        // at x + 15 and z - 1 from the character, then kills it 0.38 s later.
        if (openDoorGameType == OpenDoorGameType.GAMEING) 
            openDoorGameType = OpenDoorGameType.FAIL;

        QA.qteUI.singleClickQTEUI.Hide();

        Transform zcyTransform = zcyOpenDoorSkeletonAnimation.transform;
        Vector3 pos = zcyTransform.position;


        wyMoveController = QA.npcMan.ShowWangyao(new Vector3(pos.x+15,pos.y,pos.z-1));
        wyMoveController.ChangeDirection(zcyOpenDoorSkeletonAnimation.transform);
        SetLightOn();

        isPlayHighHeels = false;
        StopCoroutine("PlayHighHeelsSound");
        GameController.manager.gameEndUI.SetContent(ReplayWYChase204);
        wyMoveController.SetCatchCallback(delegate
        {
            QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string>
            {
                { "type", "GameOverUIWY" }
            });
        });
        await UniTask.Delay(TimeSpan.FromSeconds(0.38f), cancellationToken: cts.Token);
        wyMoveController.KillZcy(zcyTransform);
    }

    /// <summary>
    /// At step 5, outside a transition, once the player's x reaches avatar 0's x, the LEFT avatar
    /// is swapped for the RIGHT one.
    /// </summary>
    void Update()
    {
        //在镜子旁的位置，如果小镜子出现在身后，进去左边
        if (index == 5)
        {
            if (!isHiding && PlayerControl.instance.transform.position.x >= zjjAvatarList[0].transform.position.x)
            {
                zjjAvatarList[1].SetActiveFast(false);
                zjjAvatarList[2].SetActiveFast(true);
            }
        }

        if (gameFail)
        {
            Vector3 pos = PlayerControl.instance.transform.position;
            Vector3 pos2 = weirSmileObj.transform.position;
            //眼睛跟着玩家
            if (pos.x < pos2.x)
            {
                // Example: 5 units left of the smile gives _Range 0.6, 5 units right gives -0.5,
                // and equal x gives 0.
                eyeMoveMat.SetFloat("_Range",(pos2.x-pos.x)/10+0.1f);
            }
            else
            {
                eyeMoveMat.SetFloat("_Range",-(pos.x- pos2.x)/10);
            }
        }
    }


    /// <summary>
    /// Replay action for the game-over screen: it starts the music at 0.5, then behind the loading
    /// screen hides the end UI and loads scenes "202" and "204".
    /// </summary>
    private void ReplayWYChase204()
    {
        SoundManager.instance.PlayMusic("Music/5 Background/Before Wang Yao Chases the Toilet23", 0.5f);
        GameController.manager.sceneLoadingUI.Show(delegate
        {
            GameController.manager.gameEndUI.Hide();
            QA.sceneLoadMan.LoadScene("202", "204");
        }, -1f);
    }
}
