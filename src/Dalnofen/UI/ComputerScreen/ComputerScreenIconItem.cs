/*
 * Desktop icon that runs its callback on a double click, or on any single click in console mode.
 * The first click enters SingleClick and schedules a return to Default after clickInterval, and a
 * second click before then fires the callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerScreenIconItem : BasePointer
    {
        private IconState iconState;
        public float clickInterval = 0.15f; //点击间隔
        private Util.NoneParamFunction callback;

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/mouse");
                callback?.Invoke();
                return;
            }
            
            if (iconState == IconState.Default)
            {
                iconState = IconState.SingleClick;
                Util.DelayExecuteWithSecond(clickInterval, () =>
                {
                    iconState = IconState.Default;
                });
                return;
            }
            
            if (iconState == IconState.SingleClick)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/mouse");
                // DoubleClick ignores further clicks until the scheduled reset, so with the
                // default interval, clicks at 0 and 0.1 s fire and a click at 0.2 s starts a new
                // pair.
                iconState = IconState.DoubleClick;
                callback?.Invoke();
            }
        }

        public void SetContent(Util.NoneParamFunction callback)
        {
            this.callback = callback;
        }
    }
}
