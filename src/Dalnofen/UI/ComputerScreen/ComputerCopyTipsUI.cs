/*
 * Result dialog for the copy task: Show picks the success or failure message and stores a
 * callback, and both buttons run that callback. The dialog never hides itself, so the callback
 * decides what happens next, and each Show replaces the earlier callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerCopyTipsUI : MonoBehaviour
    {
        public Button confirmButton;
        public Button closeButton;
        public GameObject successMessage;
        public GameObject failMessage;
        Util.NoneParamFunction callback;

        private void Start()
        {
            confirmButton.onClick.AddListener(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            });
            closeButton.onClick.AddListener(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            });
        }

        public void Show(bool isSuccess, Util.NoneParamFunction callback)
        {
            this.SetActiveFast(true);
            successMessage.SetActiveFast(isSuccess);
            failMessage.SetActiveFast(!isSuccess);
            this.callback = callback;
        }
    }
}
