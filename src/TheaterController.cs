/*
 * Runs a four-act puppet-theater puzzle. The player picks an act on the chapter boards, drags
 * puppets from the actor board onto marked spots, and collects tools that are later dropped onto
 * targets. Each act ends with a scripted DOTween and UniTask sequence. curBoardType records which
 * top board is open so the Action4 handler can undo it, and actIndex records the chosen act.
 * HideAllHandleSelect clears the hint groups before a state change, and the caller then shows the
 * group that fits. Act endings are gated by placement flags set in the drag callbacks and the Fix
 * routines, and the fourth ending closes the page.
 */
using System;
using System.Collections.Generic;
using InControl;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using TinyMessenger;

/// <summary>
/// Awake stores the component in the static instance field, so the most recently awakened
/// controller is the one other code reaches through it.
/// </summary>
public class TheaterController : MonoBehaviour
{
    [Header("功能牌")] public static TheaterController instance;

    /// <summary>
    /// Chapter boards, one per act. A board's position in this list is the index passed to
    /// ClickChapter and kept in actIndex. The end sequences address entries 0 to 3 directly.
    /// </summary>
    public List<TheaterChapterBoard> chapterObjectList;
    public TheaterMoveObject sceneObject;
    public TheaterToolBoard toolObject;
    public TheaterActorBoard actorObject;
    /// <summary>
    /// Collectable items. ConfigObjectCallback gives each one a click callback that routes into
    /// GetItem.
    /// </summary>
    public List<TheaterToolItem> toolItemList;
    /// <summary>
    /// Curtains that SetCurtainState scales together on X.
    /// </summary>
    public List<Transform> curtainList;
    /// <summary>
    /// One background per act. ClickChapter indexes this list with a chapter board index, so it
    /// needs at least as many entries as chapterObjectList.
    /// </summary>
    public List<GameObject> actBackgroundList;

    /// <summary>
    /// Tool types currently held in the toolbox. GetItem ignores an item whose type is already
    /// listed. Successful drops of the photo, knife and recorder remove their type again.
    /// </summary>
    public List<TheaterToolType> curToolTypeList = new List<TheaterToolType>();

    /// <summary>
    /// Base hint group, shown when no board is open. Many callbacks end by reactivating it.
    /// </summary>
    [Header("第一层:布景,道具,演职员")] public GameObject sceneOneGroup;
    public GameObject zcyHandleSelect;

    [Header("第二层:场景幕牌")] public GameObject sceneTwoGroup;

    [Header("第三层:场景幕牌")] public GameObject sceneThreeGroup;

    [Header("第一幕:放置朱朝阳")]
    public GameObject sceneFourGroup;

    [Header("第二幕:放置朱永平")]
    public GameObject sceneSixGroup;
    public GameObject zypHandleSelect;

    [Header("第二幕:放置遗像")]
    public GameObject sceneSevenGroup;
    [Header("第二幕:拾取录音笔,刀")]
    public GameObject sceneEightGroup;

    [Header("第三幕:放置朱朝阳,朱永平")]
    public GameObject sceneNineGroup;
    public GameObject scenerTwelveGroup;

    //第一幕
    private bool zcyAct = true;
    [Header("第一幕")]
    public TheaterSpine zcySpineChapter1;
    public Transform zcyFixedObjectChapter1;
    public Transform zjjObjectChapter1;
    public TheaterToolItem zjjPhotoItem;

    //第二幕
    private bool twoZYP = true;
    [Header("第二幕")]
    public TheaterSpine zypSpineChapter2;
    public Transform zypFixedObjectChapter2;
    public Transform wyFixedObjectChapter2;
    public Transform crazyWyFixedObjectChapter2;
    public TheaterToolItem knifeItem;
    public TheaterToolItem recorderItem;

    //第三幕
    private bool threeZCYZYP = true;
    [Header("第三幕")]
    public TheaterSpine zcySpineChapter3;
    public TheaterSpine zypSpineChapter3;
    public Transform zcyFixedChapter3;
    public Transform zcyBoarderFixedChapter3;
    public Transform zypFixedChapter3;
    public Transform zypRecorderFixedChapter3;
    public GameObject recorderArea;

    [Header("第四幕")]
    public TheaterSpineActor zypSpineActorChapter4;
    public Transform zypFixedObjectChapter4;
    public TheaterSpineActor zdsSpineActorChapter4;
    public Transform doorTransform;
    public Image maskImage;

    /// <summary>
    /// Set to true while an end sequence plays and back to false near its end.
    /// </summary>
    public bool isAnimation;
    /// <summary>
    /// Index of the act last picked through ClickChapter, starting at 0. GetItem and ClickBoard
    /// branch on it, and it selects the actor board's content.
    /// </summary>
    private int actIndex;
    private int index;

    //第二幕
    private bool isZypFixedChapter2;
    /// <summary>
    /// Act-two placement flags. The photo and the puppet can be placed in either order; whichever
    /// placement completes the pair starts PlaySecondEndAnimation.
    /// </summary>
    private bool isPhotoFixedChapter2;
    //第三幕
    private bool isZypFixedChapter3;
    /// <summary>
    /// Act-three placement flags. PlayThirdEndOnceAllPlaced and FixedZcyAct3 read them together.
    /// </summary>
    private bool isZcyFixedChapter3;
    private bool isRecorderFixedChapter3;

    /// <summary>
    /// Input layer looked up in OnEnable. Handlers are registered on it once it is found.
    /// </summary>
    private KeystrokeLayer layer;

    private bool isContainsPhoto;
    /// <summary>
    /// Set by GetItem. In act index 1 the toolbox returns to the base hint group only when both the
    /// recorder and the knife flags are set.
    /// </summary>
    private bool isContainsRecorder;
    private bool isContainsKnife;
    private bool isContainsBoard;
    /// <summary>
    /// Which top board is open. ClickBoard sets it, and closing a board or a successful placement
    /// resets it to None. The Action4 handler does nothing while it is None.
    /// </summary>
    private TheaterBoardType curBoardType;
    public List<GameObject> allSelect;
    public List<GameObject> allItemPos;

    [Header("初始木牌Select")]
    public GameObject sceneSelect;
    [Header("场景选择Select")]
    public GameObject screenSelect;
    [Header("道具选择Select")]
    public GameObject toolItemSelect;
    #region 第一幕
    [Header("朱朝阳Spine出生点")]
    public GameObject zcySpineHandSelectOne;
    [Header("朱朝阳Spine放置位置点")]
    public GameObject zcySpineHandSelectPosOne;
    [Header("拾取朱晶晶遗相")]
    public GameObject takeRelicSelect;
    [Header("朱朝阳位置点图")]
    public GameObject zcySpinePosIcon;
    #endregion 第一幕
    #region 第二幕
    [Header("朱永平Spine出生位置点")]
    public GameObject zypSpineHandSelectTwo;
    [Header("朱永平Spine放置位置点")]
    public GameObject zypSpineHandSelectPosTwo;
    [Header("朱永平Spine放置位置点图")]
    public GameObject zypSpineHandSelectPosIcon;
    [Header("朱晶晶遗相放置位置点")]
    public GameObject layDowRelicSelect;
    [Header("朱晶晶遗相放置位置点图")]
    public GameObject layDowRelicSelectIcon;
    [Header("朱晶晶遗相图")]
    public Image zjjRelic;
    public GameObject zjjRelicObj;
    [Header("拾取道具:录音笔,刀")]
    public GameObject takeLybDao;

    #endregion 第二幕
    #region 第三幕
    [Header("朱朝阳朱永平Spine出生位置点")]
    public GameObject zcyZypSpineHandSelectThree;
    [Header("朱朝阳Spine放置位置点")]
    public GameObject zcySpinePosHandSelectThree;
    [Header("朱朝阳Spine出生位置点图")]
    public GameObject zcySpinePosHandSelectIcon;
    [Header("朱永平Spine放置位置点")]
    public GameObject zypSpinePosHandSelectThree;
    [Header("朱永平Spine放置位置点图")]
    public GameObject zypSpinePosHandSelectIcon;
    [Header("录音笔放置位置点")]
    public GameObject layDownLybSelect;
    [Header("录音笔放置位置点图")]
    public GameObject layDownLybSelectIcon;
    #endregion 第三幕
    #region 第四幕
    [Header("第四幕木牌拾取位置点")]
    public GameObject takeBoardSelect;
    public Button zcyBoardBtn;
    public GameObject fourBoard;
    [Header("刀放置位置点")]
    public GameObject daoHandSelectPos;
    [Header("刀放置位置点图")]
    public GameObject daoHandSelectPosIcon;
    public HandleSelectUI chapterBoard4SelectUI;
    public GameObject chapterFourBoard;
    /// <summary>
    /// Stays false until PlayThirdEndAnimation reaches its end. Until then Update forces chapter
    /// board 3 to be unclickable every frame.
    /// </summary>
    private bool isFourBoard;
    #endregion

    private void Awake()
    {
        instance = this;
        // Sound effects still playing from the previous screen are stopped before the theater
        // starts.
        SoundManager.instance.StopAllEffect();
    }

    private void OnEnable()
    {
        // The virtual mouse fade state is set to 0 on entry; OnDisable sets the same state on
        // exit.
        QA.virtualMouseUI.SetFadeState(0, 0);
        SoundManager.instance.ChangeMusicVolume(0.25f, 1.50f, null);
        // Registration is handed to Util.DelayExecuteByMono together with a predicate that checks
        // whether the base UI layer can be found yet, because the handlers need that layer.
        Util.DelayExecuteByMono(this, delegate
         {
             layer = KeystrokeManager.FindBaseUILayer(transform);

             // Action1 is forwarded to the virtual mouse as a click, so pad input drives the same
             // click callbacks as the pointer.
             layer.RegisterHandle(InputControlType.Action1, null, (InputControl inputControl) =>
             {
                 QA.virtualMouseUI.ClickMouse(inputControl);
             });
             // Action4 acts as a back button. It undoes whichever top board curBoardType names.
             layer.RegisterHandle(InputControlType.Action4, null, async (InputControl inputControl) =>
             {
                 if (curBoardType == TheaterBoardType.None) return;
                 // The base group is shown immediately; the branches below then close the board
                 // itself.
                 HideAllHandleSelect(() => { sceneOneGroup.SetActiveFast(true); });

                 if (curBoardType == TheaterBoardType.Scene)
                 {
                     // Closing the scene board takes three steps in order: the chapter boards are
                     // hidden, the curtains shrink, and the top boards are rebuilt. curBoardType
                     // becomes None after the chapter boards' half-second delay.
                     await SetChapterObjectState(false, () =>
                     {
                         sceneOneGroup.SetActiveFast(true);
                         curBoardType = TheaterBoardType.None;
                     });
                     // Each curtain is scaled to 0.25 on X, which is the closed layout used in
                     // this case.
                     await SetCurtainState(false);
                     await InitTopBoard();
                 }
                 else if (curBoardType == TheaterBoardType.Tool)
                 {
                     // While an item is being dragged, back only cancels that drag and leaves the
                     // toolbox open. A second press then closes the toolbox.
                     if (QA.dragMan.isDragging)
                     {
                         QA.dragMan.curDragItem.CancelDrag();
                     }
                     else
                     {
                         // The toolbox hide is awaited, so the base group and None state follow
                         // only after it finishes.
                         await toolObject.Hide();
                         sceneOneGroup.SetActiveFast(true);
                         curBoardType = TheaterBoardType.None;
                     }
                 }
                else if (curBoardType == TheaterBoardType.Actor)
                {
                    // The actor board follows the same rule: cancel an active drag first, close
                    // the board on a later press.
                    if (QA.dragMan.isDragging)
                    {
                         QA.dragMan.curDragItem.CancelDrag();
                    }
                    else
                    {
                         // The actor board content for the current act is switched off before
                         // returning to the base state.
                         await actorObject.SetActorState(actIndex, false);
                         sceneOneGroup.SetActiveFast(true);
                         curBoardType = TheaterBoardType.None;
                    }
               }
             });
             // Exit is disabled while the theater runs. PlayFourthEndAnimation turns it back on
             // before hiding the page.
             QA.interfaceUIMan.SetExitState(false, layer);
         }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }
    void Start()
    {
        // Callbacks and drag handlers are wired before InitTopBoard shows the boards, so nothing
        // is clickable without a handler. InitTopBoard is not awaited here.
        ConfigObjectCallback();
        ConfigDrag();
        InitTopBoard();
    }

    private void ConfigObjectCallback()
    {
        for (int i = 0; i < chapterObjectList.Count; i++)
        {
            // The loop counter is copied into a local because the for variable is shared by every
            // iteration. Without the copy, every closure would see the final count.
            var index = i;
            chapterObjectList[i].SetContent(() =>
            {
                ClickChapter(index);
            });
        }

        // The three top boards each play the click sound and open through ClickBoard with their
        // own type.
        sceneObject.SetContent(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
            ClickBoard(TheaterBoardType.Scene);
        });

        toolObject.SetContent(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
            ClickBoard(TheaterBoardType.Tool);
        });

        actorObject.SetContent(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
            ClickBoard(TheaterBoardType.Actor);
        });

        for (int i = 0; i < toolItemList.Count; i++)
        {
            var index = i;
            // Each item click resolves its item through the captured index at call time.
            toolItemList[i].SetContent(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                GetItem(toolItemList[index]);
            });
        }
    }

    /// <summary>
    /// Puts a clicked item into the toolbox. Board clicks are locked while the toolbox opens, and
    /// the act index decides how the toolbox closes afterwards.
    /// </summary>
    private async void GetItem(TheaterToolItem item)
    {
        SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");

        // A type already in curToolTypeList returns here before any board is locked, so a second
        // click on the same kind of item changes nothing.
        if (curToolTypeList.Contains(item.toolType)) return;

        // All three top boards are locked until the toolbox hide below completes and re-enables
        // them.
        sceneObject.canClick = false;
        toolObject.canClick = false;
        actorObject.canClick = false;
        // The item is stored, recorded as held and made draggable inside the Show completion,
        // which runs before GetItem continues.
        await toolObject.Show(() =>
        {
            toolObject.PutItem(item);
            curToolTypeList.Add(item.toolType);
            item.canDrag = true;
        });

        // Only the recorder and knife set a flag. The photo and board cases leave state unchanged.
        switch (item.toolType)
        {
            case TheaterToolType.Recorder:
                isContainsRecorder = true;
                break;
            case TheaterToolType.Knife:
                isContainsKnife = true;
                break;
            case TheaterToolType.Photo:
                break;
            case TheaterToolType.Board:
                break;
        }

        // Only act indexes 0 and 1 have a follow-up branch here. In both, the toolbox hide is
        // started without being awaited, and its completion unlocks the boards.
        switch (actIndex)
        {
            case 0:
                toolObject.Hide(() =>
                {
                    sceneObject.canClick = true;
                    toolObject.canClick = true;
                    actorObject.canClick = true;
                    HideAllHandleSelect(() =>
                    {
                        sceneOneGroup.SetActiveFast(true);
                    });
                });
                break;

            case 1:
                toolObject.Hide(() =>
                {
                    sceneObject.canClick = true;
                    toolObject.canClick = true;
                    actorObject.canClick = true;
                    // In act index 1 the base hint group is restored only after both the recorder
                    // and the knife have been collected, so the first pickup leaves the hints as
                    // they are.
                    if (isContainsRecorder && isContainsKnife)
                    {
                        HideAllHandleSelect(() =>
                        {
                            sceneOneGroup.SetActiveFast(true);
                        });
                    }
                });
                break;
        }
    }
    /// <summary>
    /// Shows or hides every chapter board, then calls showChapter after a fixed delay.
    /// </summary>
    private async UniTask SetChapterObjectState(bool isShow, Action showChapter)
    {
        for (int i = 0; i < chapterObjectList.Count; i++)
        {
            if (isShow)
                chapterObjectList[i].Show();
            else
                chapterObjectList[i].Hide();
        }

        // The fixed half-second wait, not the boards' own animations, decides when showChapter
        // runs.
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        showChapter?.Invoke();
    }

    /// <summary>
    /// Deactivates the fixed set of hint groups listed below and then runs hide. Objects not in
    /// this list, such as the position icons and spawn hints, have to be switched off by the
    /// callers themselves. That is why the drag callbacks turn them off explicitly.
    /// </summary>
    private void HideAllHandleSelect(Action hide = null)
    {
        zcySpineHandSelectOne.SetActiveFast(false);
        zcySpineHandSelectPosOne.SetActiveFast(false);
        takeRelicSelect.SetActiveFast(false);
        sceneOneGroup.SetActiveFast(false);
        sceneTwoGroup.SetActiveFast(false);
        sceneThreeGroup.SetActiveFast(false);
        zcyHandleSelect.SetActiveFast(false);
        sceneFourGroup.SetActiveFast(false);
        sceneSixGroup.SetActiveFast(false);
        zypHandleSelect.SetActiveFast(false);
        sceneSevenGroup.SetActiveFast(false);
        sceneEightGroup.SetActiveFast(false);
        sceneNineGroup.SetActiveFast(false);
        scenerTwelveGroup.SetActiveFast(false);
        // hide runs after the clearing, so whatever it activates stays visible.
        hide?.Invoke();
    }

    /// <summary>
    /// Opens one of the three top boards. The type is stored before the async work starts so that
    /// the Action4 handler can close it at any point.
    /// </summary>
    public void ClickBoard(TheaterBoardType type)
    {
        curBoardType = type;
        HideAllHandleSelect(() =>
        {
            switch (type)
            {
                case TheaterBoardType.Actor:
                    // The toolbox is closed before the actor board opens, so the two never show at
                    // once.
                    toolObject.Hide(() =>
                    {
                        actorObject.SetActorState(actIndex, true, () =>
                   {
                       // Each spawn hint is shown only while its act's placement flag is still
                       // true and only for the matching act. For example, with actIndex 1 and
                       // twoZYP true, zypSpineHandSelectTwo is activated, and
                       // zcySpineHandSelectOne is deactivated if zcyAct is still true.
                       if (zcyAct)
                           zcySpineHandSelectOne.SetActiveFast(actIndex == 0);
                       if (twoZYP)
                           zypSpineHandSelectTwo.SetActiveFast(actIndex == 1);
                       if (threeZCYZYP)
                           zcyZypSpineHandSelectThree.SetActiveFast(actIndex == 2);
                   });
                    });
                    break;
                case TheaterBoardType.Scene:
                    // Opening the scene board clears the other two boards. The curtains then open
                    // to full width, and the chapter boards are shown. The async calls are not
                    // awaited, so they run concurrently.
                    toolObject.Exit();
                    actorObject.Hide();
                    actorObject.SetActorState(actIndex, false);
                    // Curtains are scaled to 1 on X here; SetCurtainState(false) shrinks them to
                    // 0.25.
                    SetCurtainState(true);
                    SetChapterObjectState(true, () =>
                    {
                        sceneTwoGroup.SetActiveFast(true);
                    });
                    break;
                case TheaterBoardType.Tool:
                    toolObject.Show(() =>
                    {
                        sceneThreeGroup.SetActiveFast(true);
                    });
                    break;
            }
        });
    }

    /// <summary>
    /// Switches to the act at index and closes the scene board around it.
    /// </summary>
    public void ClickChapter(int index)
    {
        HideAllHandleSelect(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
            actIndex = index;
            sceneObject.canClick = false;
            // Every background is disabled, then only the chosen act's background is enabled. An
            // index beyond actBackgroundList throws.
            for (int i = 0; i < actBackgroundList.Count; i++)
            {
                actBackgroundList[i].SetActiveFast(false);
            }
            actBackgroundList[index].SetActiveFast(true);
            // Closing the chapter boards, closing the curtains and rebuilding the top boards are
            // started without awaiting, so they overlap in time.
            SetChapterObjectState(false, () =>
            {
                HideAllHandleSelect(() =>
                {
                    sceneOneGroup.SetActiveFast(true);
                });
            });
            SetCurtainState(false);
            // canClick is restored in the same frame it was cleared. InitTopBoard then locks it
            // again until its own delay ends.
            sceneObject.canClick = true;
            InitTopBoard();
        });
    }

    /// <summary>
    /// Ends act one. The dragged puppet is swapped for its fixed pose by collapsing one object to
    /// zero width and widening the other. This "flip" is reused by every act.
    /// </summary>
    private async void PlayFirstEndAnimation()
    {
        isAnimation = true;
        // The puppet is snapped onto its fixed spot in 0.1 s before it collapses, so the swap
        // appears in place.
        await zcySpineChapter1.transform.DOMove(zcyFixedObjectChapter1.transform.position, 0.1f).SetEase(Ease.Linear);
        // Awaiting a DOTween tween through UniTask waits for the tween to complete, so each step
        // starts after the previous one.
        await zcySpineChapter1.transform.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        zcySpineChapter1.gameObject.SetActiveFast(false);
        // The fixed pose is widened to -1, which mirrors it. The top boards are unlocked as soon
        // as this flip finishes, while the rest of the sequence continues.
        await zcyFixedObjectChapter1.transform.DOScaleX(-1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            sceneObject.canClick = true;
            toolObject.canClick = true;
            actorObject.canClick = true;
        });
        //翻身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        // The jump ends at the current local position, so the puppet hops in place: 3 hops with
        // power 6 over 0.6 s.
        await zcyFixedObjectChapter1.DOLocalJump(zcyFixedObjectChapter1.localPosition, 6, 3, 0.6f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        // The same collapse and widen trick reveals the photo item between the two scale tweens.
        await zjjObjectChapter1.transform.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        //拿起道具遗相
        zjjPhotoItem.gameObject.SetActiveFast(true);
        // The photo becomes clickable only after this flip finishes, so it cannot be collected
        // mid-animation.
        await zjjObjectChapter1.transform.DOScaleX(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            //声音
            SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
            zjjPhotoItem.canClick = true;
        });

        // Chapter board 0 is shown in its ended state before the closing dialog.
        chapterObjectList[0].ShowEnd();
        isAnimation = false;

        // isAnimation is already false while this dialog is awaited.
        await QA.dialogUI.AsyncShowDialog(500851);
    }

    //二幕

    private async void FixZypChapter2()
    {
        // Places the act-two puppet with the same flip as act one, then starts the act-two ending
        // if the photo is already placed. The photo's drop callback performs the mirror check, so
        // either order works.
        await zypSpineChapter2.transform.DOMove(zypFixedObjectChapter2.transform.position, 0.1f).SetEase(Ease.Linear);
        //消失
        await zypSpineChapter2.transform.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        zypSpineChapter2.gameObject.SetActiveFast(false);
        //在中间
        await zypFixedObjectChapter2.transform.DOScaleX(1, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        isZypFixedChapter2 = true;

        // For example, if the photo was dropped first, isPhotoFixedChapter2 is already true. This
        // call then completes the pair and starts the ending.
        if (isPhotoFixedChapter2 && isZypFixedChapter2)
        {
            HideAllHandleSelect(() =>
            {
                sceneEightGroup.SetActiveFast(true);
                PlaySecondEndAnimation();
            });
        }
    }
    /// <summary>
    /// Ends act two: a pause, a 1.5 s shake, then a swap to the second figure. After that the knife
    /// and recorder become collectable.
    /// </summary>
    private async void PlaySecondEndAnimation()
    {
        isAnimation = true;
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        //抖动画
        await wyFixedObjectChapter2.DOShakePosition(1.5f, Vector2.one * 3, 40, 90, false, true);

        // The shake has strength 3 on both axes, vibrato 40 and randomness 90, without snapping
        // and fading out. The figure is then collapsed for the swap.
        await wyFixedObjectChapter2.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        zypSpineChapter2.gameObject.SetActiveFast(false);

        // The knife and recorder only become clickable when this flip completes, and the scene
        // returns to sceneEightGroup at the same moment.
        await crazyWyFixedObjectChapter2.DOScaleX(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
         {
             //转身
             SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
             knifeItem.canClick = true;
             recorderItem.canClick = true;
             HideAllHandleSelect(() =>
             {
                 sceneEightGroup.SetActiveFast(true);
             });
         });
        // Chapter board 1 is shown as ended, and chapter board 3 is locked; Update keeps it locked
        // until isFourBoard is set.
        chapterObjectList[1].ShowEnd();
        //木牌捡不起来
        chapterObjectList[3].canClick = false;
        isAnimation = false;

        // The closing dialog is awaited after isAnimation has been cleared.
        await QA.dialogUI.AsyncShowDialog(500852);
    }

    //三幕
    private async void FixZypChapter3()
    {
        //桌子中间
        await zypSpineChapter3.transform.DOMove(zypFixedChapter3.position, 0.1f).SetEase(Ease.Linear);
        //消失
        await zypSpineChapter3.transform.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        // The first flip swaps the dragged puppet for zypFixedChapter3, mirrored at -1.
        zypSpineChapter3.gameObject.SetActiveFast(false);
        await zypFixedChapter3.DOScaleX(-1, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        //半秒过了,跳下桌子
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        // After a half-second pause, a second flip replaces that pose with
        // zypRecorderFixedChapter3. PlayThirdEndAnimation later swaps these two back.
        await zypFixedChapter3.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        zypFixedChapter3.gameObject.SetActiveFast(false);

        await zypRecorderFixedChapter3.DOScaleX(-1, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        // The flag is set only after both flips finish. PlayThirdEndOnceAllPlaced then fires the
        // ending if the other two placements are already done.
        isZypFixedChapter3 = true;
        PlayThirdEndOnceAllPlaced();
    }
    /// <summary>
    /// Places the act-three zcy puppet. It then opens recorderArea, because the recorder drop only
    /// counts as a success once isZcyFixedChapter3 is true.
    /// </summary>
    private async void FixedZcyAct3()
    {
        //桌子中间
        await zcySpineChapter3.transform.DOMove(zcyFixedChapter3.position, 0.1f).SetEase(Ease.Linear);
        //消失
        await zcySpineChapter3.transform.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        zcySpineChapter3.gameObject.SetActiveFast(false);

        await zcyFixedChapter3.DOScaleX(1, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        isZcyFixedChapter3 = true;
        recorderArea.SetActiveFast(true);
        // This direct check covers the case where the recorder flag was set first. Update polls
        // the same condition every frame.
        if (isZypFixedChapter3 && isZcyFixedChapter3 && isRecorderFixedChapter3)
            PlayThirdEndAnimation();
    }
    /// <summary>
    /// Ends act three. The dialog plays first, then the figures are swapped and moved, and the
    /// sequence finishes by unlocking act four through isFourBoard.
    /// </summary>
    private async void PlayThirdEndAnimation()
    {
        await QA.dialogUI.AsyncShowDialog(500853);

        // Clearing this flag stops ClickBoard from showing the act-three spawn hint again. Hiding
        // the recorder removes it from the stage.
        threeZCYZYP = false;
        recorderItem.gameObject.SetActiveFast(false);

        isAnimation = true;
        // The recorder pose collapses, and zypFixedChapter3 is re-enabled and widened, reversing
        // the swap done in FixZypChapter3.
        await zypRecorderFixedChapter3.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        zypFixedChapter3.gameObject.SetActiveFast(true);
        zypRecorderFixedChapter3.gameObject.SetActiveFast(false);
        await zypFixedChapter3.DOScaleX(-1, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        // This jump is not awaited, so it starts 0.2 s before the awaited jump below and the two
        // overlap.
        zcyFixedObjectChapter1.DOLocalJump(zcyFixedObjectChapter1.localPosition, 6, 3, 0.6f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(0.20f));
        await zypFixedChapter3.DOLocalJump(zypFixedChapter3.localPosition, 6, 3, 0.6f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        await zypFixedChapter3.DOScaleX(1, 0.2f).SetEase(Ease.Linear);
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        TheaterRole role = zypFixedChapter3.GetComponent<TheaterRole>();
        // One value drives both the move duration and the wait below, keeping the two in step.
        float moveTime = 2;

        SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/Character movement");
        // The figure walks to local x 520 at its current height over moveTime seconds.
        role.MoveToPos(new Vector3(520, zypFixedChapter3.transform.localPosition.y, 0), moveTime);
        // With moveTime 2 the wait is 3 s, so the move finishes and a further second passes before
        // the next flip.
        await UniTask.Delay(TimeSpan.FromSeconds(moveTime + 1));
        await zcyFixedChapter3.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        // zcy is swapped for its board-holding pose.
        await zcyBoarderFixedChapter3.DOScaleX(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        });
        chapterObjectList[2].ShowEnd();
        // From here on Update stops locking chapter board 3, so the fourth act can be chosen.
        isFourBoard = true;
        isAnimation = false;
    }

    //四幕
    private async void PlayFourthEndAnimation()
    {
        // Ends act four and leaves the theater. The sequence closes the page, so its last steps
        // must stay in this order.
        isAnimation = true;
        await zypFixedObjectChapter4.DOScaleX(0, 0.2f).SetEase(Ease.Linear);
        //转身
        await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Puppet flips");
        // The spine actor takes the place of the collapsed fixed pose and plays its idle animation
        // once.
        zypSpineActorChapter4.gameObject.SetActiveFast(true);
        zypSpineActorChapter4.PlayAnimation("Fade-doll-idle2", false);
        await zypSpineActorChapter4.ChangeDirection(-1, 0.2f);
        // The door turns to -80 degrees on Y over 0.5 s. Its sound plays when the rotation
        // completes.
        await doorTransform.DOLocalRotate(new Vector3(0, -80, 0), 0.5f).SetEase(Ease.Linear).OnComplete(() => { SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/zuihoukaimen"); });
        await UniTask.Delay(TimeSpan.FromSeconds(0.38f));
        await QA.dialogUI.AsyncShowDialog(500645);
        zdsSpineActorChapter4.PlayAnimation("Fade-doll-idle2", false);

        // The second actor turns instantly (duration 0) and walks for 3 s to a point 100 units
        // right of the first actor.
        zdsSpineActorChapter4.ChangeDirection(-1, 0);
        zdsSpineActorChapter4.MoveToPos(zypSpineActorChapter4.transform.localPosition + new Vector3(100, 0, 0), 3);
        // The first actor turns back 1.5 s into that walk on a realtime timer, which runs in
        // parallel with the awaited delay below.
        Util.DelayExecuteWithSecondsRealtime(1.5f, () =>
        {
            zypSpineActorChapter4.ChangeDirection(1, 0.2f);
        });
        // The 4 s wait covers the 3 s walk plus a margin before the next dialog.
        await UniTask.Delay(TimeSpan.FromSeconds(4));
        await QA.dialogUI.AsyncShowDialog(500646);
        // The first actor is snapped onto the second one's position and moved last among its
        // siblings, so it draws on top. Both then play the same animation.
        zypSpineActorChapter4.transform.DOMove(zdsSpineActorChapter4.transform.position, 0.1f).SetEase(Ease.Linear);
        zypSpineActorChapter4.transform.SetAsLastSibling();
        zypSpineActorChapter4.PlayAnimation("doll-dadou", false);
        zdsSpineActorChapter4.transform.DOLocalMove(zdsSpineActorChapter4.transform.localPosition + new Vector3(80, 0, 0), 0.1f).SetEase(Ease.Linear);
        zdsSpineActorChapter4.PlayAnimation("doll-dadou", false);
        // The two sound effects are timed by these delays: one 0.15 s after the animations start,
        // the other 5.333 s later.
        await UniTask.Delay(TimeSpan.FromSeconds(0.15f));
        SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/cisha as");
        await UniTask.Delay(TimeSpan.FromSeconds(5.333f));
        SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/daodi");
        await QA.dialogUI.AsyncShowDialog(500647);
        zypSpineActorChapter4.PlayAnimation("doll-shuohua", false);
        await QA.dialogUI.AsyncShowDialog(500648);
        chapterObjectList[3].ShowEnd();
        // The task is added after chapter board 3 has been shown as ended, and before the fade.
        QA.taskMan.AddTaskId(300454);
        isAnimation = false;
        // The mask fades to fully opaque over 0.5 s and is held for a second before the page is
        // hidden.
        await maskImage.DOFade(1, 0.5f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        // Exit is re-enabled before the page is hidden. The page is then closed, and the follow-up
        // event is raised.
        QA.interfaceUIMan.SetExitState(true, null);
        QA.interfaceUIMan.HidePage("ChapterFourTheater");
        QA.eventTriggerCtrl.HandleEventWithId("O2_1");
    }
    /// <summary>
    /// Wires drag behaviour for every puppet and item. Each item gets a lambda that shows its drop
    /// target and one that receives success and either commits the placement or puts the item back.
    /// </summary>
    private void ConfigDrag()
    {
        // PlayFirstEndAnimation is handed over as the third argument. The delegate after it clears
        // the hints and shows the act-one drop target and its icon.
        zcySpineChapter1.ConfigDrag("doll-idle", "Fade-doll-idle", PlayFirstEndAnimation, delegate
        {
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                zcySpinePosIcon.SetActiveFast(true);
                zcySpineHandSelectPosOne.SetActiveFast(true);
            });
        }, (success) =>
        {
            // On success, zcyAct is cleared so ClickBoard stops offering this puppet, and the
            // relic pickup hint appears. On failure the spawn hint is restored so the drag can be
            // retried.
            HideAllHandleSelect(() =>
            {
                if (success)
                {
                    SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                    zcyAct = false;
                    zcySpinePosIcon.SetActiveFast(false);
                    takeRelicSelect.SetActiveFast(true);
                    curBoardType = TheaterBoardType.None;
                }
                else
                {
                    HideAllHandleSelect(() =>
                    {
                        zcySpinePosIcon.SetActiveFast(false);
                        zcySpineHandSelectOne.SetActiveFast(true);
                    });
                }
            });
        });
        // The photo is dragged out of the toolbox: the toolbox closes and the relic drop target is
        // shown.
        zjjPhotoItem.ConfigDrag(() =>
        {
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                //特效显示
                layDowRelicSelectIcon.SetActiveFast(true);
                layDowRelicSelect.SetActiveFast(true);
                toolObject.Hide();
            });
        }, (success) =>
        {
            // A successful drop makes the relic image fully opaque at once (duration 0), hides the
            // draggable copy and drops Photo from the held list.
            if (success)
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                //遗相实体出现
                zjjRelic.DOColor(new Color(1, 1, 1, 1), 0);
                zjjRelicObj.SetActiveFast(false);
                //遗相放到地上
                isPhotoFixedChapter2 = true;
                layDowRelicSelectIcon.SetActiveFast(false);

                layDowRelicSelectIcon.SetActiveFast(false);
                if (curToolTypeList.Contains(TheaterToolType.Photo))
                    curToolTypeList.Remove(TheaterToolType.Photo);
                // This is the mirror of the check in FixZypChapter2. If the puppet is already
                // placed, the ending starts; otherwise the scene returns to the base group.
                if (isPhotoFixedChapter2 && isZypFixedChapter2)
                {
                    PlaySecondEndAnimation();
                }
                else
                {
                    HideAllHandleSelect(() =>
                    {
                        sceneOneGroup.SetActiveFast(true);
                    });
                }
                curBoardType = TheaterBoardType.None;
                return;
            }
            else
            {
                // On a failed drop the photo goes back into the toolbox.
                layDowRelicSelectIcon.SetActiveFast(false);
                toolObject.PutItem(zjjPhotoItem);
                HideAllHandleSelect(() =>
                {
                    sceneOneGroup.SetActiveFast(true);
                });
            }
        },
        () =>
        {
        },
        () =>
        {
            // The remaining three lambdas are empty apart from this one, which closes the toolbox.
            toolObject.Hide();
        },
        () =>
        {
        });

        // The act-two puppet follows the act-one pattern, with FixZypChapter2 as the placement
        // routine.
        zypSpineChapter2.ConfigDrag("doll-idle", "Fade-doll-idle", FixZypChapter2, delegate
        {
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                zypSpineHandSelectPosIcon.SetActiveFast(true);
                zypSpineHandSelectPosTwo.SetActiveFast(true);
            });
        }, (success) =>
        {
            HideAllHandleSelect(() =>
            {
                if (success)
                {
                    SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                    // Clearing twoZYP stops ClickBoard from showing this puppet's spawn hint
                    // again.
                    twoZYP = false;
                    sceneOneGroup.SetActiveFast(true);
                    zypSpineHandSelectPosIcon.SetActiveFast(false);
                    curBoardType = TheaterBoardType.None;
                }
                else
                {
                    zypSpineHandSelectPosIcon.SetActiveFast(false);

                    zypSpineHandSelectTwo.SetActiveFast(true);
                }
            });
        });
        // The recorder drag shows its drop target and closes the toolbox.
        recorderItem.ConfigDrag(() =>
        {
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                layDownLybSelect.SetActiveFast(true);

                toolObject.Hide();
            });
        }, (success) =>
        {
            // The drop counts only once zcy is fixed in act three. An earlier drop takes the else
            // branch and returns the recorder to the toolbox.
            if (success && isZcyFixedChapter3)
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                // Only the flag is set here. The ending starts through FixedZcyAct3 or the Update
                // poll once all three act-three flags are true.
                isRecorderFixedChapter3 = true;
                layDownLybSelectIcon.SetActiveFast(false);
                HideAllHandleSelect(() =>
                {
                    curBoardType = TheaterBoardType.None;

                });
            }
            else
            {
                HideAllHandleSelect(() =>
                {
                    layDownLybSelectIcon.SetActiveFast(false);
                    toolObject.PutItem(recorderItem);
                    sceneOneGroup.SetActiveFast(true);
                });
            }
        },
        () =>
        {
        },
        () =>
        {
            toolObject.Hide();
        },
        () =>
        {
        });

        // The act-three zcy puppet uses FixedZcyAct3 as its placement routine.
        zcySpineChapter3.ConfigDrag("doll-idle", "Fade-doll-idle", FixedZcyAct3, delegate
        {
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                zcySpinePosHandSelectIcon.SetActiveFast(true);
                zcySpinePosHandSelectThree.SetActiveFast(true);
            });
        }, (success) =>
        {
            HideAllHandleSelect(() =>
            {
                if (success)
                {
                    SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                    curBoardType = TheaterBoardType.None;
                    zcySpinePosHandSelectIcon.SetActiveFast(false);
                    // isZcyFixedChapter3 is set here as well as in FixedZcyAct3, and the actor
                    // board content is switched off.
                    isZcyFixedChapter3 = true;
                    sceneOneGroup.SetActiveFast(true);
                    actorObject.SetActorState(actIndex, false);
                }
                else
                {
                    HideAllHandleSelect(() =>
                    {
                        zcySpinePosHandSelectIcon.SetActiveFast(false);
                        zcyZypSpineHandSelectThree.SetActiveFast(true);
                    });
                    //退回
                    return;
                }
            });
        });
        // The act-three zyp puppet uses FixZypChapter3. On failure both its target and icon are
        // cleared.
        zypSpineChapter3.ConfigDrag("doll-idle", "Fade-doll-idle", FixZypChapter3, delegate
        {
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                zypSpinePosHandSelectIcon.SetActiveFast(true);
                zypSpinePosHandSelectThree.SetActiveFast(true);
            });
        }, (success) =>
        {
            if (success)
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                HideAllHandleSelect(() =>
                {
                    zypSpinePosHandSelectIcon.SetActiveFast(false);
                    sceneOneGroup.SetActiveFast(true);
                });
                curBoardType = TheaterBoardType.None;
                return;
            }
            else
            {
                HideAllHandleSelect(() =>
                {
                    zypSpinePosHandSelectIcon.SetActiveFast(false);
                    zypSpinePosHandSelectThree.SetActiveFast(false);
                });
                //退回
                return;
            }
        });

        // Taking the board hides its button, shows fourBoard and adds chapterFourBoard to the
        // selection targets of chapterBoard4SelectUI. Each click appends another entry, and the
        // button hides itself once clicked.
        zcyBoardBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
            zcyBoardBtn.gameObject.SetActiveFast(false);
            fourBoard.SetActiveFast(true);
            chapterBoard4SelectUI.posGoList.Add(chapterFourBoard);
            HideAllHandleSelect(() =>
            {
                sceneOneGroup.SetActiveFast(true);
            });

            curBoardType = TheaterBoardType.None;
        });

        // The knife drag closes the toolbox first, then shows the knife drop target and its icon.
        knifeItem.ConfigDrag(() =>
        {
            toolObject.Hide();
            HideAllHandleSelect(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/tuozhuai");
                daoHandSelectPos.SetActiveFast(true);
                daoHandSelectPosIcon.SetActiveFast(true);
            });
        }, (success) =>
        {
            HideAllHandleSelect(() =>
            {
                if (success)
                {
                    SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                    // A successful knife drop removes Knife from the held list, hides the knife
                    // and starts the act-four ending.
                    if (curToolTypeList.Contains(TheaterToolType.Knife))
                        curToolTypeList.Remove(TheaterToolType.Knife);
                    daoHandSelectPosIcon.SetActiveFast(false);
                    isPhotoFixedChapter2 = true;
                    knifeItem.gameObject.SetActiveFast(false);
                    PlayFourthEndAnimation();
                    curBoardType = TheaterBoardType.None;
                }
                else
                {
                    // A failed drop returns the knife to the toolbox and restores the base group.
                    daoHandSelectPosIcon.SetActiveFast(false);
                    sceneOneGroup.SetActiveFast(true);
                    toolObject.PutItem(knifeItem);
                }
            });
        },
        () =>
        {
        },
        () =>
        {
            toolObject.Hide(() =>
            {
            });
        },
        () =>
        {
        });
    }

    /// <summary>
    /// Rebuilds the three top boards. Everything is locked first, and each board unlocks in its own
    /// show or hide completion.
    /// </summary>
    private async UniTask InitTopBoard()
    {
        sceneObject.canClick = false;
        toolObject.canClick = false;
        actorObject.canClick = false;

        // During this half-second no board accepts clicks, which covers the closing animations
        // started by the callers.
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        // The scene board and the toolbox are not awaited. Only the actor board's Show is awaited,
        // so the method may return before the other two finish.
        sceneObject.Show(() =>
        {
            sceneObject.canClick = true;
        });
        toolObject.Hide(() =>
        {
            toolObject.canClick = true;
        });

        await actorObject.Show(() =>
        {
            actorObject.canClick = true;
        });
    }

    /// <summary>
    /// Scales every curtain on X at once, to 1 when shown and 0.25 when hidden, over 0.38 s.
    /// </summary>
    private async UniTask SetCurtainState(bool isShow)
    {
        float time = 0.38f;
        for (int i = 0; i < curtainList.Count; i++)
        {
            curtainList[i].DOScaleX(isShow ? 1 : 0.25f, time).SetEase(Ease.Linear);
        }

        // The wait uses the same duration as the tweens instead of awaiting them, so it returns
        // when they should be done.
        await UniTask.Delay(TimeSpan.FromSeconds(time));
    }
    /// <summary>
    /// Polls every frame for the act-three ending and keeps chapter board 3 locked until act three
    /// has ended.
    /// </summary>
    private void Update()
    {
        PlayThirdEndOnceAllPlaced();
        // Without this per-frame lock, chapter board 3 could be clicked before act three is
        // finished.
        if (!isFourBoard)
            chapterObjectList[3].canClick = false;
    }

    /// <summary>
    /// Polls for all three act-three placements. The flags are cleared right after the end
    /// animation starts, so this branch runs once per completion. The recorder also leaves the
    /// held tool list.
    /// </summary>
    private void PlayThirdEndOnceAllPlaced()
    {
        if (isZypFixedChapter3 && isZcyFixedChapter3 && isRecorderFixedChapter3)
        {
            if (curToolTypeList.Contains(TheaterToolType.Recorder))
                curToolTypeList.Remove(TheaterToolType.Recorder);
            PlayThirdEndAnimation();
            isZypFixedChapter3 = false;
            isZcyFixedChapter3 = false;
            isRecorderFixedChapter3 = false;
        }
    }

    private void OnDisable()
    {
        // Leaving the theater raises the "O2" event and sets the virtual mouse fade state back to
        // 0.
        QA.eventTriggerCtrl.HandleEventWithId("O2");
        QA.virtualMouseUI.SetFadeState(0, 0);
    }
}
