/*
 * A clock-setting mini game. Holding a hand's button sets a flag that makes Update rotate that
 * hand, and releasing it records whether the hand stopped inside its target range. Each release
 * calls ValidateGameSuccess, which completes the game only when the latest hour and minute results
 * are both true. OnEnable resets the hands until the completion task exists, and registers the
 * controller confirm button once the input layer can be found.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using Cysharp.Threading.Tasks;

/// <summary>
/// 时钟小游戏
/// </summary>
public class ClockGame : MonoBehaviour
{
    /// <summary>
    /// 时钟小时的点击按钮
    /// </summary>
    public ClockClickButton hourButton;
    /// <summary>
    /// 时钟分钟的点击按钮
    /// </summary>
    public ClockClickButton minuteButton;
    /// <summary>
    /// 遮罩图片
    /// </summary>
    public Image maskImage;
    /// <summary>
    /// 时钟指针的角度
    /// </summary>
    public Transform hourHandTransform, minuteHandTransform;
    /// <summary>
    /// 是否长按了时针
    /// </summary>
    bool isHourLongTouch;
    /// <summary>
    /// 是否长按了分针
    /// </summary>
    bool isMinuteLongTouch;
    /// <summary>
    /// 时针是否成功
    /// </summary>
    bool hourSuccess;
    /// <summary>
    /// 分针是否成功
    /// </summary>
    bool minuteSuccess;
    /// <summary>
    /// Starting rotations for the hour and minute hands, applied in OnEnable until the game is
    /// completed.
    /// </summary>
    Quaternion[] quaternions = new Quaternion[]{new Quaternion(0,0,0.4861065f,0.8738996f), 
    new Quaternion(0,0,-0.5097924f,0.8602975f)};
    /// <summary>
    /// 自定义输入层
    /// </summary>
    private KeystrokeLayer layer;
    /// <summary>
    /// 小游戏提示
    /// </summary>
    public System.Collections.Generic.List<Sprite> tipSprite;

    /// <summary>
    /// 提示图片
    /// </summary>
    public Image tipImage;
    private void Start()
    {
        hourButton.longTouchCallback = delegate
        {
            isHourLongTouch = true;
        };
        hourButton.cancelCallback = delegate
        {
            isHourLongTouch = false;
            // eulerAngles.z is read from the world rotation in the 0 to 360 range. For example, an
            // hour hand at 320 passes, while a minute hand at 96 misses its range of 85 to 95.
            var z = hourHandTransform.rotation.eulerAngles.z;
            hourSuccess = z >= 300 && z <= 330;
            ValidateGameSuccess();
        };
        minuteButton.longTouchCallback = delegate
        {
            isMinuteLongTouch = true;
        };
        minuteButton.cancelCallback = delegate
        {
            isMinuteLongTouch = false;
            var z = minuteHandTransform.rotation.eulerAngles.z;
            minuteSuccess = z >= 85 && z <= 95;
            ValidateGameSuccess();
        };
    }
    async void ValidateGameSuccess()
    {
        //如果两个指针正确
        if (hourSuccess && minuteSuccess)
        {
            // The mask is shown before the tip is awaited, and the page closes only after the tip
            // completes.
            maskImage.gameObject.SetActiveFast(true);
            QA.taskMan.AddTaskId((int)TaskList.SendClockEmailToすずの);
            await QA.dialogUI.AsyncShowTip("100003_game_20");
            QA.interfaceUIMan.HidePage("ChapterThreeClockGame");
        }
    }
    private void OnEnable()
    {
        // Once the task is recorded, the hands keep whatever rotation they already have.
        if (!QA.taskMan.HasTaskId((int)TaskList.SendClockEmailToすずの))
        {
            hourHandTransform.rotation = quaternions[0];
            minuteHandTransform.rotation = quaternions[1];
        }
        maskImage.gameObject.SetActiveFast(false);
        // 设置图片为I18N图片
        tipImage.sprite = tipSprite[I18NManager.instance.LanguageIndex];
        // Registration waits until the base UI layer can be found; Action1 then forwards to a
        // virtual mouse click.
        Util.DelayExecuteByMono(this, delegate
        {
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            layer.RegisterHandle(InputControlType.Action1, (inputControl) =>
            {
                QA.virtualMouseUI.ClickMouse(inputControl);
            },
            null);
        },
        () => KeystrokeManager.FindBaseUILayer(this.transform) != null);
    }
    private void Update()
    {
        if (isHourLongTouch)
        {
            // Both hands turn at 90 degrees per second in the negative z direction, scaled by
            // frame time, so a one-second hold moves a hand 90 degrees.
            hourHandTransform.Rotate(new Vector3(0, 0, -90) * Time.deltaTime);
        }
        if (isMinuteLongTouch)
        {
            minuteHandTransform.Rotate(new Vector3(0, 0, -90) * Time.deltaTime);
        }
    }
}
