/*
 * Plain window whose close button hides it and restores the desktop menu's selection group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerWindowUI : MonoBehaviour
    {
        public Button closeBtn;

        void Start()
        {
            closeBtn.onClick.AddListener(() =>
            {
                this.SetActiveFast(false);
                ComputerScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
            });
        }
    }
}
