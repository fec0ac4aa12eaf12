/*
 * Drives a wiping hand on the UI. Each frame it moves the hand by a scaled share of the cursor's
 * movement since the last frame, clamped to a disc as wide as the range image's height. It counts
 * time only while the position really changes. When the counted time reaches totalTime, it fades
 * the hand (except in section 200004) and plays a squint effect. It then runs the SetContent
 * callback and adds the task from article 800105's feedback. While it is enabled, the system
 * cursor is hidden and the drag manager is marked as dragging.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Hand : BaseDrag
{
    public Image hand;
    public Image range;

    private Util.NoneParamFunction callback;
    private float xDistance;
    private float yDistance;

    private float curTime;
    /// <summary>
    /// OnEnable overwrites this each time (3 s for chapter 100002 section 200001, otherwise 5 s),
    /// and Start sets 2 s for section 200004. On first activation OnEnable runs before Start, so
    /// Start's value wins then.
    /// </summary>
    private float totalTime = 5f;
    private float height;

    private Vector2 target;
    private Vector3 pos;
    private bool isComplete;

    private bool isMoving;
    private void Start()
    {
        curTime = 0;
        if (GameController.manager.envInfo.curSection == 200004)
        {
            totalTime = 2f;
        }

        height = range.transform.GetComponent<RectTransform>().rect.height;
    }

    private float stopEffectTimer = 0.2f;

    private void OnEnable()
    {
        QA.dragMan.isDragging = true;
        QA.virtualMouseUI.SetFadeState(0, 0.5f);
        Cursor.visible = false;

        // Once task 300169 exists the drag is not set up and Update also returns early, so the
        // hand stays still.
        if (QA.taskMan.HasTaskId(300169))
            return;

        pos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        xDistance = transform.localPosition.x;
        yDistance = transform.localPosition.y;
        QA.virtualMouseUI.SetShowState(true);

        if (GameController.manager.envInfo.curChapter == 100002 && GameController.manager.envInfo.curSection == 200001)
        { 
            totalTime = 3f;
        }
        else
        {
            totalTime = 5f;
        }
    }

    private void Update()
    {
        if (QA.taskMan.HasTaskId(300169))
            return;

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            if (isComplete)
                return;

            var dragX = Input.GetAxisRaw("Horizontal");
            var dragY = Input.GetAxisRaw("Vertical");

            // On console, the reference point is re-read from the current position the first time
            // the stick moves, and all input is ignored after completion.
            if (!Mathf.Approximately(dragX, 0) || !Mathf.Approximately(dragY, 0))
            {
                if (!isMoving)
                {
                    isMoving = true;
                    xDistance = transform.localPosition.x;
                    yDistance = transform.localPosition.y;
                }
                UpdatePos();
            }
        }
        else
        {
            UpdatePos();
        }
    }

    private void OnDisable()
    {
        gameObject.SetActiveFast(false);
        QA.dragMan.isDragging = false;
        Cursor.visible = true;
        QA.virtualMouseUI.SetShowState(false);
    }

    /// <summary>
    /// 限制拖拽范围
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    public Vector3 LimitDragScope(Vector3 vec)
    {
        // Keeps the hand inside a disc of radius height around the local origin: with height 100,
        // (120, 160) lies 200 away and becomes (0.6, 0.8) * 100 = (60, 80).
        if (Vector3.Distance(vec, Vector3.zero) < height)
        {
            return vec;
        }

        return vec.normalized * height;
    }

    public void SetContent(Util.NoneParamFunction callback)
    {
        this.callback = callback;
    }

    private void UpdatePos()
    {
        //拖拽完成
        if (curTime >= totalTime && !isComplete)
        {
            isComplete = true;

            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wipeFace");

            if (GameController.manager.envInfo.curSection != 200004)
            {
                DOTween.ToAlpha(() => hand.color, x => hand.color = x, 0f, 0.38f).SetUpdate(true).OnComplete(() =>
                {
                    hand.gameObject.SetActiveFast(false);
                });
            }

            GameController.manager.cameraEffect.PlaySquintEffect(false, 1, 1f, 0.65f, 0f, 13f, 0.5f,
                () =>
                {
                    if (GameController.manager.envInfo.curSection == 200001 || GameController.manager.envInfo.curSection == 200004)
                    {
                        QA.interfaceUIMan.SetExitState(false);
                    }
                    else
                    {
                        QA.interfaceUIMan.SetExitState(true);
                    }
                    callback?.Invoke();
                    QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(800105).taskId);
                }, RalnoVik.CameraType.UI_CAMERA);
        }
        //拖拽中
        else if (!isComplete)
        {
            var cur = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);

            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                // Console scales the cursor delta by 0.5 and other modes by 0.05, so a 40-unit
                // cursor move shifts the hand by 20 or by 2 units.
                target = LimitDragScope(new Vector3(xDistance + (cur.x - pos.x) * 0.5f, yDistance + (cur.y - pos.y) * 0.5f, 0));
            }
            else
            {
                target = LimitDragScope(new Vector3(xDistance + (cur.x - pos.x) * 0.05f, yDistance + (cur.y - pos.y) * 0.05f, 0));
            }

            //计算拖拽时长
            if ((Vector2)transform.localPosition != target)
            {
                curTime += Time.deltaTime;

                if (!SoundManager.instance.IsEffectPlaying("Music/1 ChapterOne/Section 1/wipeFace"))
                {
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/wipeFace", true, 0.5f);
                }

                stopEffectTimer = 0.2f;
            }
            else
            {
                if (stopEffectTimer > 0)
                {
                    stopEffectTimer -= Time.deltaTime;
                }
                else
                {
                    SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wipeFace");
                }
            }

            transform.localPosition = target;

            // The current cursor position becomes the next frame's reference, so each frame
            // applies only its own delta.
            pos = cur;
            xDistance = transform.localPosition.x;
            yDistance = transform.localPosition.y;
        }
    }
}
