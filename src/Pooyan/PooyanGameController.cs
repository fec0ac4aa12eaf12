/*
 * Runs a minigame page. The buttons and input handlers set up in Start and Show call InitGame,
 * which loads the stage and group tables from JSON and starts the StartStage coroutine. That
 * coroutine spawns fox and balloon groups until the stage's fox count is reached. Stage
 * completion, game over and pause all reuse one menu panel, each with different visible buttons
 * and a preselected entry in the static selectPooyanBtn, which PooyanGameCtrl also reads and
 * writes. curStage, isBonus and the fox counters are shared state that CompleteStage advances and
 * StartStage reads, and objects left under objPoolTrans go back to the object pool between rounds.
 */
using Cysharp.Threading.Tasks;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pooyan
{
    public class PooyanGameController : BaseNormalUI
    {

        /// <summary>
        /// Singleton reference set by the first instance to wake; PooyanGameCtrl reaches the
        /// controller only through it.
        /// </summary>
        public static PooyanGameController instance;
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                // A second controller destroys its whole GameObject, so only the first stays
                // registered.
                Destroy(gameObject);
            }
        }

        [Header("菜单界面")]
        public Button startBtn;
        public Button nextStageBtn;
        public Button backBtn;
        public Button continueBtn;

        public GameObject brand;
        public GameObject brandWin;
        public GameObject brandLose;

        public List<PooyanBtn> pooyanBtnList;
        /// <summary>
        /// Menu entry that confirm input clicks. It is static so PooyanGameCtrl's handlers share
        /// the same selection. When it is null, the vertical handlers pick the first active button.
        /// </summary>
        public static PooyanBtn selectPooyanBtn;

        [Header("游戏对象")]
        public GameObject pooyanGameObj;
        public GameObject pooyanMenuObj;
        public GameObject helpObj;
        public GameObject pooyanMenuMask;
        public Transform objPoolTrans;
        public Text gamePointText;
        public Text foxCountText;
        public GameObject chickHPObj;
        public PooyanChick chickObj;
        public Transform pushFoxRightTrans;
        public GameObject pipeObj;
        public PooyanRock rock;
        public PooyanBonusFox bonusFox;


        [Header("游戏参数")]
        public float chickSpeed;
        public float foxSpeed;
        public float cameraInterval;
        public float cameraDropHeight;

        public float appleThrowHeight;
        public float appleThrowWidth;

        [Header("位置设置")]

        public float YPositionUp;
        public float YPositionBeyondUp;
        public float YPositionDown;
        public float YPositionBalloonDown;
        public float[] XFoxPositions = new float[4];
        public float[] XBalloonPositions = new float[4];
        public float[] XRockPositions = new float[4];
        public float XPositionLeft;
        public float XPositionRight;

        public Vector3 chickDefaultPosition;
        public float ChickPositionUP;
        public float ChickPositionDown;

        public Vector3 ropeDefaultPosition;
        public float ropeDefaultHeight;

        public float XPushPosition;

        public Vector2 BonusPosition;


        [Header("其他")]
        public int curStage;
        public PooyanStageInfo curStageInfo;

        /// <summary>
        /// True while the extra round of an even stage is played, after that stage's regular run
        /// has been completed.
        /// </summary>
        public bool isBonus;
        public int chickHP;
        /// <summary>
        /// Counts foxes spawned so far this stage; compared against curStageInfo.foxCount to stop
        /// spawning.
        /// </summary>
        public int curFoxCount;
        /// <summary>
        /// Counts foxes finished this stage; nothing in this class increments it, yet stage
        /// completion waits on it.
        /// </summary>
        public int curFinishedFoxCount;

        public GameObject brokenGlassImage;
        public Text tipText;
        private int gamePoints;
        /// <summary>
        /// Handle of the running StartStage coroutine, kept so GameOver can stop the spawning.
        /// </summary>
        private Coroutine coroutine;
        /// <summary>
        /// Stage table keyed by stage number; the three group tables below are keyed by group id,
        /// each id holding spawn entries played in list order.
        /// </summary>
        private Dictionary<int, PooyanStageInfo> stageDict = new Dictionary<int, PooyanStageInfo>();
        private Dictionary<int, List<PooyanGroupInfo>> foxGroupDict = new Dictionary<int, List<PooyanGroupInfo>>();
        private Dictionary<int, List<PooyanGroupInfo>> specialFoxGroupDict = new Dictionary<int, List<PooyanGroupInfo>>();
        private Dictionary<int, List<PooyanGroupInfo>> balloonGroupDict = new Dictionary<int, List<PooyanGroupInfo>>();
        public GameObject bonusItemObj;

        private void OnDisable()
        {
            // Undoes Show by dropping the keystroke layer it pushed and restoring the mouse
            // visibility it saved, so Show must have run first.
            QA.keystrokeMan.RemoveLayer(layer);
            QA.virtualMouseUI.SetShowState(showMouse);
            QA.operatingTipsUI.SetShowState(true);
        }

        void Start()
        {
            if (GameController.manager.envInfo.curSection == 200004)
            {
                brokenGlassImage.SetActiveFast(true);
            }
            startBtn.onClick.AddListener(() =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/click101");
                InitGame();
            });
            nextStageBtn.onClick.AddListener(() =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/click101");
                // CompleteStage has already advanced curStage and isBonus, so this starts the
                // following round rather than repeating the last one.
                coroutine = StartCoroutine(StartStage(curStage));
            });
            continueBtn.onClick.AddListener(() =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/click101");
                ContinueGame();
            });
            backBtn.onClick.AddListener(() =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/click101");
                // The back button is also shown on the pause menu, where PauseGame set timeScale
                // to 0, so time is resumed before leaving.
                Time.timeScale = 1;
                pooyanMenuMask.SetActiveFast(false);
                continueBtn.gameObject.SetActiveFast(false);
                QA.normalUIMan.HidePage(NormalUIType.PooyanGameUI);
            });
            // Index 0 is preselected so the first confirm press acts on the first listed button.
            selectPooyanBtn = pooyanBtnList[0];
        }

        public override void Hide()
        {
            base.Hide();
            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0f);
            SoundManager.instance.ChangeMusicVolume(0.2f, 3);
            QA.interfaceUIMan.SetExitState(true);

            //游戏结束回到主菜单 
            if(GameConsole.instance!=null)
            {
                // When a GameConsole exists, exiting through it ends here and skips hiding all
                // interface pages and removing the UI camera noise effect.
                GameConsole.instance.ExitGame();
                return;
            }
            QA.interfaceUIMan.HideAllPage();

            GameController.manager.cameraEffect.RemoveNoiseEffect(RalnoVik.CameraType.UI_CAMERA, 0);

        }
        KeystrokeLayer layer;
        bool showMouse;
        public override void Show(Dictionary<string, string> dict = null)
        {
            base.Show(dict);
            // The layer and the previous mouse state are kept in fields so OnDisable can undo
            // them.
            layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
            showMouse = QA.virtualMouseUI.ShowMouse;
            QA.virtualMouseUI.SetShowState(false);
            QA.operatingTipsUI.SetShowState(false);

            layer.RegisterHandle(InControl.InputControlType.Action1, null, (InControl.InputControl inputControl) =>
            {
                // Confirm is ignored while the help panel is open, and Show opens it, so Action2
                // or Escape must close help before any button can be clicked.
                if (selectPooyanBtn != null && !helpObj.activeInHierarchy)
                    selectPooyanBtn.ClickSelf();
            });
            layer.RegisterHandle(InControl.InputControlType.Action2, null, (InControl.InputControl inputControl) =>
            {
                helpObj.SetActiveFast(false);
            });


            // The first callback steps backward through pooyanBtnList with wraparound, skipping
            // inactive buttons; the second steps forward.
            layer.RegisterAxis("Vertical",
            () =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/up down");
                if (selectPooyanBtn == null)
                {
                    for (int i = 0; i < pooyanBtnList.Count; i++)
                    {
                        if (!pooyanBtnList[i].gameObject.activeInHierarchy ||
                        !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                        selectPooyanBtn = pooyanBtnList[i];
                        return;
                    }
                }
                else
                {
                    // Starts one before the current index, wrapping from 0 to the last entry; the
                    // modulo keeps i in range, so the scan keeps stepping back until an active
                    // button is found. With 4 buttons and index 0 selected, i starts at 3.
                    for (int i = (pooyanBtnList.IndexOf(selectPooyanBtn) - 1 + pooyanBtnList.Count) % pooyanBtnList.Count; i >= 0; i = (i - 1 + pooyanBtnList.Count) % pooyanBtnList.Count)
                    {
                        if (!pooyanBtnList[i].gameObject.activeInHierarchy ||
                        !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                        selectPooyanBtn = pooyanBtnList[i];
                        break;
                    }
                }
            },
            () =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/up down");
                if (selectPooyanBtn == null)
                {
                    for (int i = 0; i < pooyanBtnList.Count; i++)
                    {
                        if (!pooyanBtnList[i].gameObject.activeInHierarchy ||
                        !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                        selectPooyanBtn = pooyanBtnList[i];
                        return;
                    }
                }
                else
                {
                    // Starts one after the current index and scans toward the end of the list;
                    // only from the last entry does the modulo wrap to 0. If no later button is
                    // active, the selection is left unchanged.
                    for (int i = (pooyanBtnList.IndexOf(selectPooyanBtn) + 1) % pooyanBtnList.Count; i < pooyanBtnList.Count; i++)
                    {
                        if (!pooyanBtnList[i].gameObject.activeInHierarchy ||
                        !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                        selectPooyanBtn = pooyanBtnList[i];
                        break;
                    }
                }
            }
            );


            layer.RegisterKeys(new List<KeyCode>() { KeyCode.KeypadEnter, KeyCode.Return },
            () =>
            {
                if (selectPooyanBtn != null && !helpObj.activeInHierarchy)
                    selectPooyanBtn.ClickSelf();
            });

            layer.RegisterKey(KeyCode.Escape, () =>
            {
                helpObj.SetActiveFast(false);
            });


            // Show always opens on the start menu with the help panel over it.
            pooyanGameObj.SetActiveFast(false);
            pooyanMenuObj.SetActiveFast(true);
            startBtn.gameObject.SetActiveFast(true);
            startBtn.GetComponent<Text>().text = I18NManager.instance.GetText("100002_common_423");
            nextStageBtn.gameObject.SetActiveFast(false);
            backBtn.gameObject.SetActiveFast(true);
            backBtn.GetComponent<Text>().text = I18NManager.instance.GetText("100002_common_425");

            brand.SetActiveFast(true);
            brandWin.SetActiveFast(false);
            brandLose.SetActiveFast(false);
            helpObj.SetActiveFast(true);
        }

        public void InitGame()
        {
            // Starting resets everything to stage 1 with 4 HP and zero points; GetPoints(0) only
            // refreshes the score text.
            curStage = 1;
            isBonus = false;
            chickHP = 4;
            UpdateChickHP();
            gamePoints = 0;
            GetPoints(0);
            // Each table is cleared before reloading because Dictionary.Add throws on a key
            // already present; the same throw happens if the data repeats a stage number or group
            // id.
            stageDict.Clear();
            string path = "PooyanGame/Data/StageData";
            foreach (JsonData jsonObj in JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>(path).text))
            {
                PooyanStageInfo _stageInfo = PooyanStageInfo.ParseData(jsonObj);
                stageDict.Add(_stageInfo.stage, _stageInfo);
            }

            foxGroupDict.Clear();
            path = "PooyanGame/Data/FoxGroupData";
            foreach (JsonData jsonObj in JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>(path).text))
            {
                // Group ids are expected to run from 1 to the table's count, because StartStage
                // picks ids with Random.Range(1, Count + 1), whose upper bound is exclusive; a gap
                // would raise KeyNotFoundException.
                foxGroupDict.Add((int)jsonObj["id"], new List<PooyanGroupInfo>());
                foreach (JsonData groupObj in jsonObj["group"])
                {
                    foxGroupDict[(int)jsonObj["id"]].Add(PooyanGroupInfo.ParseData(groupObj));
                }
            }

            specialFoxGroupDict.Clear();
            path = "PooyanGame/Data/SpecialFoxGroupData";
            foreach (JsonData jsonObj in JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>(path).text))
            {
                specialFoxGroupDict.Add((int)jsonObj["id"], new List<PooyanGroupInfo>());
                foreach (JsonData groupObj in jsonObj["group"])
                {
                    specialFoxGroupDict[(int)jsonObj["id"]].Add(PooyanGroupInfo.ParseData(groupObj));
                }
            }

            balloonGroupDict.Clear();
            path = "PooyanGame/Data/BalloonGroupData";
            foreach (JsonData jsonObj in JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>(path).text))
            {
                balloonGroupDict.Add((int)jsonObj["id"], new List<PooyanGroupInfo>());
                foreach (JsonData groupObj in jsonObj["group"])
                {
                    balloonGroupDict[(int)jsonObj["id"]].Add(PooyanGroupInfo.ParseData(groupObj));
                }
            }

            coroutine = StartCoroutine(StartStage(curStage));
        }

        private IEnumerator StartStage(int stage)
        {
            pooyanGameObj.SetActiveFast(true);
            pooyanMenuObj.SetActiveFast(false);

            // The extra round of an even stage reuses the previous odd stage's data with apple set
            // to 0; every other round uses its own entry.
            if (curStage % 2 == 0 && isBonus)
            {
                curStageInfo = PooyanStageInfo.Copy(stageDict[curStage - 1]);
                curStageInfo.apple = 0;
            }
            else
                curStageInfo = PooyanStageInfo.Copy(stageDict[curStage]);


            // Only the regular run of an even stage uses the gameplay music, the pipe and the
            // rock; odd stages and bonus rounds hide the pipe and rock.
            if (curStage % 2 == 0 && !isBonus)
            {
                SoundManager.instance.PlayMusic("Music/1 ChapterOne/Section 1/Gameplay", 1f);
                pipeObj.SetActiveFast(true);
                rock.Init();
            }
            else
            {
                SoundManager.instance.PlayMusic("Music/1 ChapterOne/Section 1/Game background music", 1f);
                pipeObj.SetActiveFast(false);
                rock.Hide();
            }

            if (isBonus)
            {
                bonusFox.Init();
            }
            else
            {
                bonusFox.Hide();
            }

            // Every child of pushFoxRightTrans must carry a PooyanPushFox, since each one's Hide
            // is called without a null check.
            for (int i = 0; i < pushFoxRightTrans.childCount; i++)
            {
                pushFoxRightTrans.GetChild(i).gameObject.GetComponent<PooyanPushFox>().Hide();
            }

            curFoxCount = 0;
            curFinishedFoxCount = 0;
            UpdateFoxCount();
            chickObj.Init();

            PooyanGroupInfo tempGroupInfo;
            List<PooyanGroupInfo> dynamicGroupList;

            // Each pass spawns one whole group, then waits the stage interval. Balloons do not
            // count toward foxCount, so balloon rolls only lengthen the stage.
            while (curFoxCount < curStageInfo.foxCount)
            {
                // balloon is a percent chance: Random.Range(0, 100) yields 0 to 99, so a value of
                // 30 picks a balloon group on 30 of 100 rolls.
                if (UnityEngine.Random.Range(0, 100) < curStageInfo.balloon)
                {
                    dynamicGroupList = balloonGroupDict[UnityEngine.Random.Range(1, balloonGroupDict.Count + 1)];
                    foreach (PooyanGroupInfo group in dynamicGroupList)
                    {
                        tempGroupInfo = group;
                        // WaitForSeconds runs on scaled time, so PauseGame's timeScale of 0 also
                        // freezes spawning.
                        yield return new WaitForSeconds(tempGroupInfo.interval);
                        GameObject balloonObj = ObjectPool.instance.GetItem("PooyanGame/Balloon");
                        // The data's position is shifted down by one; the second argument is a
                        // random value from 0 to 3.
                        balloonObj.GetComponent<PooyanBalloon>().Init(tempGroupInfo.position - 1, UnityEngine.Random.Range(0, 4));
                    }
                }
                else
                {
                    bool isSpecialFox;
                    // The special chance and the wait between groups are read from stageDict for
                    // curStage, not from curStageInfo, so a bonus round uses the even stage's own
                    // values here.
                    if (UnityEngine.Random.Range(0, 100) < stageDict[curStage].special)
                    {
                        dynamicGroupList = specialFoxGroupDict[UnityEngine.Random.Range(1, specialFoxGroupDict.Count + 1)];
                        isSpecialFox = true;
                    }
                    else
                    {
                        dynamicGroupList = foxGroupDict[UnityEngine.Random.Range(1, foxGroupDict.Count + 1)];
                        isSpecialFox = false;
                    }

                    foreach (PooyanGroupInfo group in dynamicGroupList)
                    {
                        tempGroupInfo = group;
                        yield return new WaitForSeconds(tempGroupInfo.interval);
                        GameObject foxObj = ObjectPool.instance.GetItem("PooyanGame/Fox");
                        int r = UnityEngine.Random.Range(0, 100);
                        int stageHp, foxHp;
                        // foxHP holds percent weights: with 50 and 30, rolls 0 to 49 give HP 1, 50
                        // to 79 give HP 2, and 80 to 99 give HP 3.
                        if (r < curStageInfo.foxHP[0])
                        {
                            stageHp = 1;
                            foxHp = 1;
                        }
                        else if (r < curStageInfo.foxHP[0] + curStageInfo.foxHP[1])
                        {
                            stageHp = 2;
                            foxHp = 2;
                        }
                        else
                        {
                            stageHp = 3;
                            foxHp = 3;
                        }
                        int foxApple = UnityEngine.Random.Range(0, 100) < curStageInfo.apple ? 1 : 2;
                        foxObj.GetComponent<PooyanFox>().Init(tempGroupInfo.position - 1, isSpecialFox, stageHp, foxHp);
                        curFoxCount++;
                        // Stops mid-group once the quota is spawned, so the last group may be cut
                        // short.
                        if (curFoxCount >= curStageInfo.foxCount) break;
                    }
                }
                yield return new WaitForSeconds(stageDict[curStage].interval);
            }
            // Completion waits until every spawned fox is counted as finished, a count kept
            // outside this class.
            yield return new WaitUntil(() => curFinishedFoxCount >= curStageInfo.foxCount);
            CompleteStage();

        }

        public void PauseGame()
        {
            Time.timeScale = 0;
            pooyanMenuMask.SetActiveFast(true);
            // Preselects index 3; the menu panel is reused with only continue and back visible
            // over the mask.
            selectPooyanBtn = pooyanBtnList[3];
            pooyanMenuObj.SetActiveFast(true);


            brand.SetActiveFast(true);
            brandWin.SetActiveFast(false);
            brandLose.SetActiveFast(false);
            startBtn.gameObject.SetActiveFast(false);
            nextStageBtn.gameObject.SetActiveFast(false);
            continueBtn.gameObject.SetActiveFast(true);
            backBtn.gameObject.SetActiveFast(true);
            backBtn.GetComponent<Text>().text = I18NManager.instance.GetText("100002_common_230");
        }

        private void ContinueGame()
        {
            // Reverses PauseGame's time freeze and hides the mask, continue button and menu panel.
            Time.timeScale = 1;
            pooyanMenuMask.SetActiveFast(false);
            continueBtn.gameObject.SetActiveFast(false);
            pooyanMenuObj.SetActiveFast(false);

        }

        private void CompleteStage()
        {
            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Game wins");
            pooyanGameObj.SetActiveFast(false);
            pooyanMenuObj.SetActiveFast(true);
            // Preselects index 1 in the button list for the next confirm press.
            selectPooyanBtn = pooyanBtnList[1];
            startBtn.gameObject.SetActiveFast(false);
            nextStageBtn.gameObject.SetActiveFast(true);
            backBtn.gameObject.SetActiveFast(true);
            backBtn.GetComponent<Text>().text = I18NManager.instance.GetText("100002_common_425");

            brand.SetActiveFast(false);
            brandWin.SetActiveFast(true);
            brandLose.SetActiveFast(false);


            // Leftover spawned objects go back to the pool before the next round starts.
            ClearObjectPool();
            // An odd stage advances directly. An even stage is played twice: first a regular run
            // that sets isBonus, then a bonus round that clears it and advances, so play runs 1,
            // 2, 2 bonus, 3.
            if (curStage % 2 == 0)
            {
                if (isBonus)
                {
                    isBonus = false;
                    curStage++;
                }
                else
                {
                    isBonus = true;
                }
            }
            else
            {
                curStage++;
            }
            // Past the last stage the number drops by 2 until it fits. With 6 stages, finishing
            // the bonus round of 6 gives 7, which becomes 5, so play then cycles 5, 6, 6 bonus.
            while (curStage > stageDict.Count)
                curStage -= 2;
        }

        public void GameOver()
        {

            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/GameOver002");
            pooyanGameObj.SetActiveFast(false);
            pooyanMenuObj.SetActiveFast(true);
            // curStage is left as is; the start button reruns InitGame, which restarts from stage
            // 1.
            selectPooyanBtn = pooyanBtnList[0];
            startBtn.gameObject.SetActiveFast(true);
            startBtn.GetComponent<Text>().text = I18NManager.instance.GetText("100002_common_426");
            nextStageBtn.gameObject.SetActiveFast(false);
            backBtn.gameObject.SetActiveFast(true);
            backBtn.GetComponent<Text>().text = I18NManager.instance.GetText("100002_common_425");

            brand.SetActiveFast(false);
            brandWin.SetActiveFast(false);
            brandLose.SetActiveFast(true);
            // Stopping the spawner keeps it from calling CompleteStage after the run has ended.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            ClearObjectPool();
        }

        private void Update()
        {
            // tipText is shown only in standalone operating mode, re-checked every frame.
            tipText.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Standalone);
        }

        public void UpdateChickHP()
        {
            // Images are collected including inactive ones, so their indices stay fixed while
            // icons are toggled.
            Image[] imgArr = chickHPObj.GetComponentsInChildren<Image>(true);
            Text number = chickHPObj.GetComponentInChildren<Text>(true);
            if (chickHP <= 5)
            {
                for (int i = 0; i < imgArr.Length; i++)
                {
                    // Image i is shown when i <= chickHP, so HP 4 shows indices 0 to 4 and HP 0
                    // still shows index 0.
                    if (i <= chickHP)
                    {
                        imgArr[i].gameObject.SetActiveFast(true);
                    }
                    else
                    {
                        imgArr[i].gameObject.SetActiveFast(false);
                    }
                }
                number.gameObject.SetActiveFast(false);
            }
            else
            {
                // Above 5, three icons stay visible and the number text shows the exact value;
                // this branch needs at least five images.
                imgArr[0].gameObject.SetActiveFast(true);
                imgArr[1].gameObject.SetActiveFast(true);
                imgArr[2].gameObject.SetActiveFast(true);
                imgArr[3].gameObject.SetActiveFast(false);
                imgArr[4].gameObject.SetActiveFast(false);
                number.gameObject.SetActiveFast(true);
                number.text = chickHP.ToString();
            }
        }

        public void UpdateFoxCount()
        {
            // Shows foxes still to finish: a foxCount of 20 with 5 finished reads 15.
            foxCountText.text = (curStageInfo.foxCount - curFinishedFoxCount).ToString();
        }

        public void GetPoints(int points)
        {
            gamePoints += points;
            // Checked on every score change, so once 60000 is reached the unlock call repeats with
            // each award.
            if (gamePoints >= 60000)
                GameController.manager.steamAchi.UnlockAchievements("Excessive Gaming");
            gamePointText.text = I18NManager.instance.GetText("100002_common_462") + "  " + gamePoints.ToString();
        }

        private void ClearObjectPool()
        {
            // Each pass takes child 0, so the loop ends only because every branch moves that child
            // out of objPoolTrans, which ReturnToPool must do for the pooled types.
            // DestroyImmediate is used because Destroy is deferred to the end of the frame and
            // would leave childCount unchanged.
            while (objPoolTrans.childCount > 0)
            {
                GameObject go = objPoolTrans.GetChild(0).gameObject;
                if (go.GetComponent<PooyanBullet>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Bullet");
                }
                else if (go.GetComponent<PooyanCamera>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Camera");
                }
                else if (go.GetComponent<PooyanFox>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Fox");
                }
                else if (go.GetComponent<PooyanUmbrella>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Umbrella");
                }
                else if (go.GetComponent<PooyanApple>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Apple");
                }
                else if (go.GetComponent<PooyanBalloon>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Balloon");
                }
                else if (go.GetComponent<PooyanBonus>() != null)
                {
                    ObjectPool.instance.ReturnToPool(go, "PooyanGame/Bonus");
                }
                else
                    DestroyImmediate(go);

            }
        }
    }
}
