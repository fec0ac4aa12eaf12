/*
 * Click target with one callback set by SetContent, which runs after the BasePointer click
 * handling. A null or unset callback makes the click do nothing further.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using OfficeScreen;

namespace OfficeScreen
{
    public class OfficeScreenItem : BasePointer
    {
        private Util.NoneParamFunction callback;

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            callback?.Invoke();
        }

        public void SetContent(Util.NoneParamFunction callback = null)
        {
            this.callback = callback;
        }
    }
}
