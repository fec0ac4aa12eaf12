/*
 * Turns a stove knob that must be clicked a random 2 to 4 times before it lights. Each earlier
 * click shows both ignition animations, hides them once the first reaches half its cycle, and
 * turns the knob. The last click turns it to -80 degrees, shows the fire after 1.1 seconds and
 * adds the article's feedback task.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Hearth : ClickableUI
{
    //盘子
    public Image panImage;

    //火焰
    public GameObject fire;

    //第一个火焰
    public Animator ignition1;

    //第二个火焰
    public Animator ignition2;

    //物件按钮
    public Button mobeleCloseBtn;

    //关闭按钮
    private Button closeBtn;

    //正在播放动画
    private bool isPlayTween;

    //要点击的次数
    private int fireTimes;

    //记录当前点击次数
    private int index;

    protected override void Start()
    {
        base.Start();

        closeBtn = mobeleCloseBtn;
        // Random.Range with int arguments leaves out the upper bound, so fireTimes is 2, 3 or 4.
        fireTimes = UnityEngine.Random.Range(2, 5);
    }

    private void Update()
    {
        // Checked every frame, so the close button follows isPlayTween without being set anywhere
        // else.
        closeBtn.interactable = !isPlayTween;
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // index stops at fireTimes, so once the fire is lit every later click returns here.
        if (isPlayTween || fireTimes <= index)
            return;

        index++;

        if (index == fireTimes)
        {
            PlayFireEffect();
        }
        else
        {
            SwitchOff();
        }
    }

    //关灯
    private void SwitchOff()
    {
        ignition1.gameObject.SetActiveFast(true);
        ignition2.gameObject.SetActiveFast(true);

        Util.DelayExecute(() =>
        {
            ignition1.gameObject.SetActiveFast(false);
            ignition2.gameObject.SetActiveFast(false);
        }, () =>
        {
            return ignition1.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f;
        });

        PlaySwitchRotation(new Vector3(0, 0, -90));
        PlaySwitchRotation(new Vector3(0, 0, 0));
    }
    //火焰效果
    private void PlayFireEffect()
    {
        isPlayTween = true;

        PlaySwitchRotation(new Vector3(0, 0, -80));

        Util.DelayExecuteWithSecond(1.1f, () =>
        {
            fire.SetActiveFast(true);
        });

        QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
        isPlayTween = false;
    }

    //播放开关的旋转动画
    private void PlaySwitchRotation(Vector3 rotation, float time = 0.38f, Util.NoneParamFunction callbcak = null)
    {
        // Rotates the knob's own transform linearly, over 0.38 s by default, then runs the
        // optional callback.
        DOTween.To(() => transform.rotation, x => transform.rotation = x, rotation, time).OnComplete(() =>
        {
            callbcak?.Invoke();
        }).SetEase(Ease.Linear);
    }
}
