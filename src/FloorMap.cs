/*
 * Runs a puzzle in which the player drags three roles onto three circles. Each placement plays a
 * reaction, and the start button then plays one of six story sequences, chosen by which circle
 * each role occupies. Start wires the reset inputs, caches anchor positions, binds roles and
 * circles by list position and configures dragging. Dragging is enabled only after the intro tween
 * and dialog finish. The drop handler keeps FloorMapRole.currentCircle and
 * FloorMapCircle.floorMapRole in step. isPlayingStory and each role's isPlayingPlaceAnim gate the
 * start button and both reset handlers.
 */
using System;
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;
using Cysharp.Threading.Tasks;

public class FloorMap : MonoBehaviour
{
    // 开始按钮
    public Button startBtn;
    // 复原按钮
    public Button resetBtn;

    // 影子
    public GameObject shadowObj;
    // 影子的目标位置
    public Transform shadowTarget;

    /// <summary>
    /// Order matters: Start binds elements 0, 1 and 2 to zcy, yl and pp, and the story key built in
    /// the start handler concatenates circle indices in this list order, so reordering the list
    /// changes which sequence plays.
    /// </summary>
    public List<FloorMapRole> floorMapRoleList;
    /// <summary>
    /// Start binds elements 0, 1 and 2 to firstCircle, secondCircle and bellCircle, but the story
    /// key uses each circle's own index field, not its position here, so the two must agree for the
    /// sequences to animate the circles the key names.
    /// </summary>
    public List<FloorMapCircle> floorMapCircleList;

    /// <summary>
    /// Shown each frame by Update only while the operating mode is Console, and hidden otherwise.
    /// </summary>
    public GameObject resetTips;

    /// <summary>
    /// Role currently being dragged; set when a drag begins and set back to null at the end of
    /// every drop, matched or not.
    /// </summary>
    private FloorMapRole dragRole;

    // 左
    private FloorMapRole zcy;
    // 中
    private FloorMapRole yl;
    // 右
    private FloorMapRole pp;

    // 第一个拖放区域
    private FloorMapCircle firstCircle;
    // 第二个拖放区域
    private FloorMapCircle secondCircle;
    // 倒铃铛
    private FloorMapCircle bellCircle;

    /// <summary>
    /// World positions read in Start from scene objects named FirstFloorPos, SecondFloorPos and
    /// ExitPos. Sequences walk characters to secondFloorPos, teleport them to firstFloorPos and
    /// walk them on to exitPos.
    /// </summary>
    private Vector3 firstFloorPos;
    private Vector3 secondFloorPos;
    private Vector3 exitPos;

    /// <summary>
    /// True from the moment a story sequence starts until that sequence clears it, usually in the
    /// callback of its closing dialog; while set, the start button is disabled and both reset
    /// handlers return early.
    /// </summary>
    private bool isPlayingStory;

    /// <summary>
    /// Assigned only inside the deferred callback in Start, so it stays null until that callback
    /// runs.
    /// </summary>
    private KeystrokeLayer layer;

    /// <summary>
    /// Undoes what this scene turns on: stops the bell effect that some sequences start and shows
    /// the operating tips again, which Start hid.
    /// </summary>
    private void OnDisable()
    {
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Class bell");
        GameController.manager.operatingTipsUI.SetShowState(true);
    }

    /// <summary>
    /// async void so Unity can call it as a message; everything up to the shadow tween runs
    /// synchronously in one frame, and the roles become draggable only after the tween and the
    /// intro dialog complete.
    /// </summary>
    private async void Start()
    {
        GameController.manager.operatingTipsUI.SetShowState(false);

        // Keystroke registration is deferred; the second delegate tests that a base UI layer can
        // be found for this transform, the same lookup the first delegate then stores in layer.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            // Action3 mirrors the reset button. It is ignored while any role plays a placement
            // animation or a story runs; otherwise the board is reset behind the loading screen,
            // with a 0.8 second pause before the screen hides.
            layer.RegisterHandle(InputControlType.Action3, null, async inputControl =>
            {
                if (yl.isPlayingPlaceAnim || zcy.isPlayingPlaceAnim || pp.isPlayingPlaceAnim || isPlayingStory)
                {
                    return;
                }

                await GameController.manager.sceneLoadingUI.AsyncShow(-1);
                ResetAll();
                await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
                await GameController.manager.sceneLoadingUI.AsyncHide(-1);
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);


        // A local function so the same guard-and-reset logic can be handed to resetBtn. It reads
        // the cached roles, which are assigned later in this synchronous part of Start, before any
        // click can be processed.
        async void ResetClickHandler()
        {
            if (yl.isPlayingPlaceAnim || zcy.isPlayingPlaceAnim || pp.isPlayingPlaceAnim || isPlayingStory)
            {
                return;
            }

            await GameController.manager.sceneLoadingUI.AsyncShow(-1);
            ResetAll();
            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
            await GameController.manager.sceneLoadingUI.AsyncHide(-1);
        }

        resetBtn.onClick.AddListener(ResetClickHandler);

        // GameObject.Find returns null when no active object has that name, so a missing anchor
        // makes these lines throw and the rest of Start never runs.
        firstFloorPos = GameObject.Find("FirstFloorPos").transform.position;
        secondFloorPos = GameObject.Find("SecondFloorPos").transform.position;
        exitPos = GameObject.Find("ExitPos").transform.position;

        // 应该是和 role 的数组顺序 绑定的
        zcy = floorMapRoleList[0];
        // Needs at least three roles in the list; fewer makes these index reads throw before
        // dragging is configured.
        yl = floorMapRoleList[1];
        pp = floorMapRoleList[2];

        // Needs at least three circles. The sequences use teacher on the first circle, teacher and
        // teacher2 on the second, and only RingBell on the bell circle.
        firstCircle = floorMapCircleList[0];
        secondCircle = floorMapCircleList[1];
        bellCircle = floorMapCircleList[2];

        QA.interfaceUIMan.SetExitState(false, null);

        // Records starting placement through InitPos before any drag or story can move a role or
        // teacher.
        for (int i = 0; i < floorMapRoleList.Count; i++)
        {
            floorMapRoleList[i].InitPos();
        }

        // Teachers are optional per circle, so each is null-checked; the same checks recur in the
        // start handler, the drop handler and ResetAll.
        for (int i = 0; i < floorMapCircleList.Count; i++)
        {
            if (floorMapCircleList[i].teacher != null)
            {
                floorMapCircleList[i].teacher.InitPos();
            }

            if (floorMapCircleList[i].teacher2 != null)
            {
                floorMapCircleList[i].teacher2.InitPos();
            }
        }

        // Builds a key from the circle index of each role, taken in list order. Example: zcy on
        // circle 2, yl on circle 0 and pp on circle 1 gives "201", which plays ShowAnim201.
        startBtn.onClick.AddListener(async () =>
        {
            string theSum = "";

            // Any role left off the board aborts with a tip before anything is reset, so
            // isPlayingStory stays false and the player can keep arranging.
            for (int i = 0; i < floorMapRoleList.Count; i++)
            {
                if (floorMapRoleList[i].currentCircle == null)
                {
                    QA.dialogUI.ShowTip("100004_common_36", null);
                    return;
                }

                theSum += floorMapRoleList[i].currentCircle.index;
            }

            // Clears placement animations on every role and hides teacher emotions, so each
            // sequence starts from neutral poses.
            for (int i = 0; i < floorMapRoleList.Count; i++)
            {
                floorMapRoleList[i].ResetSelfAnim();
            }

            for (int i = 0; i < floorMapCircleList.Count; i++)
            {
                if (floorMapCircleList[i].teacher != null)
                {
                    floorMapCircleList[i].teacher.HideEmotion(false);
                }
            }

            // Set before the switch. Each sequence clears it itself, because several of them
            // return while their ending is still scheduled on a timer or a move callback.
            isPlayingStory = true;

            // The cases cover the six orderings of 0, 1 and 2. The drop handler never puts two
            // roles on one circle, so three distinct indices from that set always produce one of
            // these keys.
            switch (theSum)
            {
                case "012":
                {
                    await ShowAnim012();
                }
                    break;
                case "021":
                {
                    await ShowAnim021();
                }
                    break;
                case "102":
                {
                    await ShowAnim102();
                }
                    break;
                case "120":
                {
                    await ShowAnim120();
                }
                    break;
                case "201":
                {
                    await ShowAnim201();
                }
                    break;
                case "210":
                {
                    await ShowAnim210();
                }
                    break;
            }
        });


        // 配置拖拽
        for (int i = 0; i < floorMapRoleList.Count; i++)
        {
            // Copy of the loop variable, so each drag lambda captures its own role index instead
            // of the final loop value.
            int index = i;
            // Drag start records the role, shows its idle sprite as the drag image and hides the
            // role itself. The drop delegate reads QA.dragMan.floorMapCircle as the target circle,
            // and it always shows the role again at the end.
            QA.dragMan.ConfigDrag(floorMapRoleList[index].gameObject,
                (onDragItem) =>
                {
                    dragRole = floorMapRoleList[index];
                    onDragItem.ShowDragImage(floorMapRoleList[index].idleSprite);
                    floorMapRoleList[index].Hide();
                }, null, (onDragItem) =>
                {
                    // A null target means the drop hit no circle, so no link changes and the role
                    // reappears where it was.
                    if (QA.dragMan.floorMapCircle != null)
                    {
                        // 目标圆位上当前停放的角色
                        FloorMapRole theRole = QA.dragMan.floorMapCircle.floorMapRole;
                        // 当前角色是从一个圆环中拖动过来的
                        if (dragRole.currentCircle != null)
                        {
                            FloorMapCircle oldCircle = dragRole.currentCircle;
                            // 目标圆位中 有角色
                            if (theRole != null)
                            {
                                // Swap trace: zcy on circle 0 dropped on circle 1 holding yl gives
                                // oldCircle 0 and newCircle 1. zcy ends on circle 1, yl on circle
                                // 0, and both circles' floorMapRole are rewritten to match.
                                // Dropping a role back on its own circle makes theRole the dragged
                                // role, so the links stay the same and its placement reaction
                                // replays.
                                FloorMapCircle newCircle = theRole.currentCircle;
                                // 交换
                                dragRole.currentCircle = newCircle;
                                theRole.currentCircle = oldCircle;

                                oldCircle.floorMapRole = theRole;
                                newCircle.floorMapRole = dragRole;
                                dragRole.SetPosition();
                                theRole.SetPosition();

                                // Teachers of both affected circles are reset before
                                // SetPlaceState, which can bring them on again through
                                // PlayMeetTeacherAnim.
                                if (theRole.currentCircle.teacher != null)
                                {
                                    theRole.currentCircle.teacher.ResetSelfAnim();
                                }

                                if (dragRole.currentCircle.teacher != null)
                                {
                                    dragRole.currentCircle.teacher.ResetSelfAnim();
                                }

                                // SetPlaceState is async void and is not awaited, so the two
                                // roles' placement reactions run at the same time.
                                SetPlaceState(dragRole.currentCircle, dragRole);
                                SetPlaceState(theRole.currentCircle, theRole);
                            }
                            // 目标圆位中 没有角色
                            else
                            {
                                // Moving to an empty circle clears the old circle's link, resets
                                // the old circle and fully resets its teacher, then places the
                                // role on the new circle.
                                oldCircle.floorMapRole = null;
                                dragRole.currentCircle = QA.dragMan.floorMapCircle;
                                QA.dragMan.floorMapCircle.floorMapRole = dragRole;
                                dragRole.SetPosition();
                                SetPlaceState(dragRole.currentCircle, dragRole);
                                oldCircle.ResetSelf();
                                if (oldCircle.teacher != null)
                                {
                                    oldCircle.teacher.ResetAll();
                                }
                            }
                        }
                        // 不是从一个环中拖动过来的
                        else
                        {
                            // 目标为空
                            if (theRole == null)
                            {
                                // From outside the board onto an empty circle, the role is linked
                                // and placed. Onto an occupied circle nothing changes, so the role
                                // simply reappears where it started.
                                QA.dragMan.floorMapCircle.floorMapRole = dragRole;
                                dragRole.currentCircle = QA.dragMan.floorMapCircle;
                                dragRole.SetPosition();
                                SetPlaceState(dragRole.currentCircle, dragRole);
                            }
                        }
                    }

                    // Cleared on every drop, so a later drag never sees the previous role.
                    dragRole = null;
                    floorMapRoleList[index].Show();
                });
        }

        // Moves the shadow to its target over 2 seconds and waits for that before the intro
        // dialog, which is also awaited.
        await DOTween.To(() => shadowObj.transform.localPosition,
            (x) => { shadowObj.transform.localPosition = x; },
            shadowTarget.localPosition, 2);
        await QA.dialogUI.AsyncShowDialog(500545);

        // Dragging is switched on only here, so no drop or placement reaction can happen during
        // the intro.
        for (int i = 0; i < floorMapRoleList.Count; i++)
        {
            floorMapRoleList[i].SetDragState();
        }
    }


    /// <summary>
    /// Plays the reaction for a role placed on a circle, chosen by circle.index and roleName.
    /// isPlayingPlaceAnim stays true until the last await, which keeps the start button disabled.
    /// Example: pp dropped on circle 1 plays the knock sound, opens the door and shows the teacher,
    /// sets pp to Idle with Chat, and after 0.5 seconds sets the teacher's emotion to Question.
    /// Every reaction on index 0 and 1, except zcy on 1, needs circle.teacher; index 2 never
    /// touches the teacher.
    /// </summary>
    public async void SetPlaceState(FloorMapCircle circle, FloorMapRole role)
    {
        role.ResetSelfAnim();
        role.isPlayingPlaceAnim = true;
        // The role and circle are reset before any reaction step, so a replay on the same circle
        // starts from the reset state.
        circle.ResetSelf();

        if (circle.index == 0)
        {
            if (role.roleName == RoleName.ZCY)
            {
                await PlayMeetTeacherAnim(circle);

                role.ChangeState(RoleState.Idle);
                role.ChangeEmotion(Emotion.Mess);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                circle.teacher.ChangeEmotion(Emotion.Chat);
            }
            else if (role.roleName == RoleName.YL)
            {
                await PlayMeetTeacherAnim(circle);

                role.ChangeState(RoleState.Idle);
                role.ChangeEmotion(Emotion.Steal);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                circle.teacher.ChangeEmotion(Emotion.Chat);
            }
            else if (role.roleName == RoleName.PP)
            {
                await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 2/ppknock");
                await PlayMeetTeacherAnim(circle);

                role.ChangeState(RoleState.Idle);
                role.ChangeEmotion(Emotion.Chat);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                circle.teacher.ChangeEmotion(Emotion.Question);
            }
        }
        else if (circle.index == 1)
        {
            if (role.roleName == RoleName.ZCY)
            {
                role.ChangeState(RoleState.StandHand);
            }
            else if (role.roleName == RoleName.YL)
            {
                await PlayMeetTeacherAnim(circle);

                role.ChangeState(RoleState.Idle);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                role.ChangeEmotion(Emotion.Steal);
            }
            else if (role.roleName == RoleName.PP)
            {
                await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 2/ppknock");
                await PlayMeetTeacherAnim(circle);

                role.ChangeState(RoleState.Idle);
                role.ChangeEmotion(Emotion.Chat);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                circle.teacher.ChangeEmotion(Emotion.Question);
            }
        }
        else if (circle.index == 2)
        {
            if (role.roleName == RoleName.ZCY)
            {
                role.ChangeState(RoleState.RaiseHand);
                role.ChangeEmotion(Emotion.Snicker);
            }
            else if (role.roleName == RoleName.YL)
            {
                role.ChangeState(RoleState.RaiseHand);
                role.ChangeEmotion(Emotion.Snicker);
            }
            else if (role.roleName == RoleName.PP)
            {
                role.ChangeState(RoleState.RaiseHand);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                role.ChangeEmotion(Emotion.Mess);
            }
        }

        role.isPlayingPlaceAnim = false;
    }


    /// <summary>
    /// Hides the teacher at once, opens the circle's door, then awaits the teacher's AsyncShow
    /// before setting it to Idle. Callers wait for all of this before changing the role's state and
    /// emotion.
    /// </summary>
    private async UniTask PlayMeetTeacherAnim(FloorMapCircle circle)
    {
        circle.teacher.Hide(0);
        circle.OpenDoor();
        await circle.teacher.AsyncShow();
        circle.teacher.ChangeState(RoleState.Idle);
    }


    // 012
    private async UniTask ShowAnim012()
    {
        // Sequence for key "012": pp raises a hand twice and then cries; after dialog 500759, zcy
        // and the first teacher hide and yl sneaks past the second teacher.
        pp.ChangeStateAnim(RoleState.RaiseHand);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        pp.StopStateAnim();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        pp.ChangeStateAnim(RoleState.RaiseHand);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        pp.ChangeStateAnim(RoleState.Cry);

        firstCircle.teacher.ShowEmotion();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        await QA.dialogUI.AsyncShowDialog(500759);

        zcy.ChangeEmotion(Emotion.Mess);
        await firstCircle.teacher.AsyncHide(0.5f);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        await zcy.AsyncHide(0.5f);

        yl.ChangeEmotion(Emotion.Steal);
        await yl.MoveToPos(secondCircle.teacher.transform.position, 1.2f);
        // Not awaited: yl walks to secondFloorPos over 3.8 seconds, then in the completion
        // callback hides, jumps to firstFloorPos and walks to exitPos. The following lines run on
        // their own timers meanwhile.
        yl.MoveToPos(secondFloorPos, 3.8f, async () =>
        {
            await yl.AsyncHide(0.2f);
            yl.transform.position = firstFloorPos;
            await yl.AsyncShow(0.5f);
            yl.MoveToPos(exitPos, 5f, () => { yl.Hide(0.2f); });
        });
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        secondCircle.teacher.ChangeEmotion(Emotion.Question);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        secondCircle.teacher.ChangeEmotion(Emotion.Exclamation);
        QA.dialogUI.ShowDialog(500860);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        
        // Ending shared with 102: DOTween.KillAll stops any moves still running, such as yl's
        // chained walk. Positions are then snapped to exitPos and the board is reset while the
        // loading screen covers it.
        await GameController.manager.sceneLoadingUI.AsyncShow();
        DOTween.KillAll();
        yl.transform.position = exitPos;
        secondCircle.teacher2.transform.position = exitPos;
        ResetAll();
        await GameController.manager.sceneLoadingUI.AsyncHide();

        // isPlayingStory is cleared only when this dialog finishes, so input stays blocked until
        // then.
        QA.dialogUI.ShowDialog(500761, () =>
        {
            isPlayingStory = false;
        });
    }


    // 021
    private async UniTask ShowAnim021()
    {
        // Sequence for key "021": pp cries, the second teacher reacts during dialog 500754, the
        // bell rings, and teacher2 follows yl off the floor.
        await pp.ShowEmotion();
        pp.ChangeStateAnim(RoleState.Cry);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        // A stopSpeakCallback handler: when entry 602410 finishes speaking, the second circle's
        // teacher shows its emotion. It is removed right after dialog 500754, so later dialogs
        // cannot trigger it.
        UnityAction<DialogContentInfo> callback = async (info) =>
        {
            if (info.id == 602410)
            {
                await secondCircle.teacher.ShowEmotion();
            }
        };

        QA.dialogUI.stopSpeakCallback += callback;

        await QA.dialogUI.AsyncShowDialog(500754);

        QA.dialogUI.stopSpeakCallback -= callback;
        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        firstCircle.teacher.ShowEmotion();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await QA.dialogUI.AsyncShowDialog(500755);

        zcy.ChangeEmotion(Emotion.Mess);
        await firstCircle.teacher.AsyncHide(0.5f);

        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        await zcy.AsyncHide(0.5f);

        yl.ChangeState(RoleState.RaiseHand);
        // Starts the bell ring and the bell sound; ResetAll and OnDisable both stop that sound.
        bellCircle.RingBell();
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Class bell", true, 0.2f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await yl.ShowEmotion();

        secondCircle.teacher2.Hide(0);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        // teacher2 is hidden first, then its GameObject is activated, and only then is AsyncShow
        // awaited.
        secondCircle.teacher2.gameObject.SetActiveFast(true);
        await secondCircle.teacher2.AsyncShow();

        await secondCircle.teacher2.Jump();
        secondCircle.teacher2.ChangeEmotion(Emotion.Question, 0.38f);

        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await QA.dialogUI.AsyncShowDialog(500756);

        secondCircle.teacher2.ChangeEmotion(Emotion.Exclamation);

        yl.ChangeStateAnim(RoleState.ShakeHead);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        await yl.AsyncHide(0.2f);
        yl.transform.position = firstFloorPos;
        
        // The tail is scheduled rather than awaited. teacher2's walk starts 0.5 seconds after this
        // call and the reset ending 1.5 seconds after it, so this method returns after yl's 0.68
        // second wait and AsyncShow while the ending is still pending.
        Util.DelayExecuteWithSecond(0.5f, () =>
        {
            secondCircle.teacher2.MoveToPos(secondFloorPos, 3, async () =>
            {
                await secondCircle.teacher2.AsyncHide(0.5f);
                secondCircle.teacher2.transform.position = firstFloorPos;
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                await secondCircle.teacher2.AsyncShow(0.2f);
                await secondCircle.teacher2.MoveToPos(exitPos, 5f);
                secondCircle.teacher2.Hide(0.2f);
            });
        });

        // At 1.5 seconds the loading screen comes up and DOTween.KillAll cuts off teacher2's 3
        // second walk and yl's 5 second walk before either completes.
        Util.DelayExecuteWithSecond(1.5f, async () =>
        {
            await GameController.manager.sceneLoadingUI.AsyncShow();
            DOTween.KillAll();
            yl.transform.position = exitPos;
            secondCircle.teacher2.transform.position = exitPos;
            ResetAll();
            await GameController.manager.sceneLoadingUI.AsyncHide();

            QA.dialogUI.ShowDialog(500757, () =>
            {
                isPlayingStory = false;
            });
        });

        await UniTask.Delay(TimeSpan.FromSeconds(0.68f));

        await yl.AsyncShow(0.5f);
        yl.MoveToPos(exitPos, 5f, () => { yl.Hide(0.2f); });
    }

    // 120
    private async UniTask ShowAnim120()
    {
        // Sequence for key "120": the first teacher and zcy react during dialog 500751, both
        // teachers of the second circle appear together, and the sequence ends by loading another
        // scene instead of resetting the board.
        await pp.ShowEmotion();
        pp.ChangeStateAnim(RoleState.Cry);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        // One handler serves both reactions: 602400 shows the first teacher's emotion and 602404
        // sets zcy to StandHand. It stays subscribed across dialogs 500751 and 500752 and is
        // removed only after the second.
        UnityAction<DialogContentInfo> callback = async (info) =>
        {
            if (info.id == 602400)
            {
                await firstCircle.teacher.ShowEmotion();
            }
            
            if (info.id == 602404)
            {
                zcy.ChangeStateAnim(RoleState.StandHand);
            }
        };

        QA.dialogUI.stopSpeakCallback += callback;

        await QA.dialogUI.AsyncShowDialog(500751);

        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        yl.ChangeState(RoleState.RaiseHand);
        bellCircle.RingBell();
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Class bell", true, 0.2f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await yl.ShowEmotion();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        secondCircle.OpenDoor();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        // teacher's Show and Jump are not awaited, so both teachers of the second circle appear
        // and jump together, with teacher2 setting the pace.
        secondCircle.teacher.Show(1f);
        await secondCircle.teacher2.AsyncShow();

        secondCircle.teacher.Jump();
        await secondCircle.teacher2.Jump();

        secondCircle.teacher.ShowEmotion();
        secondCircle.teacher.ChangeEmotion(Emotion.Question);
        secondCircle.teacher2.ChangeEmotion(Emotion.Question);
        await secondCircle.teacher2.ShowEmotion();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await QA.dialogUI.AsyncShowDialog(500752);

        QA.dialogUI.stopSpeakCallback -= callback;

        secondCircle.teacher.ChangeEmotion(Emotion.Exclamation);
        secondCircle.teacher2.ChangeEmotion(Emotion.Exclamation);


        yl.ChangeStateAnim(RoleState.ShakeHead);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        await yl.AsyncHide(0.2f);
        yl.transform.position = firstFloorPos;

        // Both teachers of the second circle take the same path out, teacher at 4 seconds and
        // teacher2 at 3 seconds for the first leg.
        Util.DelayExecuteWithSecond(0.5f, () =>
        {
            secondCircle.teacher.MoveToPos(secondFloorPos, 4, async () =>
            {
                await secondCircle.teacher.AsyncHide(0.5f);
                secondCircle.teacher.transform.position = firstFloorPos;
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                await secondCircle.teacher.AsyncShow(0.2f);
                await secondCircle.teacher.MoveToPos(exitPos, 5f);
                secondCircle.teacher.Hide(0.2f);
            });

            secondCircle.teacher2.MoveToPos(secondFloorPos, 3, async () =>
            {
                await secondCircle.teacher2.AsyncHide(0.5f);
                secondCircle.teacher2.transform.position = firstFloorPos;
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                await secondCircle.teacher2.AsyncShow(0.2f);
                await secondCircle.teacher2.MoveToPos(exitPos, 5f);
                secondCircle.teacher2.Hide(0.2f);
            });
        });

        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        await yl.AsyncShow(0.5f);
        yl.MoveToPos(exitPos, 5f, () => { yl.Hide(0.2f); });

        firstCircle.teacher.ChangeEmotion(Emotion.Exclamation);
        await QA.dialogUI.AsyncShowDialog(500753);
        firstCircle.teacher.ChangeEmotion(Emotion.Mess);

        // zcy walks to a point 0.9 units right of the second circle's role target and then hides.
        zcy.HideEmotion(true);
        zcy.ChangeState(RoleState.ShakeHead);
        await zcy.MoveToPos(secondCircle.roleTarget.position + new Vector3(0.9f, 0, 0), 1f);
        zcy.Hide(0.2f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        // isPlayingStory is not cleared and ResetAll is not called here. The loading screen stays
        // shown while every UI page is hidden and scene "307" is requested from the scene loader.
        await GameController.manager.sceneLoadingUI.AsyncShow();
        QA.interfaceUIMan.HideAllPage();
        QA.sceneLoadMan.LoadScene("", "307");
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/shaoniangong open door");
    }

    private async UniTask ShowAnim102()
    {
        // Sequence for key "102": no dialog is awaited. Dialog 500760 shows while yl and then the
        // first teacher walk off, and the ending follows after 2.4 seconds of fixed delays.
        pp.ChangeStateAnim(RoleState.RaiseHand);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        pp.StopStateAnim();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        pp.ChangeStateAnim(RoleState.RaiseHand);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        pp.ChangeStateAnim(RoleState.Cry);
        zcy.ChangeStateAnim(RoleState.StandHand);
        yl.ChangeEmotion(Emotion.Steal);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        firstCircle.teacher.ChangeEmotion(Emotion.Question);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        firstCircle.teacher.ChangeEmotion(Emotion.Exclamation);

        QA.dialogUI.ShowDialog(500760);

        yl.MoveToPos(exitPos, 5f, () => { yl.Hide(0.2f); });
        await UniTask.Delay(TimeSpan.FromSeconds(1.2f));
        firstCircle.teacher.MoveToPos(exitPos, 5f, () => { firstCircle.teacher.Hide(0.2f); });
        await UniTask.Delay(TimeSpan.FromSeconds(1.2f));

        // KillAll stops the walks to exitPos that are still under way before the reset.
        await GameController.manager.sceneLoadingUI.AsyncShow();
        DOTween.KillAll();
        yl.transform.position = exitPos;
        secondCircle.teacher2.transform.position = exitPos;
        ResetAll();
        await GameController.manager.sceneLoadingUI.AsyncHide();

        QA.dialogUI.ShowDialog(500761, () =>
        {
            isPlayingStory = false;
        });
    }

    private async UniTask ShowAnim201()
    {
        // Sequence for key "201": the second teacher reacts during dialog 500762, yl and the first
        // teacher leave, the bell rings, and zcy follows teacher2 out.
        await pp.ShowEmotion();
        pp.ChangeStateAnim(RoleState.Cry);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        // Same subscribe-then-remove pattern as the other sequences, here around dialog 500762 and
        // keyed on entry 602428.
        UnityAction<DialogContentInfo> callback = async (info) =>
        {
            if (info.id == 602428)
            {
                await secondCircle.teacher.ShowEmotion();
            }
        };

        QA.dialogUI.stopSpeakCallback += callback;

        await QA.dialogUI.AsyncShowDialog(500762);

        QA.dialogUI.stopSpeakCallback -= callback;

        yl.ChangeEmotion(Emotion.Steal);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        firstCircle.teacher.ChangeEmotion(Emotion.Question);
        await UniTask.Delay(TimeSpan.FromSeconds(1.2f));
        firstCircle.teacher.ChangeEmotion(Emotion.Exclamation);
        yl.MoveToPos(exitPos, 5f, () => { yl.Hide(0.2f); });
        QA.dialogUI.ShowDialog(500763);
        await UniTask.Delay(TimeSpan.FromSeconds(1.2f));
        firstCircle.teacher.MoveToPos(exitPos, 5f, () => { firstCircle.teacher.Hide(0.2f); });
        // Waits 3.8 seconds after the first teacher starts walking before zcy raises a hand and
        // the bell rings.
        await UniTask.Delay(TimeSpan.FromSeconds(3.8f));

        zcy.ChangeStateAnim(RoleState.RaiseHand);
        bellCircle.RingBell();
        await secondCircle.teacher2.AsyncShow(0.2f);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        secondCircle.teacher2.ChangeEmotion(Emotion.Exclamation);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        QA.dialogUI.ShowDialog(500764);

        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

        // The ending sits in the completion callback of teacher2's 5 second walk. zcy's awaited
        // exit below takes about 6 seconds, which finishes before the ending's KillAll at about
        // 7.7 seconds.
        secondCircle.teacher2.MoveToPos(secondFloorPos, 5f, async () =>
        {
            await secondCircle.teacher2.AsyncHide(0.2f);
            secondCircle.teacher2.transform.position = firstFloorPos;
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await secondCircle.teacher2.AsyncShow(0.2f);
            secondCircle.teacher2.MoveToPos(exitPos + new Vector3(4, 0, 0), 4f);

            await UniTask.Delay(TimeSpan.FromSeconds(1.8f));

            await GameController.manager.sceneLoadingUI.AsyncShow();
            DOTween.KillAll();
            yl.transform.position = exitPos;
            secondCircle.teacher2.transform.position = exitPos;
            ResetAll();
            await GameController.manager.sceneLoadingUI.AsyncHide();

            QA.dialogUI.ShowDialog(500765, () =>
            {
                isPlayingStory = false;
            });
        });

        zcy.ChangeState(RoleState.Idle);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        await zcy.AsyncHide(0.2f);
        zcy.transform.position = firstFloorPos;
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        await zcy.AsyncShow(0.2f);
        await zcy.MoveToPos(exitPos + new Vector3(4, 0, 0), 4f);
        zcy.ChangeStateAnim(RoleState.Sigh);
    }


    private async UniTask ShowAnim210()
    {
        // Sequence for key "210": it opens like "012", with yl sneaking past the second teacher.
        // Here the teacher then follows yl out step by step, and the sequence closes like "201"
        // with the bell and zcy's exit.
        await pp.ShowEmotion();
        pp.ChangeStateAnim(RoleState.Cry);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        UnityAction<DialogContentInfo> callback = async (info) =>
        {
            // Entry 602436 shows the first teacher's emotion; the handler is removed right after
            // dialog 500766.
            if (info.id == 602436)
            {
                await firstCircle.teacher.ShowEmotion();
            }
        };

        QA.dialogUI.stopSpeakCallback += callback;

        await QA.dialogUI.AsyncShowDialog(500766);

        QA.dialogUI.stopSpeakCallback -= callback;

        yl.ChangeEmotion(Emotion.Steal);
        await yl.MoveToPos(secondCircle.teacher.transform.position, 1.2f);
        yl.MoveToPos(secondFloorPos, 3.8f, async () =>
        {
            await yl.AsyncHide(0.2f);
            yl.transform.position = firstFloorPos;
            await yl.AsyncShow(0.5f);
            yl.MoveToPos(exitPos, 5f, () => { yl.Hide(0.2f); });
        });
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        secondCircle.teacher.ChangeEmotion(Emotion.Question);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        secondCircle.teacher.ChangeEmotion(Emotion.Exclamation);
        QA.dialogUI.ShowDialog(500767);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        // Unlike "012", the second teacher's walk is awaited leg by leg here, so the bell section
        // starts only after that teacher hides at exitPos.
        await secondCircle.teacher.MoveToPos(secondFloorPos, 3.8f);
        await secondCircle.teacher.AsyncHide(0.2f);
        secondCircle.teacher.transform.position = firstFloorPos;
        await secondCircle.teacher.AsyncShow(0.5f);
        await secondCircle.teacher.MoveToPos(exitPos, 5f);
        await secondCircle.teacher.AsyncHide(0.2f);

        zcy.ChangeStateAnim(RoleState.RaiseHand);
        bellCircle.RingBell();
        await secondCircle.teacher2.AsyncShow(0.2f);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        secondCircle.teacher2.ChangeEmotion(Emotion.Exclamation);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        QA.dialogUI.ShowDialog(500764);

        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

        // The ending runs in teacher2's walk callback, as in "201", and clears isPlayingStory
        // after dialog 500769.
        secondCircle.teacher2.MoveToPos(secondFloorPos, 5f, async () =>
        {
            await secondCircle.teacher2.AsyncHide(0.2f);
            secondCircle.teacher2.transform.position = firstFloorPos;
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await secondCircle.teacher2.AsyncShow(0.2f);
            secondCircle.teacher2.MoveToPos(exitPos + new Vector3(4, 0, 0), 4f);

            await UniTask.Delay(TimeSpan.FromSeconds(1.8f));

            await GameController.manager.sceneLoadingUI.AsyncShow();
            DOTween.KillAll();
            yl.transform.position = exitPos;
            secondCircle.teacher2.transform.position = exitPos;
            ResetAll();
            await GameController.manager.sceneLoadingUI.AsyncHide();

            QA.dialogUI.ShowDialog(500769, () =>
            {
                isPlayingStory = false;
            });
        });

        zcy.ChangeState(RoleState.Idle);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        await zcy.AsyncHide(0.2f);
        zcy.transform.position = firstFloorPos;
        await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
        await zcy.AsyncShow(0.2f);
        // zcy's sigh is set in the walk's completion callback instead of after an awaited move, so
        // this method returns before zcy arrives.
        zcy.MoveToPos(exitPos + new Vector3(4, 0, 0), 4f, () => { zcy.ChangeStateAnim(RoleState.Sigh); });
    }


    /// <summary>
    /// Clears both sides of every role-circle link, shows every role again and resets the teachers
    /// that exist. It also clears the drag manager's target circle, so the next drop starts with no
    /// target, and stops the bell sound. It does not touch isPlayingStory; callers clear that
    /// themselves.
    /// </summary>
    private void ResetAll()
    {
        for (int i = 0; i < floorMapRoleList.Count; i++)
        {
            floorMapRoleList[i].ResetAll();
            floorMapRoleList[i].Show(0);
            floorMapRoleList[i].currentCircle = null;
        }

        for (int i = 0; i < floorMapCircleList.Count; i++)
        {
            floorMapCircleList[i].floorMapRole = null;
            floorMapCircleList[i].ResetSelf();
            if (floorMapCircleList[i].teacher != null)
            {
                floorMapCircleList[i].teacher.ResetAll();
            }

            if (floorMapCircleList[i].teacher2 != null)
            {
                floorMapCircleList[i].teacher2.ResetAll();
            }
        }

        QA.dragMan.floorMapCircle = null;
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Class bell");
    }

    private void Update()
    {
        // Recomputed each frame. The start button stays disabled while any placement reaction or
        // story runs, matching the guard in both reset handlers.
        resetTips.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        startBtn.interactable = !yl.isPlayingPlaceAnim && !zcy.isPlayingPlaceAnim && !pp.isPlayingPlaceAnim && !isPlayingStory;
    }
}
