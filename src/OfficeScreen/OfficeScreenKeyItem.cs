/*
 * On-screen key holding a value string. SetContent removes earlier listeners first, so repeated
 * calls replace the click callback instead of stacking it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OfficeScreen
{
    public class OfficeScreenKeyItem : MonoBehaviour
    {
        public string value;
        public Button selfBtn;
        public Image outlineImage;

        public void SetContent(Util.NoneParamFunction callback)
        {
            selfBtn.onClick.RemoveAllListeners();
            selfBtn.onClick.AddListener(() =>
            {
                callback?.Invoke();
            });
        }
    }
}
